/*
 * Bounces an enemy diagonally around the stage. It starts on a random diagonal and flips the sign
 * of one axis when it crosses the edge it is heading toward, optionally speeding up on each
 * bounce.
 */
using UnityEngine;

public class AiZakoFreeMove : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
                     private EnemyCommonParam   m_Param;

        [SerializeField]    private	float   m_MoveSpeed = 5;
        [SerializeField]    private	bool    m_BounceSpeedUp;
                            private Vector3 m_MoveVect = Vector3.zero;

    //---------------------------------------------------☆

    void Awake()
    {
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.25f;
    }

    void Start()
    {
        int x = Random.Range(0,2);
        int y = Random.Range(0,2);
        if(x == 0) x = -1;
        if(y == 0) y = -1;
        // Picked in Start, so the direction is chosen once per instance, not on each enable.
        m_MoveVect = new Vector3(x,y,0);
    }

    void Update()
    {
        if(m_Param == null)
        {
            m_Param = GetComponent<EnemyCommonParam>();
        }

        if(m_Param && ! m_Param.m_CanMove)
        {
           return;
        }

        Vector3 moveVect = m_MoveVect * m_MoveSpeed * SelnobexTime.GetWorldSpeed();
	    // Translate uses local space by default. With one unit on each axis, the speed along the
	    // path is about 1.41 times m_MoveSpeed.
	    m_MyTransf.Translate(moveVect);

        if(m_MoveVect.x > 0)
        {
            if(m_MyTransf.position.x > StageMgr.I.StageMaxPos.x)
            {
                SpeedUp();
                m_MoveVect.x = -1;
                // Only one axis is handled per frame; crossing a corner flips the other axis on
                // the next frame.
                return;
            }
        }

        if(m_MoveVect.x < 0)
        {
            if(m_MyTransf.position.x < StageMgr.I.StageMinPos.x)
            {
                SpeedUp();
                m_MoveVect.x = 1;
                return;
            }
        }

        if(m_MoveVect.y > 0)
        {
            if(m_MyTransf.position.y > StageMgr.I.StageMaxPos.y)
            {
                SpeedUp();
                m_MoveVect.y = -1;
                return;
            }
        }

        if(m_MoveVect.y < 0)
        {
            if(m_MyTransf.position.y < StageMgr.I.StageMinPos.y)
            {
                SpeedUp();
                m_MoveVect.y = 1;
                return;
            }
        }
    }

    void SpeedUp()
    {
        if(m_BounceSpeedUp)
        {
            // Each bounce adds 0.5 with no upper limit, so a speed of 5 becomes 7 after four
            // bounces.
            m_MoveSpeed += 0.5f;
        }
    }
}
