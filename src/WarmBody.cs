/*
 * Reports particle hits on the player as a miss and damages bullet shields unless marked warm
 * body.
 */
using UnityEngine;

public class WarmBody : MonoBehaviour
{
	[SerializeField]
	private bool m_IsWarmBody;

	private void OnParticleCollision(GameObject _coll)
	{
		if (_coll.gameObject.CompareTag("Player"))
		{
			MainManager.I.RcvPlayerMiss();
		}
		// Warm-body particles pass through shields without damaging them.
		if (!m_IsWarmBody && _coll.gameObject.CompareTag("BulletShield"))
		{
			BulletShieldArmer shieldArmer = _coll.GetComponent<BulletShieldArmer>();
			if (shieldArmer != null)
			{
				shieldArmer.Damage();
			}
		}
	}
}
