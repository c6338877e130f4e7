/*
 * Steers a pirate toward the enemy target, adding a random angle that a coroutine re-rolls every
 * one to three seconds, and moves it along its local up each frame. In voyage mode it spawns a
 * magenta weapon sensor and widens its trail while an escape timer runs. When the timer ends it
 * speeds up tenfold, then destroys itself and the sensor two seconds later. In main and zone modes
 * its position is clamped to the stage bounds instead.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class AiPirate : MonoBehaviour
{
    [SerializeField] private	Transform   m_MyTransf;
                 private	EnemyCommonParam    m_Param;

    private GameObject m_WeaponSensor;
    [SerializeField] private TrailRenderer m_Trail;

                 private	float   m_EscapeTimer;

        [SerializeField]    private float   m_MoveSpeed = 10f;
                            private float   m_RotaOffset = 0;
                            private float   m_TimeUpdateOffset = 1f;

    //---------------------------------------------------☆

    void Awake()
    {
        // Awake runs once per instance, so this boost does not stack on later enables; with the
        // non-voyage 1.5 factor in Start, a speed of 10 becomes 18.
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.2f;
    }

    void Start()
    {
        if(GameArchive.I.IsModeVoyage)
        {
            m_EscapeTimer = 0;

            // The sensor is parented under a shared voyage transform rather than this object, so
            // it outlives the pirate unless Death or the escape callback destroys it.
            m_WeaponSensor = Instantiate(MainBinder.I.m_WeaponSensorPrefab,
                            MainBinder.I.m_VoyageSensorTransf,
                            false);

            WeaponSensorEffect  weaponSensorEffect = m_WeaponSensor.GetComponent<WeaponSensorEffect>();
                                weaponSensorEffect.SetSensor(this.transform,
                                    Color.magenta,
                                    20f);
        }

        else
        {
            m_Trail.widthMultiplier = 2f;
            m_MoveSpeed *= 1.5f;
        }
    }

    void OnEnable()
    {
        StartCoroutine(UpdateOffset());
    }

    void Update()
    {
        // Aiming runs before the movement check, so the pirate keeps turning toward the target
        // even while frozen.
        SetTargetPos();

        if(m_Param == null)
        {
            m_Param = GetComponent<EnemyCommonParam>();
        }

        if(m_Param && !m_Param.m_CanMove)
        {
            return;
        }

        // Once the timer passes the limit this condition fails on every later frame, so the
        // tenfold speed-up and the delayed destroy happen only once.
        if(GameArchive.I.IsModeVoyage && m_EscapeTimer <= CommonDefine.VOYAGE_PIRATE_ESCAPE_TIME)
        {
            m_EscapeTimer += SelnobexTime.GetWorldSpeed();
            
            //主人公に接触してから線の幅が広がる演出
            float Normalized = m_EscapeTimer / CommonDefine.VOYAGE_PIRATE_ESCAPE_TIME;
            // Width goes from 0.5 at the start to 3.5 at the limit; halfway it is 0.5 + 0.5 × 3 =
            // 2.
            m_Trail.widthMultiplier = 0.5f + Normalized * 3f;

            //逃げる時間を過ぎたら加速
            if(m_EscapeTimer > CommonDefine.VOYAGE_PIRATE_ESCAPE_TIME)
            {
                if(PlayerControler.I.DistancePlayer(m_MyTransf) < 40)
                {
                    SoundMgr.I.PlaySe(SeType.PirateWarp);
                }

                m_MoveSpeed *= 10;

                // SetLink ties the tween to this object, so the tween is killed if the object is
                // destroyed first.
                DOVirtual.DelayedCall(2, () =>
                {
                    if(m_WeaponSensor) Destroy(m_WeaponSensor);
				    Destroy(this.gameObject);
                }).SetLink(gameObject);
            }
        }

        //上昇・下降については、左右回転を行った後の上方向を求める
        Vector3 moveVect = m_MyTransf.rotation * new Vector3(0.0f, m_MoveSpeed, 0.0f);

        //現在座標を移動させて、次にフレームで表示されるときの移動後の座標を指定
        m_MyTransf.position += moveVect * SelnobexTime.GetWorldSpeed();

        if(GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
        {
            // Casting to Vector2 drops z, so the assignment below also puts the pirate at z = 0.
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
        Vector2 difPos = MainManager.I.EnemyTargetTransf.position - m_MyTransf.position;
        // The pirate moves along its local up, so up is turned to the target (plus the offset).
        float   angle  = Mathf.Atan2(difPos.y, difPos.x) * Mathf.Rad2Deg - 90 + m_RotaOffset;

        m_MyTransf.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    // 乱数で恒常的に方向を変えていくコルーチン
    IEnumerator UpdateOffset()
    {
        while (true)
        {
            // The first wait uses the field's current value: 1 second on a fresh instance, or the
            // last rolled delay after re-enabling.
            yield return new WaitForSeconds(m_TimeUpdateOffset);

            if(GameArchive.I.IsModeVoyage)
            {
                m_RotaOffset = Random.Range(-60f, 60f);
                m_TimeUpdateOffset = Random.Range(1.0f, 3.0f);
            }
            else
            {
                // The integer overload returns whole degrees from -120 to 119, which is wider than
                // the voyage range.
                m_RotaOffset = Random.Range(-120, 120);
                m_TimeUpdateOffset = Random.Range(1.0f, 3.0f);
            }
        }
    }

    public void Death()
    {
        if(GameArchive.I.IsModeVoyage)
        {
            if(m_WeaponSensor) Destroy(m_WeaponSensor);
        }
    }
}
