/*
 * Switches a saw between idle spinning and an attack spin. After a random 0–3 s start, every 8 s
 * it spins 2160 degrees (six turns) over 4 s with its attack object active, then goes idle again.
 * During the attack a second coroutine toggles the attack collider every 0.2 s until the spin
 * tween's completion stops it.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// ノコギリ
/// </summary>
public class WeaponSaw : MonoBehaviour {
	[SerializeField]
	private Transform m_SawTransf;
	[SerializeField]
	private Transform m_SawObjTransf;
	[SerializeField]
	private Collider2D m_AttackColl;
	[SerializeField]
	private GameObject m_AttackCollObj;
	private Coroutine m_SawCoillCycle;
	private float m_Interval = 8;
	private Vector3 m_RotateValue = new Vector3( 0, 0, 36*60);
	private Vector3 m_RotateUpdateValue = new Vector3( 0, 0, -100);

	void Start(){
		// The saw's scale comes from MainManager's per-type value.
		float _size = MainManager.I.GetValue02(WEAPON_TYPE.Saw);
		m_SawObjTransf.localScale = new Vector3( _size, _size,_size);
	}

	void OnEnable(){
		m_AttackCollObj.SetActive( false);
		StartCoroutine( SawCycle());
	}

	private IEnumerator SawCycle(){
		yield return new WaitForSeconds(Random.Range(0,3f));
		while (true) {
			SoundMgr.I.PlaySe( SeType.ShotSaw);
			SoundMgr.I.PlaySe( SeType.ActivateSaw);
			m_AttackCollObj.SetActive( true);
			m_SawCoillCycle = StartCoroutine( SawCollCycle());
			m_SawTransf.DOBlendableLocalRotateBy( m_RotateValue, 4, RotateMode.FastBeyond360).
				SetEase( Ease.InOutQuart).OnComplete( ()=>{
					SoundMgr.I.PlaySe( SeType.ShotSaw);
					m_AttackCollObj.SetActive( false);
					StopCoroutine( m_SawCoillCycle);
			});

			yield return new WaitForSeconds(m_Interval);
		}
	}

	private IEnumerator SawCollCycle(){
		while (true) {
			yield return new WaitForSeconds(0.2f);
			// Toggling produces repeated enter events, so the same target can be hit again about
			// every 0.4 s.
			m_AttackColl.enabled = !m_AttackColl.enabled;
		}
	}

	void Update () {
		// The idle spin runs only while the attack object is off, scaled by world speed each
		// frame.
		if( m_AttackCollObj.activeSelf == false)
			m_SawTransf.Rotate( m_RotateUpdateValue * SelnobexTime.GetWorldSpeed());
	}
}
