/*
 * Flies a missile in one of two modes. Without a target, it moves straight along its local up axis
 * through its rigidbody velocity. With a target, each Update turns the velocity toward the target
 * by a limited step and points the sprite along the velocity. SerchTarget, started on each enable,
 * re-grows a sensor collider every 0.5 seconds while no live target is held. RcvGetTarget stores a
 * found target and collapses the sensor. The first trigger contact detonates the missile: it
 * stops, blasts, enables the attack collider and deactivates 0.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// ミサイル
/// ターゲットを探す13⇒Rigid.velocityを変更する
/// </summary>
public class BulletMissile : MonoBehaviour
{
    [SerializeField]
    private Collider2D          m_TargetSensorColl;

    [SerializeField]
    private Transform           m_TargetSensorTransf;

    [SerializeField]
    private GameObject          m_SpriteObj;

    [SerializeField]
    private Collider2D          m_TriggerColl;

    [SerializeField]
    private ParticleSystem      m_BombEffect;

    [SerializeField]
    private Collider2D          m_AttackColl;

    [SerializeField]
    private TrailRenderer m_Trail;

    private Transform           m_TargetTransf;

    private Rigidbody2D         m_Rigid;

    private Transform           m_Transf;

    private float               m_MoveSpeed;

    private float               m_RoteSpeed = 150f;
    /// <summary>
    /// This is the turn step in degrees before world-speed scaling. Start multiplies it by the
    /// weapon value, so 150 and a value of 2 give 300.
    /// </summary>
    private float               m_BaseRoteSpeed = 150f;

    private bool                m_ActivatedBomb;

    [SerializeField]
    private bool                m_IsCannon;

    void OnEnable()
    {
        // ターゲット
        m_TargetTransf = null;
        // With a trail time of zero the trail keeps no history, so the reused object leaves no
        // streak from where it last was. The delayed call below restores the time to one second.
        m_Trail.time = 0;
        m_Trail.enabled = true;

        // Unity stops a component's coroutines when its object is deactivated, so each enable
        // starts a fresh search loop.
        StartCoroutine(SerchTarget());

        m_SpriteObj.SetActive(true);
        m_TriggerColl.enabled = true;
        m_AttackColl.enabled = false;
        m_BombEffect.Stop();

        m_ActivatedBomb = false;


        // 軌跡時間
        DOVirtual.DelayedCall(0.1f, () =>
        {
            m_Trail.time = 1.0f;
        });

    }

    /// <summary>
    /// ターゲットサーチ
    /// </summary>
    /// <returns></returns>
    IEnumerator SerchTarget()
    {
        while (true)
        {
            // 継続判定
            bool _serch = true;
            // A destroyed target also tests false here, so it is dropped and replaced as well.
            if (m_TargetTransf)
            {
                if (m_TargetTransf.gameObject.activeInHierarchy)
                {
                    //　継続
                    _serch = false;
                }
                else
                {
                    // 死亡
                    m_TargetTransf = null;
                }
            }




            if (_serch)
            {
                m_TargetSensorColl.enabled = false;
                // The sensor restarts at zero size and grows to scale 5 over 0.4 seconds, sweeping
                // outward from the missile. The 0.5-second wait lets each sweep finish before the
                // next one starts.
                m_TargetSensorTransf.localScale = Vector3.zero;
                m_TargetSensorColl.enabled = true;

                m_TargetSensorTransf.DOScale(5.0f, 0.4f);
            }


            yield return new WaitForSeconds(0.5f);
        }

    }

    private void Start()
    {
        m_MoveSpeed = MainManager.I.GetWeaponsBulletMoveSpeed(WEAPON_TYPE.Missile);

        m_Rigid = GetComponent<Rigidbody2D>();
        m_Transf = transform;

        // 回転速度
        float rate = MainManager.I.GetValue02(WEAPON_TYPE.Missile);
        m_RoteSpeed = m_BaseRoteSpeed * rate;
    }


    // Update is called once per frame
    void Update()
    {
        if (m_ActivatedBomb)
        {
            return;
        }

        // ターゲットがあったら
        if (m_TargetTransf != null)
        {
            // 飛んでいる方向に向ける
            RotateHead();
        }
        else
        {
            // 旧仕様
            Vector3 vel = m_Transf.rotation * new Vector3(0, m_MoveSpeed, 0);
            m_Rigid.velocity = vel;
        }
    }

    float Direction
    {
        get
        {
            // This is the heading in degrees, measured from +x; a zero velocity gives 0.
            return Mathf.Atan2(m_Rigid.velocity.y, m_Rigid.velocity.x) * Mathf.Rad2Deg;
        }
    }

    void RotateHead()
    {
        // 弾頭を速度の向いている向きに向ける
        m_Transf.localRotation = Quaternion.Euler(new Vector3(0, 0, Direction - 90));

        Vector3 diff = m_TargetTransf.position - m_Transf.position;
        float target = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        // DeltaAngle gives the signed shortest turn, between -180 and 180. For example, a heading
        // of 170 and a target of -170 give +20 rather than -340.
        float delta = Mathf.DeltaAngle(Direction, target);
        float direction = Direction;
        float deltaRote = m_RoteSpeed * SelnobexTime.GetWorldSpeed();

        // もう向いている方向がターゲットの方向だった場合は向きをそのままにする
        if (Mathf.Abs(delta) < deltaRote)
        {
        }
        // 右に回転
        else if (delta > 0.0f)
        {
            // The heading turns by at most deltaRote per step. With deltaRote 3, heading 10 and
            // target 50, the heading becomes 13. When the target is within 3 degrees, the heading
            // is left unchanged instead of overshooting.
            direction += deltaRote;
        }
        // 左に回転
        else
        {
            direction -= deltaRote;
        }

        // 速度を更新
        SetVelocity(direction, m_MoveSpeed);
    }

    void SetVelocity(float direction, float speed)
    {
        float x = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
        float y = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;

        m_Rigid.velocity = new Vector2(x, y);
    }

    /// <summary>
    /// ターゲット
    /// </summary>
    /// <param name="_targetTransf"></param>
    public void RcvGetTarget(Transform _targetTransf)
    {
        if (m_ActivatedBomb)
        {
            return;
        }

        // The sensor collapses and its growth tween is killed, so it stays at zero size. The
        // search loop does not re-grow it while this target stays active.
        m_TargetTransf = _targetTransf;
        m_TargetSensorColl.enabled = false;
        m_TargetSensorTransf.DOKill();
        m_TargetSensorTransf.localScale = Vector3.zero;
    }

    /// <summary>
    /// 爆弾設置
    /// </summary>
    /// <param name="_coll"></param>
    public void OnTriggerEnter2D(Collider2D _coll)
    {
        // Once the missile has detonated, further contacts are ignored.
        if (m_ActivatedBomb)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.ActivateBomb);

        m_Trail.enabled = false;

        m_ActivatedBomb = true;
        m_Rigid.velocity = Vector2.zero;
        m_TargetSensorColl.enabled = false;
        m_TargetSensorTransf.DOKill();
        m_TriggerColl.enabled = false;

        m_SpriteObj.SetActive(false);

        // エフェクト
        m_BombEffect.Play();

        // 攻撃
        m_AttackColl.enabled = true;

        // 終了
        DOVirtual.DelayedCall(0.5f, () => { MissileEnd(); }).SetUpdate(false);
    }

    /// <summary>
    /// ミサイル終わり
    /// </summary>
    private void MissileEnd()
    {
        m_Trail.enabled = false;

        m_Rigid.velocity = Vector2.zero;
        gameObject.SetActive(false);
    }


}
