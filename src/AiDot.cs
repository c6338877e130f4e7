/*
 * Jumps toward the enemy target once per stretch in which the rhythm is not 0, with each jump 0.5
 * longer than the last.
 */
using UnityEngine;
/// <summary>一定リズムでふがふが移動するドット</summary>
public class AiDot : MonoBehaviour
{
	[SerializeField] Transform m_MyTransf;
	[SerializeField] float m_MoveSpeed = 5.0f;
	EnemyCommonParam m_Param;
	bool _moved;
	float TempSpeed = 2;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.2f;
		}
	}

	void OnEnable() {
		TempSpeed = 2;
		//四方向もしくは適当の生成時方向
		m_MyTransf.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 4) * 90);
	}

	void Update() {
		if(m_Param == null) {
			m_Param = GetComponent<EnemyCommonParam>();
		}
		if(m_Param && !m_Param.m_CanMove) {
			return;
		}
		if(EnemyMgr.I.MoveRhythm == 0) {        //ビートなら
			// Clearing the flag during the beat arms the next jump.
			if(_moved) {
				_moved = false;
			}
			return;
		}
		//以下スウィングで動く
		if(_moved) {
			return;
		}
		_moved = true;
		//スウィングを受ける瞬間に素早く近づく
		Vector3 _vect = (MainManager.I.EnemyTargetTransf.position - m_MyTransf.position).normalized * TempSpeed;
		m_MyTransf.position += _vect;
		//加速
		TempSpeed += 0.5f;
		if(TempSpeed > m_MoveSpeed) {
			TempSpeed = m_MoveSpeed;
		}
	}
}
