/*
 * Each frame, sets this object's scale to its starting scale plus the music loudness times
 * m_SizeRate on every axis.
 */
using UnityEngine;

public class RythmReciever : MonoBehaviour
{
	Transform m_Transf;
	Vector3 m_BaseSize = new Vector3(1, 1, 1);
	[SerializeField] float m_SizeRate = 1f;

	void Start()
	{
		m_Transf = transform;
		m_BaseSize = m_Transf.localScale;
	}

	void Update()
	{
		float size = SoundMgr.I.VisiualizeSize * m_SizeRate;
		m_Transf.localScale = m_BaseSize + Vector3.one * size;
	}//Update
}
