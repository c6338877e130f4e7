/*
 * Flies a rocket straight along its local up and deactivates it with a death effect once it
 * crosses the stage edge it is heading toward. Rockets flagged for the centre aim at the world
 * origin when enabled. The others re-aim at the enemy target only while they cannot move, so they
 * launch on their last heading.
 */
using UnityEngine;

public class AiRocketMove : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
                     private EnemyCommonParam   m_Param;
    [SerializeField] private bool               m_TargetCenter;

    [SerializeField] private float    m_MoveSpeed = 5f;

    //---------------------------------------------------☆

    void Awake()
    {
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.1f;
    }

    void OnEnable()
    {
        if(m_TargetCenter) SetTargetCenter();
    }

    void Update()
    {
        if(m_Param == null)
        {
            m_Param = GetComponent<EnemyCommonParam>();
        }

        // Without an EnemyCommonParam the rocket never moves, unlike the other movers, which treat
        // a missing param as free to move.
        if(m_Param)
        {
            if(!m_Param.m_CanMove)
            {
                if(!m_TargetCenter) SetTargetPos();
                return;
            }
        }
        else
        {
            return;
        }

        //上昇・下降については、左右回転を行った後の上方向を求める
        Vector3 moveVect = m_MyTransf.rotation * new Vector3(0.0f, m_MoveSpeed, 0.0f);

        //現在座標を移動させて、次にフレームで表示されるときの移動後の座標を指定
        m_MyTransf.position += moveVect * SelnobexTime.GetWorldSpeed();

        // 画面端に到達したら破壊

        if(moveVect.x > 0)
        {
            // Each edge is checked only when moving toward it, so a rocket that spawns outside the
            // stage but flies inward is not killed at once; at most one WallDeath runs per frame.
            if(m_MyTransf.position.x > StageMgr.I.StageMaxPos.x)
            {
                WallDeath();
                return;
            }
        }

        if(moveVect.x < 0)
        {
            if(m_MyTransf.position.x < StageMgr.I.StageMinPos.x)
            {
                WallDeath();
                return;
            }
        }

        if(moveVect.y > 0)
        {
            if(m_MyTransf.position.y > StageMgr.I.StageMaxPos.y)
            {
                WallDeath();
                return;
            }
        }

        if(moveVect.y < 0)
        {
            if(m_MyTransf.position.y < StageMgr.I.StageMinPos.y)
            {
                WallDeath();
                return;
            }
        }
    }

    void WallDeath()
    {
        EffectMgr.I.PlayEffectEnemyDeath(EnemyNo.Rocket,this.transform.position,false);
        // The object is deactivated rather than destroyed, and OnEnable re-aims it when it is
        // reactivated.
        gameObject.SetActive(false);
    }

    void SetTargetPos()
    {
        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90;

        m_MyTransf.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    void SetTargetCenter()
    {
        Vector2 difPos = Vector3.zero - m_MyTransf.position;
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90;

        m_MyTransf.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
