/*
 * Circles the world origin by steering along the local up axis, which sits at an angle offset from
 * the line to the origin, and moves faster the farther out it is.
 */
using UnityEngine;

public class AiComeAround : MonoBehaviour
{
	[SerializeField] Transform m_MyTransf;

	[SerializeField] float m_MoveSpeed = 5.0f;
	float m_TempMoveSpeed = 5.0f;
	float m_AngleOffset = -10.0f;
	float m_MinDistance = 3.0f;
	EnemyCommonParam m_Param;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.2f;
		}
		if(Random.Range(0, 2) == 1) {
			m_MinDistance = 13.0f;
		}
		m_TempMoveSpeed = m_MoveSpeed;
		m_AngleOffset = -13.0f;
	}


	void Update() {
		SetTargetPos();
		if(m_Param == null) {
			m_Param = GetComponent<EnemyCommonParam>();
		}
		if(m_Param && !m_Param.m_CanMove) {
			return;
		}
		Vector3 _move = m_MyTransf.rotation * new Vector3(0, m_TempMoveSpeed, 0);
		m_MyTransf.position += _move * SelnobexTime.GetWorldSpeed();
	}

	private void SetTargetPos() {
		float _dis = Vector2.Distance(m_MyTransf.position, Vector2.zero);
		// An offset of -13 spirals inward and 15 spirals outward. The switch points differ
		// (m_MinDistance, randomly 3 or 13, and 35), so the enemy swings between them.
		if(_dis < m_MinDistance) {
			m_AngleOffset = 15.0f;
		}
		else if(_dis > 35.0f) {
			m_AngleOffset = -13.0f;
		}
		// Example: at 30 units the speed is twice m_MoveSpeed, and at 0 it equals it.
		m_TempMoveSpeed = m_MoveSpeed * (1.0f + _dis / 30.0f);
		//角度修正
		Vector2 _angTemp = Vector3.zero - m_MyTransf.position;
		float _angle = Mathf.Atan2(_angTemp.y, _angTemp.x) * Mathf.Rad2Deg + m_AngleOffset;
		m_MyTransf.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
	}
}
