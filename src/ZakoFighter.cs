/*
 * Launches a fighter on a random heading away from the enemy target, then turns it smoothly back
 * toward the target at a per-instance rate while it flies along its local up.
 */
using UnityEngine;

public class ZakoFighter : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
                     private EnemyCommonParam   m_Param;

    [SerializeField] private	float   m_MoveSpeed             = 5;
                     private    float   m_CatchRate             = 2.5f;

    //---------------------------------------------------☆

    void Awake()
    {
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.1f;
    }

    void OnEnable()
    {
        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        // Adding 90 to 270 degrees to the heading that faces the target points the fighter
        // anywhere from sideways to straight away; 180 is straight away.
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90 + Random.Range(90f,270f);

        m_MyTransf.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
        // The turn rate ranges from 1.875 to 5.
        m_CatchRate = 2.5f * Random.Range(0.75f, 2f);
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
    
        SetTargetPos();

        //上昇・下降については、左右回転を行った後の上方向を求める
        Vector3 moveVect = m_MyTransf.rotation * new Vector3(0.0f, m_MoveSpeed, 0.0f);

        //現在座標を移動させて、次にフレームで表示されるときの移動後の座標を指定
        m_MyTransf.position += moveVect * SelnobexTime.GetWorldSpeed();
    }

    void SetTargetPos()
    {
        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90;

        // Lerp clamps t to 1, so once world speed times the rate reaches 1 the fighter snaps
        // straight onto the target; for example, 0.1 × 2.5 closes a quarter of the gap per frame.
        m_MyTransf.localRotation =
            Quaternion.Lerp(m_MyTransf.localRotation, Quaternion.AngleAxis(angle, Vector3.forward), SelnobexTime.GetWorldSpeed() * m_CatchRate);
    }
}
