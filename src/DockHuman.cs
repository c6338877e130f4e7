/*
 * Wanders a dock worker in an endless chain: Start reads walk bounds from DockFlow.I and calls
 * ChangeAct, and each act ends by calling ChangeAct again through a DOTween delay or tween
 * callback. Idle waits 2 to 6 seconds, Walk tweens to a random point in the bounds, and Work walks
 * toward a random DockFlow target and then plays the work clip for 3 to 6 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class DockHuman : MonoBehaviour
{
    //メンバ変数
    private Transform   m_Transf;
    private Animator    m_DockHumanAnim;
    private enum Act
    {
        Idle,
        Walk,
        Work,
    }

    private int     m_ActNum;

    private Vector2 m_NextPos   = Vector2.zero;
    private Vector2 m_MinPos    = Vector2.zero;
    private Vector2 m_MaxPos    = Vector2.zero;
    /// <summary>
    /// Base speed in units per second; Start adds a random 0 to 3, so each worker moves at 1 to 4.
    /// </summary>
    private float   m_MoveSpeed = 1f;
    private float   m_MoveTime  = 5f;


    void Start()
    {
        m_Transf        = transform;
        m_DockHumanAnim = GetComponent<Animator>();
        m_ActNum        = System.Enum.GetValues(typeof(Act)).Length;

        m_MoveSpeed += UnityEngine.Random.Range( 0, 3f );

        m_MinPos    = DockFlow.I.m_DockHumanMinPos.position;
        m_MaxPos    = DockFlow.I.m_DockHumanMaxPos.position;

        ChangeAct();
    }

    private void ChangeAct()
    {
        // The int overload excludes the maximum, so this draws 0 to 3; 3 is not an Act and falls
        // to default, which makes Idle twice as likely as Walk or Work.
        switch ( ( Act )Random.Range( 0, m_ActNum + 1 ) )
        {
            case Act.Idle:
                ActIdle();
                break;
            case Act.Walk:
                ActWalk();
                break;
            case Act.Work:
                ActWork();
                break;
            default:
                ActIdle();
                break;
        }
    }

    private void ActIdle()
    {
        m_DockHumanAnim.Play( "DockHuman_Idle" );

        //時間差でうごく
        DOVirtual.DelayedCall( Random.Range( 2f, 6f ), () =>
        {
            ChangeAct();
        } );
    }

    private void ActWalk()
    {
        m_DockHumanAnim.Play( "DockHuman_Walk" );

        m_NextPos.x = Random.Range( m_MinPos.x, m_MaxPos.x );
        m_NextPos.y = Random.Range( m_MinPos.y, m_MaxPos.y );

        // Unflipped scale faces left: a target at or left of the current x keeps scale 1, and a
        // target to the right mirrors with -1.
        if ( m_Transf.position.x >= m_NextPos.x )
        {
            m_Transf.localScale = new Vector3( 1f, 1f, 1f );
        }
        else
        {
            m_Transf.localScale = new Vector3( -1f, 1f, 1f );
        }

        // Duration is distance over speed, so 6 units at speed 2 takes 3 seconds.
        m_MoveTime = Vector2.Distance( m_NextPos, m_Transf.position ) / m_MoveSpeed;
        m_Transf.DOMove( m_NextPos, m_MoveTime ).SetEase( Ease.InSine ).OnComplete
        ( () =>
        {
            ChangeAct();
        } );
    }

    private void ActWork()
    {
        m_DockHumanAnim.Play( "DockHuman_Walk" );

        m_NextPos = DockFlow.I.m_DockHumanTargets[Random.Range( 0, DockFlow.I.m_DockHumanTargets.Length )].position;

        if ( m_Transf.position.x >= m_NextPos.x )
        {
            m_Transf.localScale = new Vector3( 1f, 1f, 1f );
        }
        else
        {
            m_Transf.localScale = new Vector3( -1f, 1f, 1f );
        }

        // Stops 2 units short of the target along the approach line: from (0,0) toward (5,0) the
        // end point is (3,0).
        m_NextPos   = m_NextPos - ( m_NextPos - ( Vector2 )m_Transf.position ).normalized * 2f;
        m_MoveTime  = Vector2.Distance( m_NextPos, m_Transf.position ) / m_MoveSpeed;
        m_Transf.DOMove( m_NextPos, m_MoveTime ).SetEase( Ease.InSine ).OnComplete
        ( () =>
        {
            m_DockHumanAnim.Play( "DockHuman_Work" );

            DOVirtual.DelayedCall( Random.Range( 3f, 6f ), () =>
            {
                ChangeAct();
            } );
        } );
    }
}
