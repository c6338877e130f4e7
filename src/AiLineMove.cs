/*
 * Moves an enemy along one axis at a constant speed and reverses it at the stage edges. Its trail
 * is switched on one second after each enable.
 */
using UnityEngine;

/// <summary>ステージ端を移動して折り返す</summary>
public class AiLineMove : MonoBehaviour {
	Transform m_Transf;
	[SerializeField] TrailRenderer m_Trail;
	[SerializeField] float m_MoveSpeed = 10;
	Vector2 m_MoveVect;
	EnemyCommonParam m_Param;

	void Awake() {
		if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager) {
			m_MoveSpeed *= 1.3f;
		}
	}

	void OnEnable() {
		m_Trail.enabled = false;
		// In voyage mode the direction is a random axis. Otherwise it points inward from whichever
		// stage edge the enemy stands on, and a spawn inside every edge keeps the previous
		// direction.
		if(GameArchive.I.IsModeVoyage) {
			switch(Random.Range(0, 4)) {
				case 0: m_MoveVect = new Vector2(1, 0); break;
				case 1: m_MoveVect = new Vector2(-1, 0); break;
				case 2: m_MoveVect = new Vector2(0, 1); break;
				case 3: m_MoveVect = new Vector2(0, -1); break;
			};
		}
		else {
			// OnEnable can run before Start, so the transform is cached here as well.
			if(!m_Transf) {
				m_Transf = transform;
			}
			if(m_Transf.position.x <= StageMgr.I.StageMinPos.x) {
				m_MoveVect = new Vector2(1, 0);
			}
			else if(m_Transf.position.x >= StageMgr.I.StageMaxPos.x) {
				m_MoveVect = new Vector2(-1, 0);
			}
			else if(m_Transf.position.y <= StageMgr.I.StageMinPos.y) {
				m_MoveVect = new Vector2(0, 1);
			}
			else if(m_Transf.position.y >= StageMgr.I.StageMaxPos.y) {
				m_MoveVect = new Vector2(0, -1);
			}
		}
		// OnDisable zeroes the trail time, and OnTrail turns the trail on and restores its time to
		// 1 second.
		Invoke("OnTrail", 1.0f);
	}

	void OnDisable() {
		m_Trail.time = 0.0f;
	}

	void OnTrail() {
		m_Trail.enabled = true;
		m_Trail.time = 1.0f;
	}

	void Start () {
		m_Transf = transform;
	}

	void Update() {
		if(m_Param == null) {
			m_Param = GetComponent<EnemyCommonParam>();
		}
		if(m_Param && !m_Param.m_CanMove) {
			return;
		}
		Vector3 _moveVect3 = m_MoveVect * m_MoveSpeed * SelnobexTime.GetWorldSpeed();
		m_Transf.Translate(_moveVect3);
		//外壁に当たったら--------------------
		if(m_Transf.position.x <= StageMgr.I.StageMinPos.x && m_MoveVect.x < 0) {
			m_MoveVect = new Vector2(1, 0);
		}
		else if(m_Transf.position.x >= StageMgr.I.StageMaxPos.x && m_MoveVect.x > 0) {
			m_MoveVect = new Vector2(-1, 0);
		}
		else if(m_Transf.position.y <= StageMgr.I.StageMinPos.y && m_MoveVect.y < 0) {
			m_MoveVect = new Vector2(0, 1);
		}
		else if(m_Transf.position.y >= StageMgr.I.StageMaxPos.y && m_MoveVect.y > 0) {
			m_MoveVect = new Vector2(0, -1);
		}
	}
}
