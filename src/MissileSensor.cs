/*
 * Forwards any trigger collider tagged EnemyWeak to the owning missile as its target.
 */
using UnityEngine;

public class MissileSensor : MonoBehaviour
{
	[SerializeField]
	private BulletMissile m_Owner;

	private void OnTriggerEnter2D(Collider2D _coll)
	{
		if (_coll.gameObject.CompareTag("EnemyWeak"))
		{
			m_Owner.RcvGetTarget(_coll.transform);
		}
	}
}
