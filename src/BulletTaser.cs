/*
 * Fires a chain of lightning hops. Each enemy collider tagged EnemyWeak that enters the trigger,
 * within 90 degrees of the current direction, becomes the next hop. On each hop the object moves
 * to the enemy, the line gains a point, a hit effect plays, and the enemy is damaged and, unless
 * it is a boss or elite, stunned. After m_TriggerMax hops the trigger shuts off, and the whole
 * object deactivates one second after being enabled.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 雷撃
/// </summary>
public class BulletTaser : MonoBehaviour
{
    [SerializeField]
    private WEAPON_TYPE         m_Type;                 // 武器種別

    [SerializeField]
    private Transform       m_Transf;

    [SerializeField]
    private LineRenderer    m_Line;

    [SerializeField]
    private CircleCollider2D    m_TriggerColl;

    [SerializeField]
    private Vector2         m_AngleVect = Vector2.zero;

    [SerializeField]
    private int             m_TriggerMax = 10;

    private int             m_TriggerNum;

    private int             m_Damage = 60;

    private float           m_TimeStun;                     // 停止時間

    private float           m_TriggerAngle = 90;


    private void Start()
    {
        m_TimeStun = MainManager.I.GetValue02(m_Type);

    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the stun time is loaded here
        // while it is still zero.
        if (m_TimeStun == 0)
        {
            m_TimeStun = MainManager.I.GetValue02(m_Type);
        }

        m_Damage = MainManager.I.GetWeaponsDamage(m_Type);

        m_AngleVect = Vector2.up;
        // The first search circle sits 10 units ahead on the collider's local y, with radius 10,
        // so it reaches 20 units out.
        m_TriggerColl.offset = new Vector2(0, 10);
        m_TriggerColl.radius = 10;
        m_TriggerColl.enabled = true;
        m_TriggerNum = 0;

        m_Line.positionCount = 1;
        m_Line.SetPosition(0, m_Transf.position);
        m_Line.enabled = true;


        DOVirtual.DelayedCall(1.0f, () =>
        {
            m_Line.enabled = false;
            m_TriggerColl.enabled = false;

            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// トリガー判定
    /// ・一番近い敵をターゲットに、その近い敵のコリになる
    /// </summary>
    /// <param name="_coll"></param>
    public void OnTriggerEnter2D(Collider2D _coll)
    {
        if (!_coll.gameObject.CompareTag("EnemyWeak"))
        {
            return;
        }

        // ターゲット方向で判定
        Vector3 targetPos = _coll.transform.position;
        // Vector2.Angle is unsigned, so any enemy more than 90 degrees away from the last hop's
        // direction is skipped. For the first hop, that direction is world up.
        float angle = Vector2.Angle(targetPos - m_Transf.position, m_AngleVect);

        if (angle > m_TriggerAngle)
        { 
            return;
        }

        if (m_TriggerNum == 0)
        {
            m_TriggerColl.offset = new Vector2(0, 0);
            // After the first hop, the circle is centred on the current enemy with radius 7.
            m_TriggerColl.radius = 7.0f;

            if (MainManager.I.IsMinSound)
            {
                SoundMgr.I.PlaySe(SeType.ShotTaser, 0.2f);
            }
            else
            {
                SoundMgr.I.PlaySe(SeType.ShotTaser);
            }
        }


        m_TriggerNum++;

        // 攻撃してきた数を超えたら
        if (m_TriggerNum >= m_TriggerMax)
        {
            // 以降反応しない
            m_TriggerColl.enabled = false;
        }

        m_AngleVect = targetPos - m_Transf.position;

        m_Line.positionCount += 1;
        // After the increment, the hop count equals the newest index: the first hop gives two
        // positions and writes to index 1.
        m_Line.SetPosition(m_TriggerNum, targetPos);

        // 座標移動
        m_Transf.position = targetPos;

        // 衝突時エフェクト再生
        EffectMgr.I.PlayEffect(MAIN_EFFECT.HitTaser, m_Transf.position);

        GetEnemyParamAndDamage(_coll.gameObject);

    }

    /// <summary>
    /// 当たった敵のパラムを取得し、ダメージを送る
    /// 親オブジェクトを検索
    /// </summary>
    /// <param name="_obj"></param>
    public void GetEnemyParamAndDamage(GameObject _obj)
    {
        EnemyCommonParam _param = _obj.GetComponent<EnemyCommonParam>();
        Transform parentTransf = _obj.transform;


        // Walks up the parent chain until an EnemyCommonParam is found. Reaching the root without
        // one means no stun and no damage.
        while (!_param)
        {
            parentTransf = parentTransf.transform.parent;
            if (!parentTransf)
            {              
                return;
            }
            _param = parentTransf.GetComponent<EnemyCommonParam>();
        }

        // ボス、エリートはスタンさせない
        if (!CommonDefine.IsBoss(_param.MyEnmeyNo) && !CommonDefine.IsElite(_param.MyEnmeyNo))
        {
            _param.Stun(m_TimeStun);
        }

        SendDamage(_param);
    }

    public void SendDamage(EnemyCommonParam _param)
    {
        if (_param)
        {
            _param.Damage(m_Damage);
        }
    }




}
