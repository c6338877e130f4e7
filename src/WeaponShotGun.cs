/*
 * Fires a shotgun burst every m_Interval seconds while the player is within BULLET_KILL_DISTANCE,
 * playing the particle effect and enabling the hit collider for 0.1 s.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// ショットガン
/// </summary>
public class WeaponShotGun : MonoBehaviour {
	[SerializeField]
	private ParticleSystem m_Effect;
	[SerializeField]
	private Collider2D m_Coll;
	private Transform m_Transf;
	[SerializeField]
	private float m_Interval = 3;
	private Vector3 m_BaseSize = Vector3.zero;

	void Start(){
		m_Transf = transform;

		// 初めてのみ
		if( m_BaseSize == Vector3.zero)
			m_BaseSize = m_Effect.transform.localScale;
		
		float _size = MainManager.I.GetValue02(WEAPON_TYPE.ShotGun);
		// The size factor multiplies the cached base scale, so it is not applied on top of an
		// earlier result.
		m_Effect.transform.localScale = m_BaseSize * _size;
	}

	void OnEnable(){
		// A random 0–0.5 s start offsets weapons so they do not all fire together.
		DOVirtual.DelayedCall( Random.Range(0,0.5f),()=>{
			StartCoroutine( ShotCycle());
		},true).SetUpdate(false);
	}

	private IEnumerator ShotCycle(){
		while (true) {
			yield return new WaitForSeconds(m_Interval);
			// Distance is checked when each interval ends, so an out-of-range turn is skipped
			// until the next interval.
			float _distance = Vector2.Distance( m_Transf.position, PlayerControler.I.GetPlayerTransf.position);
			// 距離
			if( _distance < CommonDefine.BULLET_KILL_DISTANCE)
				Shot
				();
		}
	}

	private void Shot(){
		m_Effect.Play();
		MainManager.I.PlayShotSound( WEAPON_TYPE.ShotGun);
		m_Coll.enabled = true;
		DOVirtual.DelayedCall( 0.1f,()=>{
			m_Coll.enabled = false;
		},true).SetUpdate(false);
		
	}
}
