/*
 * Moves toward the enemy target. While the enemy manager's rhythm is 1, it instead sidesteps at 90
 * degrees to that line and spins its sprite.
 */
using UnityEngine;

/// <summary>より強く蝿声に向かっていくAI エフェクトつき</summary>
public class AiComeEscape : MonoBehaviour
{
	[SerializeField] Transform m_MyTransf;
	[SerializeField] Transform m_SpriteTransf;
	[SerializeField] float m_MoveSpeed = 5.0f;
	EnemyCommonParam m_Param;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.2f;
		}
	}

	void Update() {
		if(m_Param == null) {
			m_Param = GetComponent<EnemyCommonParam>();
		}
		if(m_Param && !m_Param.m_CanMove) {
			return;
		}
		//大勢の話し声に向かっていく
		Vector3 _difVect = (MainManager.I.EnemyTargetTransf.position - m_MyTransf.position).normalized;
		if(EnemyMgr.I.MoveRhythm == 1) {
			// The side is picked once per rhythm phase. It is kept until the phase ends, when
			// resetting _awayZ to 0 lets the next phase pick again.
			if(_awayZ == 0) {
				if(Random.Range(0, 2) == 0) {
					_awayZ = -90;
				}
				else {
					_awayZ = 90;
				}
			}

			Vector2 _vect2D = Quaternion.Euler(0, 0, _awayZ) * _difVect;
			m_SpriteTransf.Rotate(0, 0, 720 * SelnobexTime.GetWorldSpeed());
			m_MyTransf.Translate(_vect2D * m_MoveSpeed * SelnobexTime.GetWorldSpeed());
		}
		else {      //避けるのoff
				
			m_MyTransf.Translate(_difVect * m_MoveSpeed * SelnobexTime.GetWorldSpeed());
			if(_awayZ != 0) {
				_awayZ = 0;
			}
		}


	}

	float _awayZ = 0;
}
