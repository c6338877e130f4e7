/*
 * Chases the enemy target in a straight line, turning to face it every frame and moving along its
 * local up when allowed.
 */
using UnityEngine;

public class AiZakoMove : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
                     private EnemyCommonParam   m_Param;

    [SerializeField] private	float   m_MoveSpeed = 5;

    //---------------------------------------------------☆

    void Awake()
    {
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.25f;
    }

    void Update()
    {
        // Aiming runs before the movement check, so a frozen enemy still turns toward the target.
        SetTargetPos();

        if(m_Param == null)
        {
            m_Param = GetComponent<EnemyCommonParam>();
        }

        if(m_Param && !m_Param.m_CanMove)
        {
           return;
        }

        //上昇・下降については、左右回転を行った後の上方向を求める
        Vector3 moveVect = m_MyTransf.rotation * new Vector3(0.0f, m_MoveSpeed, 0.0f);

        //現在座標を移動させて、次にフレームで表示されるときの移動後の座標を指定
        m_MyTransf.position += moveVect * SelnobexTime.GetWorldSpeed();
    }

    void SetTargetPos()
    {
        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        // Atan2 gives the target's world angle; subtracting 90 turns local up, not local right,
        // onto it.
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90;

        m_MyTransf.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
