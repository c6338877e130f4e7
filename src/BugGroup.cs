/*
 * Drives a particle-system swarm toward the enemy target while the game is running and resolves
 * what its particles hit. Touching the player reports a miss. Other hits play a death sound and
 * stop player shots unless they penetrate, or they trigger the hit handling of cannon and missile
 * bullets.
 */
using UnityEngine;

public class BugGroup : MonoBehaviour
{
         private Transform  m_Transf;
         private ParticleSystem m_Bug;

    [SerializeField] private float m_MoveSpeed = 3f;

    //---------------

    void Awake()
    {
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.2f;
    }

    void OnEnable()
    {
        m_Bug = GetComponent<ParticleSystem>();
        // The swarm is tinted on every enable from the current stage's enemy colour.
        m_Bug.startColor = StageMgr.I.GetCurrentStageData.m_EnemyColor;
    }

    void Update()
    {
        if(false == MainFlow.I.IsGaming) return;

        if(m_Transf == null)
		{
			m_Transf = transform;
		}

        Vector3	vect = (MainManager.I.EnemyTargetTransf.position - m_Transf.position).normalized;

        // The direction is normalized, so the speed is m_MoveSpeed per world-speed unit regardless
        // of distance.
        m_Transf.position = m_Transf.position + vect * m_MoveSpeed * SelnobexTime.GetWorldSpeed();
    }

    void OnParticleCollision(GameObject _coll)
	{
		//プレイヤーに接触
		if(_coll.gameObject.CompareTag("Player"))
		{
            MainManager.I.RcvPlayerMiss();
		}

		//プレイヤー弾に接触
		else
		{
            // The sound plays for any non-player collider, before checking what it is.
            SoundMgr.I.PlaySe(SeType.EnemyDeathCommon);

            PlayerAttackColl	attackColl = _coll.GetComponent<PlayerAttackColl>();

            //通常弾は非アクティブにする
			if(attackColl != null)
			{
                WeaponParam currentWeaponParam = MasterData.I.GetWeaponParam(attackColl.m_Type);

                if(currentWeaponParam == null)
                {
                    return;
                }

                if(!currentWeaponParam.IsPanetrate)
                {
                    if(attackColl.m_Type == WEAPON_TYPE.SingleShot)
                    {
                        // Range(0, 100) gives 0 to 99, so a rate of N lets a single shot pass
                        // through about N percent of the time.
                        if( MainManager.I.m_SinglePenetrate &&
                            UnityEngine.Random.Range(0, 100) < CommonDefine.SINGLE_PENETRATE_RATE )
                        {
                            return;
                        }
                    }

                    _coll.gameObject.SetActive(false);
                }
			}

            // バニラシャークのアタック弾に当たった場合
            else
            {
                // 蕾状態
                BulletCannon enemyBulletS = _coll.GetComponent<BulletCannon>();

                if(enemyBulletS != null)
                {
                    // Invokes the bullet's own trigger handler directly, passing no collider.
                    enemyBulletS.OnTriggerEnter2D(null);
                }
                else
                {
                    // 実状態
                    BulletMissile enemyBulletL = _coll.GetComponent<BulletMissile>();

                    if(enemyBulletL != null)
                    {
                        enemyBulletL.OnTriggerEnter2D(null);
                    }
                }
            }
		}
    }
}
