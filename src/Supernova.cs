using UnityEngine;
using DG.Tweening;

public class Supernova : MonoBehaviour
{
	Collider2D	m_Coll;

	void Start()
	{
		m_Coll = GetComponent<Collider2D>();
		transform.localScale = Vector3.zero;

		// Grows from zero to scale 250 over 12 seconds, then shrinks to zero in 1 second and
		// destroys itself.
		transform.DOScale( 250f, 12f ).OnComplete( () =>
		{
			transform.DOScale( 0f, 1f ).OnComplete( () =>
			{
				Destroy( gameObject );
			} );
		} );

		// Toggles the collider every second while the supernova lasts, so it hits only in
		// alternating one-second windows.
		DOVirtual.DelayedCall( 1f, () =>
		{
			m_Coll.enabled = !m_Coll.enabled;
		}, true ).SetLoops( -1 ).SetLink( gameObject );
	}
}
