/*
 * Turns to face the enemy target and moves along its local up axis, while a child's scale pulses
 * with the sound visualizer.
 */
using UnityEngine;

/// <summary>killerがカバーを追いかける</summary>
public class AiCoverKiller : MonoBehaviour
{
	[SerializeField] Transform m_MyTransf;
	[SerializeField] Transform m_RythmTransf;
	[SerializeField] float m_BaseRythmSize = 1.0f;
	[SerializeField] float m_MoveSpeed = 5.0f;
	EnemyCommonParam m_Param;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.2f;
		}
	}

	void Update() {
		SetTargetPos();
		//リズムで大きさが変わる
		if(m_Param == null) {
			m_Param = GetComponent<EnemyCommonParam>();
		}
		if(m_Param && !m_Param.m_CanMove) {
			return;
		}
		// Example: a visualizer size of 0.1 gives 1.15. A size of 0.3 would give 1.45 but is
		// capped at 1.3, then multiplied by m_BaseRythmSize.
		float _visiSize = 1.0f + SoundMgr.I.VisiualizeSize * 1.5f;
		if(_visiSize > 1.3f) {
			_visiSize = 1.3f;
		}
		m_RythmTransf.localScale = Vector3.one * _visiSize * m_BaseRythmSize;

		Vector3 _move = m_MyTransf.rotation * new Vector3(0, m_MoveSpeed, 0);
		m_MyTransf.position += _move * SelnobexTime.GetWorldSpeed();
	}

	private void SetTargetPos() {
		Vector2 _angTemp = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
		float _angle = Mathf.Atan2(_angTemp.y, _angTemp.x) * Mathf.Rad2Deg;
		// Subtracting 90 points the local up axis, the move direction, at the target.
		m_MyTransf.localRotation = Quaternion.AngleAxis((_angle) - 90.0f, Vector3.forward);
	}
}
