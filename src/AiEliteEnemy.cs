/*
 * Moves an elite enemy by rigidbody velocity in a random direction that changes every 0.3 to 1.5
 * seconds, turning back at the player's movement bounds. Unless m_NoRotate is set, it also turns
 * toward the enemy target, and it fires its bullet particles on a fixed interval. Init starts both
 * timed loops and sets the bullet colors from the current stage. ResetPos recolors the bullets,
 * clears them and moves the enemy to a random corner.
 */
using System.Collections;
using UnityEngine;

/// <summary>エリート蝿ランダム移動する方向をたまに変える</summary>
public class AiEliteEnemy : MonoBehaviour
{
	[SerializeField] Rigidbody2D m_EliteRigid;
	[SerializeField] Transform m_MyTransf;
	[SerializeField] ParticleSystem m_Bullet;
	[SerializeField] ParticleSystem[] m_OtherBullet;

	Vector2 m_MoveVect = Vector2.zero;
	[SerializeField] float m_MoveSpeed = 5.0f;
	[SerializeField] float m_RotateSpeed = 1.0f;
	[SerializeField] float m_BulletInterval = 5.0f;
	float m_TimeChangeVelocity = 1.0f;      //ベロシティ変化までの時間
	[SerializeField] bool m_NoRotate;
	EnemyCommonParam m_Param;
	Vector2 _clampPos = Vector2.zero;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.25f;
		}
	}

	/// <summary>
	/// Call this once per activation, because each call starts another pair of coroutines.
	/// </summary>
	public void Init() {
		m_MoveVect = Vector2.zero;
		m_TimeChangeVelocity = Random.Range(0.3f, 1.5f);
		ChangeColor();
		StartCoroutine(ChangeMoveVectCycle());
		StartCoroutine(BulletCycle());
	}

	IEnumerator ChangeMoveVectCycle() {
		while(true) {
			yield return new WaitForSeconds(m_TimeChangeVelocity);
			m_TimeChangeVelocity = Random.Range(0.3f, 1.5f);
			ChangeVelocity();
		}
	}

	/// <summary>
	/// The first volley fires at once, then one every m_BulletInterval seconds.
	/// </summary>
	IEnumerator BulletCycle() {
		m_Bullet.Play();
		while(true) {
			yield return new WaitForSeconds(m_BulletInterval);
			m_Bullet.Play();
		}
	}

	/// <summary>
	/// ベロシティ変更
	/// </summary>
	public void ChangeVelocity() {
		m_MoveVect = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
	}

	void FixedUpdate() {
		if(!m_NoRotate) {
			SetTargetPos();
		}
		if(m_Param == null) {
			m_Param = GetComponent<EnemyCommonParam>();
		}
		if(m_Param && !m_Param.m_CanMove) {
			return;
		}
		_clampPos = m_EliteRigid.position;
		// Past a bound, that axis is forced to point back inside until the next random change.
		if(_clampPos.x > StageMgr.I.PlayerMoveMaxPos.x) {
			m_MoveVect.x = -1;
		}
		else if(_clampPos.x < StageMgr.I.PlayerMoveMinPos.x) {
			m_MoveVect.x = 1;
		}
		if(_clampPos.y > StageMgr.I.PlayerMoveMaxPos.y) {
			m_MoveVect.y = -1;
		}
		else if(_clampPos.y < StageMgr.I.PlayerMoveMinPos.y) {
			m_MoveVect.y = 1;
		}
		// The vector is not normalized, so a diagonal move can reach about 1.41 times m_MoveSpeed.
		Vector2 _move = m_MoveVect * m_MoveSpeed;
		m_EliteRigid.velocity = _move;
	}

	void SetTargetPos() {
		Vector2 _angTemp = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
		float _angle = Mathf.Atan2(_angTemp.y, _angTemp.x) * Mathf.Rad2Deg;
		// Lerping by world speed times m_RotateSpeed eases the turn rather than snapping it.
		m_MyTransf.localRotation = Quaternion.Lerp(m_MyTransf.localRotation,
			Quaternion.AngleAxis((_angle) - 90.0f, Vector3.forward), SelnobexTime.GetWorldSpeed() * m_RotateSpeed);
	}

	public void ResetPos() {
		ChangeColor();
		m_Bullet.Clear();
		if(m_OtherBullet.Length > 0) {
			for(int i = 0; i < m_OtherBullet.Length; i++) {
				m_OtherBullet[i].Clear();
			}
		}
		m_MyTransf.position = EnemyMgr.I.GetRandomCornerPos();
	}

	public void ChangeColor() {
		m_Bullet.startColor = StageMgr.I.GetCurrentStageData.m_EnemyColor;
		if(m_OtherBullet.Length > 0) {
			for(int i = 0; i < m_OtherBullet.Length; i++) {
				m_OtherBullet[i].startColor = StageMgr.I.GetCurrentStageData.m_EnemyColor;
			}
		}
	}
}
