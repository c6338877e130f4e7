/*
 * Makes an enemy flee from the enemy target while it sits within m_FaceAngle degrees of the player
 * ship's facing, and chase the target otherwise, moving along its local up each frame. A coroutine
 * re-rolls a random offset every 0.3 to 1 second, and that offset is applied only while fleeing.
 * In main and zone modes the position is clamped to the stage bounds, which also sets z to 0.
 */
using System.Collections;
using UnityEngine;

public class AiTsundere : MonoBehaviour
{
    [SerializeField] private	Transform   m_MyTransf;
                     private	EnemyCommonParam    m_Param;

		    [SerializeField]    private	float   m_MoveSpeed     = 10f;
		    [SerializeField]    private	float   m_FaceAngle     = 90;
                                private float   m_RotaOffset    = 0;
                                private float   m_TimeUpdateOffset = 0.5f;

    //---------------------------------------------------☆

    void Awake()
    {
        // Applied once in Awake, so a speed of 10 becomes 11 on the hardest difficulty.
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.1f;
    }

    void OnEnable()
    {
        StartCoroutine(UpdateOffset());
    }

    void Update()
    {
        // Steering happens before the movement check, so the enemy keeps turning while frozen.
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

        if(GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
        {
            var	position = (Vector2)m_MyTransf.position;

            if(position.x > StageMgr.I.StageMaxPos.x)
            {
                position.x = StageMgr.I.StageMaxPos.x;
            }
            else if(position.x < StageMgr.I.StageMinPos.x)
            {
                position.x = StageMgr.I.StageMinPos.x;
            }

            if(position.y > StageMgr.I.StageMaxPos.y)
            {
                position.y = StageMgr.I.StageMaxPos.y;
            }
            else if(position.y < StageMgr.I.StageMinPos.y)
            {
                position.y = StageMgr.I.StageMinPos.y;
            }

            m_MyTransf.position = position;
        }
    }

    void SetTargetPos()
    {
        var ShipAngle = PlayerControler.I.GetPlayerRotaTransf.up;

        // This is the angle between the ship's up vector and the direction from the player to this
        // enemy: 0 means straight ahead of the ship and 180 means directly behind it.
        float angle = Vector2.Angle(
            ( m_MyTransf.position - PlayerControler.I.GetPlayerTransf.position ).normalized,
            ShipAngle
        );

        bool inFront = false;

        if(angle <= m_FaceAngle)
        {
            inFront = true;
        }

        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        float   angle2  = 0;

        if(inFront)
        {
            // Subtracting -90 adds 90, so local up points 180 degrees away from the target,
            // turning the enemy away before the offset is added.
            angle2  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - (-90) + m_RotaOffset;
            m_MyTransf.localRotation = Quaternion.AngleAxis(angle2, Vector3.forward);
        }
        else
        {
            angle2  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90;
            m_MyTransf.localRotation = Quaternion.AngleAxis(angle2, Vector3.forward);
        }

        m_MyTransf.localRotation = Quaternion.AngleAxis(angle2, Vector3.forward);
    }

    // 乱数で恒常的に方向を変えていくコルーチン
    IEnumerator UpdateOffset()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_TimeUpdateOffset);
            // The integer overload gives whole degrees from -120 to 119.
            m_RotaOffset = Random.Range(-120, 120);
            m_TimeUpdateOffset = Random.Range(0.3f, 1.0f);
        }
    }
}
