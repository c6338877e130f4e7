/*
 * Shakes the object's position slightly in an endless one-second loop.
 */
using UnityEngine;
using DG.Tweening;

public class TerraShake : MonoBehaviour
{
	Transform	m_Transf;

	void Start()
	{
		m_Transf = transform;

		m_Transf.DOShakePosition( 1f, 0.01f, 15, 90f, false, true ).SetLoops( -1 );
	}
}
