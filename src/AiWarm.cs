/*
 * Moves an enemy straight toward the enemy target on each frame it may move. StartAct starts an
 * endless side-to-side wobble of a child body and plays its particle effect. OnEnable stops both
 * and recentres the body, so StartAct must be called again after each reactivation.
 */
using UnityEngine;
using DG.Tweening;

public class AiWarm : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
    [SerializeField] private Transform          m_BodyTrans;
    [SerializeField] private ParticleSystem     m_Effect;
                     private EnemyCommonParam   m_Param;

    [SerializeField]    private float   m_MoveSpeed = 5;

    //---------------------------------------------------☆

    void Awake()
    {
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.2f;
    }

    void Update()
    {
        if(m_Param == null)
        {
            m_Param = GetComponent<EnemyCommonParam>();
        }

        if(m_Param && !m_Param.m_CanMove)
        {
           return;
        }

        // Aiming sits after the movement check, so this enemy, unlike the chasers that aim first,
        // stops turning while frozen.
        SetTargetPos();

        //上昇・下降については、左右回転を行った後の上方向を求める
        Vector3 moveVect = m_MyTransf.rotation * new Vector3(0.0f, m_MoveSpeed, 0.0f);

        //現在座標を移動させて、次にフレームで表示されるときの移動後の座標を指定
        m_MyTransf.position += moveVect * SelnobexTime.GetWorldSpeed();
    }

    void OnEnable()
    {
        m_Effect.Stop();
        m_BodyTrans.DOKill();
        m_BodyTrans.localPosition = Vector2.zero;
    }

    public void StartAct()
    {
        MoveBody();
        m_Effect.Play();
    }

    void MoveBody()
    {
        float	moveX = Random.Range(-3.0f,3.0f);

        // Each one-second move to a random x in [-3, 3] starts the next one on completion; DOKill
        // in OnEnable is what ends the chain.
        m_BodyTrans
        .DOLocalMoveX(moveX,1f)
        .OnComplete(() =>
        {
            MoveBody();
        });
    }

    //ターゲットの方向を向く。
    void SetTargetPos()
    {
        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90;

        m_MyTransf.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
