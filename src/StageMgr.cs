/*
 * Sets up and runs each stage of play. It chooses the stage data for the current mode, spawns
 * weapons, items, asteroids, bombs, bosses and enemy groups, and tints shared materials and UI
 * from a palette. SetSystem chooses the Main stage table before a scene change, and SetStage runs
 * on entering a stage, branching into Voyage, Towards Terra or Main/Zone setup and starting the
 * coroutines that keep spawning. In Main and Zone, repeated calls to CheckSpawnEnemy start enemy
 * groups by stage time, while Update spawns Zone elites from a timer that ReduceZoneEliteTimer and
 * SetNextZoneEliteTimer adjust. m_CurrentStageData, m_EnemyHpRate and m_EndlessGroupNum carry over
 * from one SetStage call to the next, and in co-op the host sends stage object and enemy group
 * indices that the Rcv methods replay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Only the first instance survives Awake; public coroutine handles, m_WeaponParent and several
/// counters are open fields that other classes can read or change.
/// </summary>
public class StageMgr : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Awake; SpawnSpEnemyCycle also goes through it to reach
    /// SpawnVoyageEnemyGroup.
    /// </summary>
    public static StageMgr I { get; private set; }

    //ステージオブジェアレイ
    [SerializeField]
    GameObject[] m_StageObjArray;

    //ステージデータ
    [SerializeField]
    StageData[] m_StageDataArray;

    /// <summary>
    /// Stage table used when the current star system is not Maqula; SetSystem and the battle branch
    /// of SetStage choose between this and m_StageDataArray.
    /// </summary>
    [SerializeField]
    StageData[] m_StageDataArrayMorneseala;

    /// <summary>
    /// Table that SetStage indexes by MainManager.I.CurrentStageNo; it is only assigned in
    /// SetSystem and in the battle branch of SetStage, so one of those must run before a Main stage
    /// is set up.
    /// </summary>
    StageData[] m_CurrentStageDataArray;

    //現在のステージデータ
    StageData m_CurrentStageData;

    //ステージMIN座標
    [SerializeField]
    Transform m_MinPos;

    //ステージMAX座標
    [SerializeField]
    Transform m_MaxPos;

    //プレイヤー移動用MIN座標
    [SerializeField]
    Transform m_PlayerMinPos;

    //プレイヤー移動用MAX座標
    [SerializeField]
    Transform m_PlayerMaxPos;

    //武器プレハブアレイ
    [SerializeField]
    GameObject[] m_WeaponPrefab;

    //武器親
    [SerializeField]
    public Transform m_WeaponParent;

    //ステージオブジェクト親
    [SerializeField]
    Transform m_StageObjParent;

    //現在使用中のステージオブジェ
    GameObject m_StageObj;

    //ステージボム
    [SerializeField]
    StageBomb m_StageBomb;

    //アイテムプレハブ
    [SerializeField]
    GameObject m_StageItemPrefab;

    /// <summary>
    /// Set once SpawnItem places an item in Voyage mode; while it is true, SpawnItem returns at
    /// once in Voyage. It is public and is not cleared anywhere in this class.
    /// </summary>
    public bool m_VoyageStageItemIsEnable;

    /// <summary>
    /// Last boss spawned by SpawnBossVoyage; a new Voyage boss is allowed only when this is null or
    /// its GameObject is inactive.
    /// </summary>
    GameObject m_BossObjCash;

    //エンドレス用のEnemyGroupDataのアレイ
    public EnemyGroupData[] m_EndlessEnemyGroupArray;

    //色をカラーパレットから決定するもの
    //武器色
    [SerializeField]
    Material m_WeaponMaterial;

    /// <summary>
    /// Tinted with the enemy color in battle and with the player color in co-op; SetStageColor
    /// leaves it unchanged in every other mode.
    /// </summary>
    [SerializeField]
    Material m_OtherPlayerWeaponMaterial;

    //現金色
    [SerializeField]
    Material m_CashMaterial;

    //弾色
    [SerializeField]
    Material m_BulletMaterial;

    //敵色メインのメッシュレンダラー
    [SerializeField]
    Material m_EnemyMaterialMain;

    //敵色サブのメッシュレンダラー
    [SerializeField]
    Material m_EnemyMaterialSub;

    //プレイヤー爆発テクスチャマテリアル
    [SerializeField]
    Material m_PlayerExplodeMaterial;

    //敵メイン爆発マテリアル
    [SerializeField]
    Material m_EnemyExplodeMaterial;

    //サモナー色メインのメッシュレンダラー
    [SerializeField]
    Material m_WarmBodyMaterial;

    //サモナー色サブのメッシュレンダラー
    [SerializeField]
    Material m_WarmCollMaterial;

    //ステージ背景スプライト
    [SerializeField]
    SpriteRenderer m_GoundSprite;

    //地面スプライトアレイ
    [SerializeField]
    Sprite[] m_GroundSpriteArray;

    //カラーパレットで色を変えるUI 通常スプライト
    [SerializeField]
    SpriteRenderer[] m_ChangeColorSpriteArray;

    //カラーパレットで色を変えるUI テキスト
    [SerializeField]
    Text[] m_ChangeColorTextArray;

    //カラーパレットで色を変えるUI イメージ
    [SerializeField]
    Image[] m_ChangeColorImageArray;

    //カラーパレットで色を変えるUI パーティクル
    [SerializeField]
    ParticleSystem[] m_ChangeColorParticleArray;

    //タイマーバーのイメージ
    [SerializeField]
    Image m_TimeBarImage;

    //ステージドローナーのボタンイメージリスト コルーチンで追加削除する
    [SerializeField]
    List<Image> m_DroneButtonImage = new List<Image>();

    //航海データ
    [SerializeField]
    StageData[] m_VoyageStageData;

    //航海 救難信号プレハブ
    [SerializeField]
    GameObject m_RescuePosPrefab;

    //航海 トレジャープレハブ
    [SerializeField]
    GameObject m_TreasurePrefab;

    //航海　賞金首プレハブ
    [SerializeField]
    GameObject m_PiratePrefab;

    /// <summary>
    /// Enemy groups from which SpawnVoyageEnemyGroup picks at random for the Terra special spawns.
    /// </summary>
    [SerializeField]
    EnemyGroupData[] m_VoyageSpGroupArray;

    //航海 大規模出現プレハブ
    [SerializeField]
    GameObject m_SupernovaPrefab;

    //航海 敵出現時間帯用にカウント処理
    public int m_VoyageEnemyCount;

    //航海/テラ 敵出現の間隔
    public float m_NoMainModeEnemySpawnTime = 10f;

    //航海　大規模来襲までの時間
    public float m_VoyageNovaTime = 10f;

    //メインゲーム用のエネミーHPレート
    private float m_EnemyHpRate = 1f;

    //エンドレスで出現する敵のグループ数 経過ステージ数に応じて増える
    private int m_EndlessGroupNum = 7;

    //テラ ドライブ用
    [SerializeField]
    GameObject m_TerraObj;

    //隕石生成時の親
    [SerializeField]
    Transform m_AsteroidParent;

    //隕石オブジェ
    [SerializeField]
    GameObject[] m_AsteroidObjArray;

    //隕石プール
    GameObject[] m_AsteroidPool;

    //隕石プール
    int m_AsteroidPoolNum = 20;

    //使用中の隕石
    int m_CountUseAsteroid;

    //テラ SP敵コルーチンの待機のため
    public Coroutine m_TerraSpEnemySpawn;

    /// <summary>
    /// Handle of the running SpawnAsteroidCycle, stored by Voyage and Terra setup; nothing in this
    /// class stops it.
    /// </summary>
    public Coroutine m_SpawnAsteroidCorutine;

    /// <summary>
    /// Handle of SpawnEliteEnemyCycle; SetStage starts the cycle only while this is null, so
    /// repeated SetStage calls outside Zone share one elite loop.
    /// </summary>
    public Coroutine m_SpawnEliteCorutine;

    //ゾーン用 出現済みエリート機カウント
    [SerializeField]
    int m_EliteAliveCount;

    //ゾーン用 エリート機生成までのタイマー
    float m_ZoneEliteTimer = 17f;

    //対戦で出現させる敵グループデータ
    [SerializeField]
    EnemyGroupData[] m_BattleEnemyButtonGroupDataArray;

    //ボス用の時間
    float m_BossStageTimer;

    //ボス出現の間隔
    float m_BossStageSpawnEnemyInterval = 7f;

    //エンドレスステージかどうか
    bool m_IsEndless=false;

    //敵の色
    Color m_EnemyColor = Color.white;

    //地面の色
    Color m_GroundColor = Color.white;

    //プレイヤーの色
    Color m_PlayerColor = Color.white;

    /// <summary>
    /// Wait before the next elite spawn; only SpawnEliteEnemyCycle writes it, resetting it to
    /// CommonDefine.INTERVAL_SPAWN_ELITE before the first wait and after every wait.
    /// </summary>
    private float m_RandomEliteInterval;


    /// <summary>
    /// Enemy spawn coroutines started for the current Main/Zone stage by CheckSpawnEnemy and
    /// RcvSpawnEnemyGroupFromCoopHost; the Main branch of SetStage stops them all so groups from
    /// the previous stage stop spawning.
    /// </summary>
    private List<Coroutine> m_SpawningCorutine = new List<Coroutine>();

    /// <summary>
    /// Keeps the first instance as I; any later instance destroys its own GameObject and returns
    /// before it can overwrite I.
    /// </summary>
    void Awake()
    {
        if (I != null)
        {
            Destroy(gameObject);
            return;
        }
        I = this;
    }

    //シーン遷移する前の処理
    public void SetSystem()
    {
        // Maqula uses m_StageDataArray and every other star system uses
        // m_StageDataArrayMorneseala; the choice holds until the next call or a battle override in
        // SetStage.
        if (GameArchive.I.CurrentStarSystem == STAR_SYSTEM.Maqula)
        {
            m_CurrentStageDataArray = m_StageDataArray;
        }
        else
        {
            m_CurrentStageDataArray = m_StageDataArrayMorneseala;
        }
    }

    //シーンに入った直後の処理
    public void SetStage()
    {
        // The asteroid pool is built only on the first call: each of the m_AsteroidPoolNum (20)
        // slots gets a random prefab from m_AsteroidObjArray, parented under m_AsteroidParent and
        // left inactive until SpawnAsteroid activates it.
        if (m_AsteroidPool == null)
        {
            m_AsteroidPool = new GameObject[m_AsteroidPoolNum];
            for (int i = 0; i < m_AsteroidPoolNum; i++)
            {
                GameObject rndObj = m_AsteroidObjArray[UnityEngine.Random.Range(0, m_AsteroidObjArray.Length)];
                GameObject addObj = Instantiate(rndObj, m_AsteroidParent, false);
                addObj.SetActive(false);
                m_AsteroidPool[i] = addObj;
            }

        }

        // Outside Zone mode the timed elite cycle runs; in Zone, Update spawns elites from its own
        // timer instead.
        if (GameArchive.I.IsModeZone == false)
        {
            if (m_SpawnEliteCorutine == null)
            {
                m_SpawnEliteCorutine = StartCoroutine(SpawnEliteEnemyCycle());
            }
        }

        // Voyage picks a random voyage stage and sets its colors, makes four weapon rolls (each
        // may place nothing, since SpawnWeaponVoyage is a chance) and two asteroid attempts, then
        // starts the repeating enemy, weapon, event, item, nova and asteroid coroutines.
        if (GameArchive.I.IsModeVoyage)
        {
            m_CurrentStageData = m_VoyageStageData[UnityEngine.Random.Range(0, m_VoyageStageData.Length)];
            m_NoMainModeEnemySpawnTime = CommonDefine.INTERVAL_VOYAGE_ENEMY;
            // The first nova delay is drawn between the two CommonDefine limits; SpawnNovaCycle
            // draws a new one after each nova.
            m_VoyageNovaTime = UnityEngine.Random.Range(CommonDefine.VOYAGE_NOVA_TIME_MIN, CommonDefine.VOYAGE_NOVA_TIME_MAX);
            SetStageColor();
            SpawnWeaponVoyage();
            SpawnWeaponVoyage();
            SpawnWeaponVoyage();
            SpawnWeaponVoyage();
            SpawnAsteroid();
            SpawnAsteroid();
            StartCoroutine(EnemyMgr.I.SpawnCycleNoMainMode());
            StartCoroutine(SpawnWeaponCycle());
            StartCoroutine(VoyageEventCycle());
            StartCoroutine(SpawnItemCycle());
            StartCoroutine(SpawnNovaCycle());
            m_SpawnAsteroidCorutine = StartCoroutine(SpawnAsteroidCycle());
            SetStageBomb();
        }
        else if (GameArchive.I.IsModeTowardsTerra)
        {
            // Towards Terra reuses the voyage stage pool but starts no weapon, item, event or nova
            // cycles; it places Terra far away and lays weapons along the route to it.
            m_CurrentStageData = m_VoyageStageData[UnityEngine.Random.Range(0, m_VoyageStageData.Length)];
            m_NoMainModeEnemySpawnTime = CommonDefine.INTERVAL_TERRA_ENEMY;
            SetStageColor();
            StartCoroutine(EnemyMgr.I.SpawnCycleNoMainMode());
            m_TerraSpEnemySpawn = StartCoroutine(SpawnSpEnemyCycle());
            SetStageBomb();
            //テラ生成位置 現在座標から遠くに生成する
            Vector2 spawnPos = RandomAroundPlayerPos(CommonDefine.GOAL_DISTANCE_TERRA, true);
            // m_TerraTranf has to be assigned before SpawnWeaponTerra and SpawnAsteroid below,
            // because both read Terra's position through it.
            MainBinder.I.m_TerraTranf = m_TerraObj.transform;
            MainBinder.I.m_TerraTranf.position = spawnPos;
            // The guide line runs from Terra to the world origin; a child LineRenderer, if one is
            // found, gets the same two points.
            MainBinder.I.m_TerraWay.SetPosition(0, spawnPos);
            MainBinder.I.m_TerraWay.SetPosition(1, Vector2.zero);
            LineRenderer terraGuide = MainBinder.I.m_TerraWay.transform.GetChild(0).GetComponentInChildren<LineRenderer>(); ;
            if (terraGuide)
            {
                terraGuide.SetPosition(0, spawnPos);
                terraGuide.SetPosition(1, Vector2.zero);
            }
            MainBinder.I.m_TerraWay.gameObject.SetActive(true);
            m_TerraObj.SetActive(true);
            SpawnWeaponTerra();
            SpawnAsteroid();
            m_SpawnAsteroidCorutine = StartCoroutine(SpawnAsteroidCycle());
        }
        //Mainの場合
        else
        {
            // Stops every enemy spawn coroutine left over from the previous stage, skipping null
            // entries before calling StopCoroutine.
            if (m_SpawningCorutine != null)
            {
                for (int i = 0; i < m_SpawningCorutine.Count; i++)
                {
                    if (m_SpawningCorutine[i] == null)
                    {
                        continue;
                    }
                    StopCoroutine(m_SpawningCorutine[i]);
                }

            }

            //メインモードで隕石が降ってくる
            //難易度によって確率が変わる
            float chanceSpawnAsteroid = 17f;
            // Asteroid chance in percent: 0 for SpaceTrucker and any unlisted difficulty, then 10,
            // 17 and 25 for the harder ones; a roll at or below it spawns one asteroid.
            switch (GameArchive.I.CurrentDifficulty)
            {
                case DIFFICULTY.SpaceTrucker:
                default:
                    chanceSpawnAsteroid = 0;
                    break;
                case DIFFICULTY.StarFighter:
                    chanceSpawnAsteroid = 10;
                    break;
                case DIFFICULTY.GaracticAce:
                    chanceSpawnAsteroid = 17f;
                    break;
                case DIFFICULTY.HellsVoyager:
                    chanceSpawnAsteroid = 25;
                    break;
            }
            if (UnityEngine.Random.Range(0.0f, 100.0f) <= chanceSpawnAsteroid)
            {
                SpawnAsteroid();
            }

            // Cleared right after stopping so the list only collects this stage's coroutines; it
            // is cleared once more before the weapon reset below.
            m_SpawningCorutine.Clear();
            
            // tmpNo is the stage index used below for table lookups, pirate and upgrade checks,
            // endless scaling and the battle system choice.
            int tmpNo = MainManager.I.CurrentStageNo;
            //海賊を出現させる
            if (tmpNo >= 5)
            {
                //確率で出現させる
                if (UnityEngine.Random.Range(0.0f, 100.0f) < CommonDefine.RATE_SPAWN_PIRATE_IN_MAIN_MODE)
                {
                    // From stage index 5 on, with RATE_SPAWN_PIRATE_IN_MAIN_MODE percent chance, a
                    // bounty pirate appears at a random point inside the stage bounds, announced
                    // by an alarm and a localized log.
                    SoundMgr.I.PlaySe(SeType.AlarmDanger);
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("賞金首ダ！!", 3f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("Bounty Pirate!", 3f);
                    }
                    Vector2 spawnPos = new Vector2(UnityEngine.Random.Range(StageMinPos.x, StageMaxPos.x), UnityEngine.Random.Range(StageMinPos.y, StageMaxPos.y));
                    EnemyMgr.I.InstanceEnemy(EnemyNo.Pirate, spawnPos, false);
                }
            }

            //航行5個目なら
            if (MainManager.I.CurrentStageNo == 4 && LocalDataMgr.I.m_RankingData.NewSurvivePlanet < CommonDefine.UNLOCK_GALACTICACE_NUM)
            {
                // At stage index 4, while the saved NewSurvivePlanet count is below
                // UNLOCK_GALACTICACE_NUM, the upgrade module panel is shown.
                UiUpgradeModule.I.AppearUpgradeModule(true);
            }

            //対戦であれば出現させるステージオブジェを変更する
            if (GameArchive.I.IsBattle)
            {
                // In battle, stage indices 0–25 take their star system from
                // m_BattleStageSystemArray, where 1 selects m_StageDataArray and any other value
                // the Morneseala table; from index 26 on m_StageDataArray is always used. The
                // choice stays until SetSystem or this branch changes it.
                if (tmpNo < 26)
                {
                    // 0 モーネスラ
                    // 1 マークオ
                    if (MultiBattleMgr.I.m_BattleStageSystemArray[tmpNo] == 1)
                    {
                        m_CurrentStageDataArray = m_StageDataArray;
                    }
                    else
                    {
                        m_CurrentStageDataArray = m_StageDataArrayMorneseala;
                    }
                }
                else
                {
                    m_CurrentStageDataArray = m_StageDataArray;
                }

            }

            //メインステージが終わっていたらエンドレス
            m_IsEndless = false;
            // Main turns endless once the stage index passes the end of the table: a 20-entry
            // table makes index 20 the first endless stage. Zone is endless from its first stage.
            if (GameArchive.I.IsModeMain)
            {
                if (tmpNo >= m_CurrentStageDataArray.Length)
                {
                    m_IsEndless = true;
                }
            }
            else if (GameArchive.I.IsModeZone)
            {
                //ゾーンは最初からエンドレスステージ
                m_IsEndless = true;
            }

            if (m_IsEndless)
            {
                // Zone: the group count is 3 plus one per ten stages, clamped to 3–10 (index 25
                // gives 3 + 2 = 5); the HP rate grows by 0.075 per stage with a floor of 1.25.
                if (GameArchive.I.IsModeZone)
                {
                    //ゾーンの場合は3から
                    m_EndlessGroupNum = 3;
                    int tmpExtraNum = tmpNo / 10;
                    m_EndlessGroupNum += tmpExtraNum;
                    m_EndlessGroupNum = Mathf.Clamp(m_EndlessGroupNum, 3, 10);
                    m_EnemyHpRate += 0.075f;
                    m_EnemyHpRate = Mathf.Clamp(m_EnemyHpRate, 1.25f, 10f);
                }
                else
                {
                    //5ステージクリアごとにエンドレスステージ配置数を増やす
                    if (tmpNo % 5 == 0)
                    {
                        // Main endless adds one group on every index divisible by 5; the count
                        // persists between stages and keeps growing from its starting 7, with no
                        // upper clamp here.
                        m_EndlessGroupNum++;
                    }
                    // The HP rate grows by 0.125 per endless stage with a floor of 2, so the first
                    // endless stage jumps to at least 2 whatever the last table stage used: 1.5 +
                    // 0.125 = 1.625 becomes 2.
                    m_EnemyHpRate += 0.125f;
                    m_EnemyHpRate = Mathf.Clamp(m_EnemyHpRate, 2f, 10f);
                }

                // The generated data replaces m_CurrentStageData and uses the group count computed
                // just above.
                m_CurrentStageData = GenerateEndlessStageData();
            }
            else
            {
                // Table stages take both their data and their own HP rate, replacing any growth
                // from earlier endless stages.
                m_CurrentStageData = m_CurrentStageDataArray[tmpNo];
                m_EnemyHpRate = m_CurrentStageDataArray[tmpNo].m_EnemyHpRate;
            }


            // Final clamp keeps the rate within 1–10 for both the table and the endless case.
            m_EnemyHpRate = Mathf.Clamp(m_EnemyHpRate, 1, 10);

            // Boss stages reset the spawn interval and timer that CheckSpawnEnemy uses and give
            // MainManager a fresh boss parameter list before any boss appears.
            if (m_CurrentStageData.IsBossStage)
            {
                m_BossStageSpawnEnemyInterval = 7f;
                MainManager.I.m_BossParams = new List<EnemyCommonParam>();
                m_BossStageTimer = 0f;
                bool wasFixed = false;
                if (m_CurrentStageData.m_EnemyGroups != null && m_CurrentStageData.m_EnemyGroups.Length > 0)
                {
                    // If the first group is a boss, the stage lists its bosses explicitly, and
                    // each group spawns exactly one enemy at a random corner whatever its
                    // configured count.
                    if (CommonDefine.IsBoss(m_CurrentStageData.m_EnemyGroups[0].m_EnemyNo))
                    {
                        wasFixed = true;
                    }
                }
                if (wasFixed)
                {
                    //ステージデータの配置数が増えるとボスの配置数がへる問題
                    for (int i = 0; i < m_CurrentStageData.m_EnemyGroups.Length; i++)
                    {
                        EnemyNo tmpEnum = m_CurrentStageData.m_EnemyGroups[i].m_EnemyNo;
                        EnemyMgr.I.SpawnEnemy(tmpEnum, ENEMY_SPAWN_AREA.RandomCorner, 0, 1, false);
                    }
                }
                else
                {
                    // Otherwise a single boss alternates every five stages: index 5 gives (5 / 5)
                    // % 2 = 1 and BossSquare, index 10 gives 0 and BossCircle.
                    EnemyNo tmpEnum;
                    if ((MainManager.I.CurrentStageNo / 5) % 2 == 0)
                    {
                        tmpEnum = EnemyNo.BossCircle;
                    }
                    else
                    {
                        tmpEnum = EnemyNo.BossSquare;
                    }
                    EnemyMgr.I.SpawnEnemy(tmpEnum, ENEMY_SPAWN_AREA.RandomCorner, 0, 1, false);
                }
            }
            
            // DeleteWeapon removes every child of m_WeaponParent, and SpawnItem parents the stage
            // item there too, so the item has to be spawned after the deletion or it would be
            // removed with the old weapons.
            m_SpawningCorutine.Clear();
            DeleteWeapon();
            SpawnWeapon();
            SpawnItem();
            SetStageBomb();
            // SetStageColor runs after m_CurrentStageData is final, since it reads its colors and
            // may overwrite them with a palette.
            MainManager.I.SetStageTimer();
            //カラーを設定する
            SetStageColor();

            EnemyMgr.I.ResetAliveEliteEnemy();

            // In co-op only the host announces the stage change.
            if (GameArchive.I.IsCoop)
            {
                if (MultiCoopMgr.I.IsHost)
                {
                    MultiCoopMgr.I.SendChangeStage();
                }
            }
        }
        
    }

    private void Update()
    {
        // Zone only: the elite timer drops by SelnobexTime.GetWorldSpeed() each frame; at zero or
        // below it counts one more live elite, spawns a random elite and draws the next delay from
        // the current Zone score.
        if (GameArchive.I.IsModeZone)
        {
            //ゾーン用 エリート機召喚タイマーを減らす
            m_ZoneEliteTimer = m_ZoneEliteTimer - SelnobexTime.GetWorldSpeed();
            if (m_ZoneEliteTimer <= 0)
            {                
                m_EliteAliveCount = m_EliteAliveCount+1;
                EnemyMgr.I.SpawnRandomElite();
                SetNextZoneEliteTimer();
            }
        }
    }

    //ゾーン用 エリート機打破
    public void ReduceZoneEliteTimer()
    {
        // Called when a Zone elite is destroyed; the live count never goes below 0.
        m_EliteAliveCount = m_EliteAliveCount - 1;
        if (m_EliteAliveCount < 0)
        {
            m_EliteAliveCount = 0;
        }
        //ノーマル出現数を越えたらタイマーを減らす
        int normalEliteCount = 0;
        // Number of live elites tolerated: 0 under score 30, then one more per 30 points, up to 4
        // from 120 on.
        if (MainManager.I.ZoneScore < 30)
        {
            normalEliteCount = 0;
        }
        else if (MainManager.I.ZoneScore < 60)
        {
            normalEliteCount = 1;
        }
        else if (MainManager.I.ZoneScore < 90)
        {
            normalEliteCount = 2;
        }
        else if (MainManager.I.ZoneScore < 120)
        {
            normalEliteCount = 3;
        }
        else
        {
            normalEliteCount = 4;
        }
        // While more elites are alive than tolerated, the timer is left alone; otherwise a
        // positive timer is cut by 8 so the next elite comes sooner. With score 70, 2 are
        // tolerated: 3 left returns, 2 left cuts the timer.
        if (m_EliteAliveCount > normalEliteCount)
        {
            return;
        }
        if (m_ZoneEliteTimer > 0)
        {
            m_ZoneEliteTimer = m_ZoneEliteTimer - 8f;
        }
    }

    //ゾーン用エリート機次の出現までの時間を決定する
    public void SetNextZoneEliteTimer()
    {
        // The score counts in full up to 50 and at 40% beyond it, and each counted point takes 0.2
        // seconds off 17. Score 30 gives 17 − 6 = 11; score 100 gives 50 + 20 = 70 and 17 − 14 =
        // 3; score 200 gives 110 and −5, clamped up to 2.
        int tmpMaxNum = MainManager.I.ZoneScore;
        int ZondEliteTimerDebuffNum = 50;
        float ceilingNum = 0;
        if (tmpMaxNum < ZondEliteTimerDebuffNum)
        {
            ceilingNum = tmpMaxNum;
        }
        else
        {
            ceilingNum = ZondEliteTimerDebuffNum + (tmpMaxNum - ZondEliteTimerDebuffNum) * 0.4f;
        }
        //2から20の間で
        m_ZoneEliteTimer = 17f - (0.2f * ceilingNum);
        m_ZoneEliteTimer = Mathf.Clamp(m_ZoneEliteTimer, 2f, 20f);
    }

    /// <summary>
    /// Co-op guests take the host's stage data as is; nothing is recolored or respawned here.
    /// </summary>
    public void RcvStageDataFromCoopHost(StageData _data)
    {
        m_CurrentStageData = _data;
    }

    //このステージの色を設定する
    //カラーパレットを選択している場合とエンドレスステージの場合はパレットから色を決める
    void SetStageColor()
    {
        //カラーパレット設定
        //既存のカラーパレットを選択しているか
        if (GameArchive.I.CurrentSelectPalatte != -1 && GameArchive.I.IsModeMain)
        {
            // A selected palette (index other than -1) applies only in Main mode and is written
            // into m_CurrentStageData itself, so those colors stay on that data object.
            PaletteData tmpData = GameArchive.I.m_PaletteArray[GameArchive.I.CurrentSelectPalatte];
            //既存はステージデータを上書きする
            m_CurrentStageData.m_EnemyColor = tmpData.m_EnemyColor;
            m_CurrentStageData.m_GroundColor = tmpData.m_GroundColor;
            m_CurrentStageData.m_PlayerColor = tmpData.m_PlayerColor;
        }

        //地面のスプライトや向きランダムに設定
        int groundArrayRndNo = UnityEngine.Random.Range(0, m_GroundSpriteArray.Length);
        // The ground gets a random sprite and a rotation of 0, 45, 90 or 135 degrees, since
        // Random.Range with ints excludes the upper bound 4.
        m_GoundSprite.sprite = m_GroundSpriteArray[groundArrayRndNo];
        m_GoundSprite.transform.localRotation = Quaternion.Euler(0, 0, (45 * UnityEngine.Random.Range(0, 4)));

        m_EnemyColor = m_CurrentStageData.m_EnemyColor;
        m_GroundColor = m_CurrentStageData.m_GroundColor;
        m_PlayerColor = m_CurrentStageData.m_PlayerColor;

        // These are shared Material assets, so setting their color recolors every renderer using
        // them; the enemy sub and summoner body colors are the enemy color blended 40% toward
        // white.
        m_EnemyMaterialMain.color = m_EnemyColor;
        m_EnemyMaterialSub.color = Color.Lerp(m_EnemyColor, Color.white, 0.4f);
        m_WarmBodyMaterial.color = Color.Lerp(m_EnemyColor, Color.white, 0.4f);
        m_WarmCollMaterial.color = m_EnemyColor;
        m_GoundSprite.color = m_GroundColor;
        m_WeaponMaterial.color = m_PlayerColor;
        m_PlayerExplodeMaterial.color = m_PlayerColor;
        m_EnemyExplodeMaterial.color = m_EnemyColor;
        // The other player's weapons use the enemy color in battle and the player color in co-op.
        if (GameArchive.I.IsBattle)
        {
            m_OtherPlayerWeaponMaterial.color = m_EnemyColor;
        }
        else if(GameArchive.I.IsCoop)
        {
            m_OtherPlayerWeaponMaterial.color = m_PlayerColor;
        }
        m_BulletMaterial.color = m_PlayerColor;

        // Cash is white in Voyage and Terra and uses the default text color in other modes.
        if (GameArchive.I.IsModeVoyage || GameArchive.I.IsModeTowardsTerra)
        {
            m_CashMaterial.color = Color.white;
        }
        else
        {
            m_CashMaterial.color = CommonDefine.DefaultTextColor;
        }

        // Each registered sprite, text, image and particle system takes the player color, while
        // the timer bar below takes the ground color.
        for (int i = 0; i < m_ChangeColorSpriteArray.Length; i++)
        {
            m_ChangeColorSpriteArray[i].color = m_PlayerColor;
        }

        for (int i = 0; i < m_ChangeColorTextArray.Length; i++)
        {
            m_ChangeColorTextArray[i].color = m_PlayerColor;
        }

        for (int i = 0; i < m_ChangeColorImageArray.Length; i++)
        {
            m_ChangeColorImageArray[i].color = m_PlayerColor;
        }

        for (int i = 0; i < m_ChangeColorParticleArray.Length; i++)
        {
            m_ChangeColorParticleArray[i].startColor = m_PlayerColor;
        }

        m_TimeBarImage.color = m_GroundColor;

        // Drone buttons registered so far are recolored here; ones added later get the current
        // color in AddDroneButtonImage.
        if (m_DroneButtonImage.Count > 0)
        {
            for (int i = 0; i < m_DroneButtonImage.Count; i++)
            {
                m_DroneButtonImage[i].color = m_PlayerColor;
            }
        }

        // The weapon stats display is refreshed after the colors change, and battle mode also
        // recolors the enemy buttons.
        MainBinder.I.m_WeaponStats.UpdateSetStats();

        if (GameArchive.I.IsBattle)
        {
            MainManager.I.ChangeEnemyButtonColor();
        }
    }

    //Stage.Dオブジェの生成時 なぜか染色されないため
    public void AddDroneButtonImage(Image _image)
    {
        // Tints a newly created drone button with the current player color and keeps it so later
        // SetStageColor calls recolor it too; this class never removes entries from the list.
        _image.color = m_PlayerColor;
        m_DroneButtonImage.Add(_image);
    }

    //航海　出現した敵数を計測
    public void CountUpVoyageEnemy()
    {
        // Each Voyage enemy adds one; the HP rate is then 1 plus 0.2 per full 50 enemies, so 120
        // enemies give 120 / 50 = 2 and a rate of 1.4. It overwrites the rate instead of adding to
        // it.
        m_VoyageEnemyCount += 1;
        int tmpExtraClearCount = m_VoyageEnemyCount / 50;
        m_EnemyHpRate = 1f + 0.2f * tmpExtraClearCount;

    }

    //メインモードのみ定期的にステージオブジが更新される
    public void ChangeStageObj()
    {


        // Only Main and Zone swap stage objects.
        if (!GameArchive.I.IsModeMain && !GameArchive.I.IsModeZone)
        {
            return;
        }
        int tmpNo = MainManager.I.CurrentStageNo;
        bool isSpawn = false;
        // MainManager's iron-wall flag is cleared on every call, whether or not a new object is
        // placed.
        if (MainManager.I.m_IronWalls)
        {
            MainManager.I.m_IronWalls = false;
        }
        // A new object appears when the stage index is a multiple of 7, 4, 3 or 3 by difficulty;
        // index 0 qualifies for every listed difficulty, and an unlisted difficulty never does.
        switch (GameArchive.I.CurrentDifficulty)
        {
            case DIFFICULTY.SpaceTrucker:
                isSpawn = tmpNo % 7 == 0;
                break;
            case DIFFICULTY.StarFighter:
                isSpawn = tmpNo % 4 == 0;
                break;
            case DIFFICULTY.GaracticAce:
                isSpawn = tmpNo % 3 == 0;
                break;
            case DIFFICULTY.HellsVoyager:
                isSpawn = tmpNo % 3 == 0;
                break;
        }

        if (isSpawn)
        {
            // The previous stage object is destroyed first so only one exists at a time.
            if (m_StageObj)
            {
                Destroy(m_StageObj);
            }
            int rndNum = UnityEngine.Random.Range(0, m_StageObjArray.Length);
            // Co-op guests use the host's object index instead of their own roll, and the host
            // stores its roll in the shared co-op stage data, so both sides instantiate the same
            // prefab.
            if (GameArchive.I.IsCoop)
            {
                if (MultiCoopMgr.I.IsHost == false)
                {
                    rndNum = MultiCoopMgr.I.m_CurrentCoopStageData.StageObjNo;
                }
            }
            GameObject tmpObj = Instantiate(m_StageObjArray[rndNum], m_StageObjParent, false);
            m_StageObj = tmpObj;
            if (GameArchive.I.IsCoop)
            {
                if (MultiCoopMgr.I.IsHost)
                {
                    MultiCoopMgr.I.m_CurrentCoopStageData.StageObjNo = rndNum;
                }
            }
        }
    }

    //武器出現サイクル
    IEnumerator SpawnWeaponCycle()
    {
        // Runs until stopped: every INTERVAL_VOYAGE_WEAPON seconds of scaled time another
        // chance-based weapon roll.
        while (true)
        {
            yield return new WaitForSeconds(CommonDefine.INTERVAL_VOYAGE_WEAPON);
            SpawnWeaponVoyage();
        }
    }

    //大規模来襲サイクル
    IEnumerator SpawnNovaCycle()
    {
        // Waits the current nova delay, spawns a supernova, then draws a fresh delay for the next
        // wait.
        while (true)
        {
            yield return new WaitForSeconds(m_VoyageNovaTime);
            SpawnNovaVoyage();
            m_VoyageNovaTime = UnityEngine.Random.Range(CommonDefine.VOYAGE_NOVA_TIME_MIN, CommonDefine.VOYAGE_NOVA_TIME_MAX);
        }
    }

    //アイテム出現サイクル
    IEnumerator SpawnItemCycle()
    {
        // Every INTERVAL_VOYAGE_ITEM seconds calls SpawnItem, which in Voyage stops placing items
        // once m_VoyageStageItemIsEnable is set.
        while (true)
        {
            yield return new WaitForSeconds(CommonDefine.INTERVAL_VOYAGE_ITEM);
            SpawnItem();
        }
    }

    //航海イベントサイクル（救難・賞金首・レアアイテム・ボス）
    IEnumerator VoyageEventCycle()
    {
        while (true)
        {
            // Each event tick also shortens the non-Main enemy spawn interval by 0.03 within
            // 0.1–10: from 10 it goes 9.97, 9.94 and so on.
            yield return new WaitForSeconds(CommonDefine.INTERVAL_VOYAGE_EVENT);

            //航海の間は敵生成タイマーを加速させる
            m_NoMainModeEnemySpawnTime = Mathf.Clamp(m_NoMainModeEnemySpawnTime -= 0.03f, 0.1f, 10.0f);

            //ボスはまだ生成されていないか時間がたっていたら生成する
            bool _canBossSpawn = false;
            // A boss may be chosen only if none has been spawned yet or the last one is inactive.
            if (m_BossObjCash == null)
            {
                _canBossSpawn = true;
            }
            else
            {
                if (!m_BossObjCash.activeSelf)
                {
                    _canBossSpawn = true;
                }
            }

            //イベントを配列で作成->ランダムに取り出す->Bossが呼べるか確認
            //ボスが呼べないときはリストに入れない
            List<int> _rndEventList = new List<int>();
            // Each VOYAGE_EVENT index is a candidate, except HuntBoss while a boss is active; one
            // is then drawn with equal odds.
            for (int i = 0; i < System.Enum.GetValues(typeof(VOYAGE_EVENT)).Length; i++)
            {
                if (!_canBossSpawn)
                {
                    //ボスは出現しない
                    if (i == (int)VOYAGE_EVENT.HuntBoss)
                    {
                        continue;
                    }
                }
                _rndEventList.Add(i);
            }

            int _rndNo = _rndEventList[UnityEngine.Random.Range(0, _rndEventList.Count)];

            VOYAGE_EVENT _event = (VOYAGE_EVENT)_rndNo;


            switch (_event)
            {
                case VOYAGE_EVENT.Rescue:
                    SpawnRescuePod();
                    // The rescue and treasure events open their tutorial panel while the saved
                    // tutorial flag for them is still false.
                    if (LocalDataMgr.I.m_TutorialData.m_TutoRescue == false)
                    {
                        MainFlow.I.ChangeState(MainFlow.State.Tutorial);
                        UiMainTutorial.I.OpenPanel(UiMainTutorial.State.Rescue);
                    }
                    break;
                case VOYAGE_EVENT.HuntBoss:
                    // SpawnBossVoyage checks the boss state again on its own before spawning.
                    SpawnBossVoyage();
                    break;
                case VOYAGE_EVENT.Bounty:
                    SpawnPirate();
                    break;
                case VOYAGE_EVENT.TreasureHunt:
                    SpawnTreasure();
                    if (LocalDataMgr.I.m_TutorialData.m_TutoTreasure == false)
                    {
                        MainFlow.I.ChangeState(MainFlow.State.Tutorial);
                        UiMainTutorial.I.OpenPanel(UiMainTutorial.State.Treasure);
                    }
                    break;
            }

        }
    }

    //エリート機生成サイクル
    //航海 メイン共通
    public IEnumerator SpawnEliteEnemyCycle()
    {
        // The first elite also waits one full interval; in Zone mode the alarm is played a second
        // time instead of posting a log.
        m_RandomEliteInterval = CommonDefine.INTERVAL_SPAWN_ELITE;
        while (true)
        {
            yield return new WaitForSeconds(m_RandomEliteInterval);
            m_RandomEliteInterval = CommonDefine.INTERVAL_SPAWN_ELITE;

            SoundMgr.I.PlaySe(SeType.AlarmDanger);
            if (GameArchive.I.IsModeZone)
            {
                SoundMgr.I.PlaySe(SeType.AlarmDanger);
            }
            else
            {
                if (GameArchive.I.RegionIsJapan())
                {
                    
                    UiMainPlayerLog.I.SetLog("エリート機 ノ 強襲 ダ\n目 ヲ 離スナ！", 3f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Watch out! That's Elite!", 3f);
                }
            }
            
            EnemyMgr.I.SpawnRandomElite();
        }
    }
    //航海中 隕石出現サイクル
    public IEnumerator SpawnAsteroidCycle()
    {
        //航海中とテラ中は速度が違う
        float _time = 0;
        // Terra and Voyage use different fixed intervals, read once when the cycle starts; each
        // tick tries one asteroid, which spawns nothing if the next pool slot is still active.
        if (GameArchive.I.IsModeTowardsTerra)
        {
            _time = CommonDefine.INTERVAL_SPAWN_ASTEROID_TERRA;
        }
        else
        {
            _time = CommonDefine.INTERVAL_SPAWN_ASTEROID_VOYAGE;
        }

        while (true)
        {
            yield return new WaitForSeconds(_time);
            SpawnAsteroid();
        }
    }

    //テラ 一定時間毎に敵のグループを生成する
    public IEnumerator SpawnSpEnemyCycle()
    {
        while (true)
        {
            // Every INTERVAL_TERRA_SP_ENEMY seconds one random special group from
            // m_VoyageSpGroupArray starts.
            yield return new WaitForSeconds(CommonDefine.INTERVAL_TERRA_SP_ENEMY);
            I.SpawnVoyageEnemyGroup();

        }
    }

    //現在のステージ数とランダムから
    //指定した敵グループデータからステージデータを作成する
    private StageData GenerateEndlessStageData()
    {
        // Builds a fresh StageData on each call: battle stages are never boss stages and last 30;
        // otherwise every 5th index (every 15th in Zone) is a 10-second boss stage and the rest
        // last 30.
        StageData tmpData = new StageData();
        int bossTimer = 5;
        if (GameArchive.I.IsModeZone)
        {
            bossTimer = 15;
        }
        if (GameArchive.I.IsBattle)
        {
            tmpData.IsBossStage = false;
            tmpData.Timer = 30;
        }
        else
        {
            if (MainManager.I.CurrentStageNo % bossTimer == 0)
            {
                tmpData.IsBossStage = true;

                tmpData.Timer = 10;
            }
            else
            {
                tmpData.IsBossStage = false;
                tmpData.Timer = 30;
            }
        }



        int tmpNum = m_EndlessGroupNum;
        EnemyGroupData[] createdGroupData;


        if (tmpData.IsBossStage)
        {
            // From index 25 on, a boss stage has two groups, BossCircle then BossSquare; before
            // that it has one boss, alternating by (index / 5) % 2 as in SetStage.
            if (MainManager.I.CurrentStageNo >= 25)
            {
                createdGroupData = new EnemyGroupData[2];
            }
            else
            {
                createdGroupData = new EnemyGroupData[1];
            }
            for (int i = 0; i < createdGroupData.Length; i++)
            {
                EnemyGroupData tmpEnemyGroupData;
                tmpEnemyGroupData = new EnemyGroupData();
                EnemyNo _no = EnemyNo.None;
                if (createdGroupData.Length >= 2)
                {
                    if (i == 0)
                    {
                        _no = EnemyNo.BossCircle;
                    }
                    else
                    {
                        _no = EnemyNo.BossSquare;
                    }
                }
                else
                {
                    if ((MainManager.I.CurrentStageNo / 5) % 2 == 0)
                    {
                        _no = EnemyNo.BossCircle;
                    }
                    else
                    {
                        _no = EnemyNo.BossSquare;
                    }
                }
                tmpEnemyGroupData.m_EnemyNo = _no;
                // Each boss group holds one enemy at a random corner, with zero interval and
                // count, and is marked not started.
                tmpEnemyGroupData.m_EnemyNum = 1;
                tmpEnemyGroupData.m_Interval = 0;
                tmpEnemyGroupData.m_Count = 0;
                tmpEnemyGroupData.m_SpawnArea = ENEMY_SPAWN_AREA.RandomCorner;
                tmpEnemyGroupData.m_WasStarted = false;
                createdGroupData[i] = tmpEnemyGroupData;
            }

        }
        else
        {
            // Normal endless stages draw m_EndlessGroupNum groups from m_EndlessEnemyGroupArray
            // with repeats allowed, except that a Rotater or MiniRotater group is removed from the
            // candidates once drawn, so each of those appears at most once.
            createdGroupData = new EnemyGroupData[tmpNum];
            //ランダムに格納する為にリストに格納(rotater用) 並び替えはバイナリ使わず楽な方法で実装済み
            List<int> tmpList = new List<int>();
            for (int i = 0; i < m_EndlessEnemyGroupArray.Length; i++)
            {
                tmpList.Add(i);
            }
            for (int i = 0; i < tmpNum; i++)
            {
                EnemyGroupData tmpEnemyGroupData;
                tmpEnemyGroupData = new EnemyGroupData();
                int tmpNo = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
                tmpEnemyGroupData = m_EndlessEnemyGroupArray[tmpNo];
                if (tmpEnemyGroupData.m_EnemyNo == EnemyNo.Rotater || tmpEnemyGroupData.m_EnemyNo == EnemyNo.MiniRotater)
                {
                    tmpList.Remove(tmpNo);
                }
                // Start times step by Timer / group count from one group to the next, and the
                // first waits an extra 3; the started flag and count are reset so the entry spawns
                // afresh.
                tmpEnemyGroupData.m_StartTime = (tmpData.Timer / tmpNum) * i;
                if (i == 0)
                {
                    tmpEnemyGroupData.m_StartTime = tmpEnemyGroupData.m_StartTime + 3f;
                }
                tmpEnemyGroupData.m_WasStarted = false;
                tmpEnemyGroupData.m_Count = 0;
                createdGroupData[i] = tmpEnemyGroupData;
            }
        }
        tmpData.m_EnemyGroups = createdGroupData;
        // One random palette supplies all three colors, and its index is stored in m_PaletteNo.
        int rndNo = UnityEngine.Random.Range(0, GameArchive.I.m_PaletteArray.Length);
        tmpData.m_GroundColor = GameArchive.I.m_PaletteArray[rndNo].m_GroundColor;
        tmpData.m_PlayerColor = GameArchive.I.m_PaletteArray[rndNo].m_PlayerColor;
        tmpData.m_EnemyColor = GameArchive.I.m_PaletteArray[rndNo].m_EnemyColor;
        tmpData.m_PaletteNo = rndNo;
        return tmpData;
    }

    //武器を削除する
    void DeleteWeapon()
    {
        //子要素を削除する
        foreach (Transform n in m_WeaponParent)
        {
            // Removes every child of m_WeaponParent, stage items included; Unity's Destroy takes
            // effect at the end of the frame.
            Destroy(n.gameObject);
        }
    }

    //ステージアイテムを出現させる
    void SpawnItem()
    {
        // In Voyage, once one item has been placed, later calls do nothing.
        if (m_VoyageStageItemIsEnable)
        {
            if (GameArchive.I.IsModeVoyage)
            {
                return;
            }
        }

        //航海であれば初回ステージアイテムを出現させるまでは確率になる
        float spawnStageItemRate = CommonDefine.RATE_APPEAR_STAGE_ITEM;
        // Rolls RATE_APPEAR_STAGE_ITEM percent, and succeeds regardless while the main tutorial is
        // unfinished.
        bool _canSpawn = UnityEngine.Random.Range(0.0f, 100.0f) < spawnStageItemRate;
        if (LocalDataMgr.I.m_TutorialData.m_TutoMain == false)
        {
            _canSpawn = true;
        }
        if (_canSpawn)
        {

            //プレイヤーへの距離が5以上の場所に生成する
            float tmpDist = 0;
            Vector2 spawnPos = Vector2.zero;
            // Keeps drawing random points within the stage bounds until one lies at least 5 units
            // from the player.
            while (tmpDist < 5)
            {
                spawnPos = new Vector2(UnityEngine.Random.Range(StageMinPos.x, StageMaxPos.x), UnityEngine.Random.Range(StageMinPos.y, StageMaxPos.y));
                tmpDist = Vector2.Distance(spawnPos, MainBinder.I.m_PlayerTransf.position);
            }

            GameObject tmpObj = Instantiate(m_StageItemPrefab, spawnPos, Quaternion.identity, m_WeaponParent);
            StageItem tmpStageItem = tmpObj.GetComponent<StageItem>();
            // Objects without a StageItem are destroyed again. The value given to SetItem is 10
            // plus 10 per equipped weapon in Voyage (3 weapons give 40), or 10 per stage index
            // elsewhere (index 0 gives 0, raised to 10), clamped to 10–250.
            if (tmpStageItem)
            {

                //アイテムのNoをステージから判定する
                int setNum = 10;
                //航海であれば入手武器数から判定する
                if (GameArchive.I.IsModeVoyage)
                {
                    //5回入手してない場合は高確率
                    setNum = Mathf.Clamp(10 + MainManager.I.EquipedWeaponNum * 10, 10, 250);
                }
                else
                {
                    //それ以外では 経過ステージ数による
                    setNum = Mathf.Clamp(MainManager.I.CurrentStageNo * 10, 10, 250);
                }
                tmpStageItem.SetItem(setNum);
                if (GameArchive.I.IsModeVoyage)
                {
                    m_VoyageStageItemIsEnable = true;
                }

            }
            else
            {
                Destroy(tmpObj);
            }
        }
    }

    //メインステージの武器生成
    void SpawnWeapon()
    {
        // Main-stage weapons: decide how many to place, split the player area into six blocks,
        // drop the player's block, then put each weapon at a wall-free point in a random remaining
        // block.
        int weaponSpawnNumMax = 0;

        //武器出現数
        int spawnUpgradeWeaponMaxNum = CommonDefine.STAGE_WEAPON_MAX;
        //武器所持次第出現数を減らしていく停 5種以降はもう引いてこない感じ
        if (MainManager.I.CurrentStageNo > 9)
        {
            // After index 9, rolls are added for having fewer weapons: (10 − equipped) / 2 clamped
            // to 0–5, so 4 equipped adds 3 rolls and 10 or more adds none.
            int tmpNum = MainManager.I.EquipedWeaponNum;
            int UpgradeWeaponMaxMinusNum = Mathf.Clamp((10 - tmpNum) / 2, 0, 5);
            spawnUpgradeWeaponMaxNum = spawnUpgradeWeaponMaxNum + UpgradeWeaponMaxMinusNum;
        }
        //武器入手率
        float rateFindWeapon = MainManager.I.RateFindWeapon + MainManager.I.m_AddRateFindWeapon;

        //武器出現数を決定する
        for (int i = 0; i < spawnUpgradeWeaponMaxNum; i++)
        {
            //0％～100％
            if (UnityEngine.Random.Range(0.0f, 100.0f) < rateFindWeapon)
            {
                // Each roll succeeds with rateFindWeapon percent, the base rate plus MainManager's
                // bonus rate.
                ++weaponSpawnNumMax;
            }
        }

        // An unfinished main tutorial forces 5 weapons, at least one is always placed, and the
        // debug flag multiplies the result by 5.
        if (LocalDataMgr.I.m_TutorialData.m_TutoMain == false)
        {
            weaponSpawnNumMax = 5;
        }

        //一つでも0の人がいたら最低一つだけ入手できる
        if (weaponSpawnNumMax <= 0)
        {
            weaponSpawnNumMax = 1;
        }

        if (MainManager.I.m_DebugManyWeapon)
        {
            weaponSpawnNumMax = weaponSpawnNumMax * 5;
        }
        //ステージ出現武器 旗艦外
        //武器出現場所リストを作る
        List<int> weaponSpawnList = new List<int>();
        // Blocks 0–2 are the bottom row from left to right and 3–5 the top row; the player area is
        // cut into 3 columns and 2 rows.
        for (int i = 0; i < 6; i++)
        {
            weaponSpawnList.Add(i);
        }

        //プレイヤーの位置を計測する この場所には置かない
        //プレイヤーのマップ上の位置を計測する
        float stageSizeX = PlayerMoveMaxPos.x - PlayerMoveMinPos.x;
        float stageSizeY = PlayerMoveMaxPos.y - PlayerMoveMinPos.y;

        float stageBlockSizeX = stageSizeX / 3;
        float stageBlockSizeY = stageSizeY / 2;

        Vector2 playerPos = (Vector2)PlayerControler.I.GetPlayerTransf.position;

        int playerPosBlockNo = 0;

        //上段
        if (playerPos.y > PlayerMoveMinPos.y + stageBlockSizeY)
        {
            // The top row starts at 3 and the column index is added, so a player in the
            // upper-right lands in 3 + 2 = 5, which is then removed from the candidates.
            playerPosBlockNo = 3;
        }

        //横方向の位置
        for (int i = 0; i < 4; i++)
        {
            if (playerPos.x < PlayerMoveMinPos.x + stageBlockSizeX * (i + 1))
            {
                playerPosBlockNo = playerPosBlockNo + i;
                break;
            }
        }
        //プレイヤー位置には武器を生成しない
        weaponSpawnList.Remove(playerPosBlockNo);


        //入手武器は6種類で被らない 旗艦は入っていない
        int numWeaponMax = System.Enum.GetValues(typeof(WEAPON_TYPE)).Length;
        // lastSpawnWeaponNo remembers the previous draw; with MainManager's m_FindSameWeapon set,
        // every weapon after the first copies it.
        int lastSpawnWeaponNo = 0;
        bool findSameWeapon = false;
        //武器出現数だけ回す
        for (int i = 0; i < weaponSpawnNumMax; i++)
        {
            int weaponNo = 1;

            float playerLottery = UnityEngine.Random.Range(0.0f, 100.0f);
            float tmpRate = 0;
            //同じ武器を引くバフがある場合は2個目以降は前回と同じ武器
            if (i > 0)
            {
                if (MainManager.I.m_FindSameWeapon)
                {
                    findSameWeapon = true;
                }
            }

            if (findSameWeapon)
            {
                weaponNo = lastSpawnWeaponNo;
            }
            else
            {
                // Cumulative lottery over weapon types from index 2: if types 2 and 3 had rates 20
                // and 30, a draw of 35 passes 20, stops at 50 and picks type 3; a draw above the
                // total keeps weaponNo at 1.
                for (int j = 2; j < numWeaponMax; j++)
                {
                    float tmpAppearanceRate = MainManager.I.GetAppearanceRate((WEAPON_TYPE)j);
                    tmpRate += tmpAppearanceRate;



                    if (playerLottery < tmpRate)
                    {
                        weaponNo = j;
                        lastSpawnWeaponNo = j;
                        break;
                    }

                }
            }

            bool canSpawn = false;
            //出現場所決定
            Vector3 spawnPos = Vector3.zero;
            Vector3 camOffset = new Vector3(0, 0, -1);
            // Only the StageWall layer is tested: a Physics2D raycast of length 10 starts from the
            // candidate point, and the point is accepted only when it hits nothing.
            int whoLayer = (1 << LayerMask.NameToLayer("StageWall"));
            while (!canSpawn)
            {
                // The loop ends only once a wall-free point is found, drawing random blocks from
                // the remaining candidates on each try.
                int blockNo = weaponSpawnList[UnityEngine.Random.Range(0, weaponSpawnList.Count)];

                int id_x = blockNo % 3;
                int id_y = 0;
                //上段であれば1
                if (blockNo > 2)
                {
                    id_y = 1;
                }
                //3なら1番目x　横 1番下y 0 
                spawnPos.x = UnityEngine.Random.Range(PlayerMoveMinPos.x + stageBlockSizeX * id_x, PlayerMoveMinPos.x + stageBlockSizeX * (id_x + 1));
                spawnPos.y = UnityEngine.Random.Range(PlayerMoveMinPos.y + stageBlockSizeY * id_y, PlayerMoveMinPos.y + stageBlockSizeY * (id_y + 1));
                spawnPos.z = 0;

                Ray ray = Camera.main.ScreenPointToRay(spawnPos);
                ray.origin = spawnPos + camOffset;
                float spawnRaycastRadius = 10f;
                var hit = Physics2D.Raycast(ray.origin, ray.direction, spawnRaycastRadius, whoLayer);
                //壁にぶつからなかったら生成地点として確定
                if (hit.collider == null)
                {
                    canSpawn = true;
                }
            }

            //出現方向
            float rndDirction = UnityEngine.Random.Range(0, 4) * 90;


            // Rotation is 0, 90, 180 or 270 degrees, and the parent is m_WeaponParent, so
            // DeleteWeapon clears the weapon at the next Main stage.
            Instantiate(m_WeaponPrefab[weaponNo], spawnPos, Quaternion.Euler(0, 0, rndDirction), m_WeaponParent);

        }
    }

    //航海/テラ出現武器
    public void SpawnWeaponVoyage()
    {
        // One roll at the base rate only, without the bonus rate; on success a weapon is placed
        // 40–80 units from the player.
        if (UnityEngine.Random.Range(0.0f, 100.0f) < MainManager.I.RateFindWeapon)
        {
            Vector2 spawnPos = RandomAroundPlayerPos(UnityEngine.Random.Range(40f, 80f));
            SpawnWeapon(spawnPos);
        }
    }
    //航海/テラ出現武器
    public void SpawnWeaponTerra()
    {
        // spawnNum is how many weapon spacing steps fit in the Terra distance; candidates sit at
        // fractions i / spawnNum for i from 1 to spawnNum − 1, so 5 steps give 0.2, 0.4, 0.6 and
        // 0.8 of the way, each jittered up to 2 units and kept with rateFindWeapon percent chance.
        int spawnNum = (int)(CommonDefine.GOAL_DISTANCE_TERRA / CommonDefine.SPAWN_WEAPON_DISTANCE_TERRA);

        //武器出現数を増やすバフ
        //武器入手率
        float rateFindWeapon = MainManager.I.RateFindWeapon + MainManager.I.m_AddRateFindWeapon;

        if (MainManager.I.m_DebugManyWeapon)
        {
            spawnNum = spawnNum * 5;
        }
        float tmpLot = 1f / spawnNum;

        //生成分配率を計算する周回方向も計算するためにプレイヤーからテラに向くベクトル
        Vector2 playerPos = (Vector2)MainBinder.I.m_PlayerTransf.position;
        Vector2 terraPos = (Vector2)MainBinder.I.m_TerraTranf.position;


        //入手武器は6種類で被らない 旗艦は入っていない
        int numWeaponMax = System.Enum.GetValues(typeof(WEAPON_TYPE)).Length;

        //武器出現数だけ回す
        for (int i = 1; i < spawnNum; i++)
        {
            //0％～100％
            if (UnityEngine.Random.Range(0.0f, 100.0f) <= rateFindWeapon)
            {
                //1を両端から距離を離した場所に配置
                Vector2 tmpSpawnPos = Vector2.Lerp(playerPos, terraPos, tmpLot * i);

                Vector2 tmpRndOffsetPos = new Vector2(UnityEngine.Random.Range(-2.0f, 2.0f), UnityEngine.Random.Range(-2.0f, 2.0f));
                tmpSpawnPos = tmpSpawnPos + tmpRndOffsetPos;

                //0,1はレーザーとブースターから
                //2～5までが武器 6の旗艦武器は除外
                int weaponNo = 1;

                float playerLottery = UnityEngine.Random.Range(0.0f, 100.0f);

                float tmpRate = 0;

                // Same cumulative lottery as in SpawnWeapon; without a match the prefab at index 1
                // is used.
                for (int j = 2; j < numWeaponMax; j++)
                {

                    float tmpAppearanceRate = MainManager.I.GetAppearanceRate((WEAPON_TYPE)j);
                    tmpRate += tmpAppearanceRate;

                    if (playerLottery < tmpRate)
                    {
                        weaponNo = j;
                        break;
                    }
                }

                //出現方向
                float rndDirction = UnityEngine.Random.Range(0, 4) * 90;

                Instantiate(m_WeaponPrefab[weaponNo], tmpSpawnPos, Quaternion.Euler(0, 0, rndDirction), m_WeaponParent);
            }
        }
    }

    //航海/テラ中に隕石を出現
    public void SpawnAsteroid()
    {
        //プールから出す 使用中なら次に進める
        if (m_AsteroidPool[m_CountUseAsteroid].activeSelf)
        {
            // The pool is used as a ring: if the current slot is still active, the index only
            // advances (wrapping to 0) and nothing spawns on this call. SetStage has to have built
            // the pool before any call.
            m_CountUseAsteroid++;
            if (m_CountUseAsteroid >= m_AsteroidPoolNum)
            {
                m_CountUseAsteroid = 0;
            }
            return;
        }
        Vector2 spawnPos = Vector2.zero;
        // Terra: 70 units toward Terra plus up to 5 units of jitter per axis. Main and Zone: 50
        // units from a point near the origin. Voyage: 50 units from the player. Any other mode
        // leaves the position at the origin.
        float rangeFromPlayer = 70f;
        if (GameArchive.I.IsModeTowardsTerra)
        {
            //テラの場合はプレイヤーからテラ方向の地点に配置
            Vector2 playerPos = (Vector2)MainBinder.I.m_PlayerTransf.position;
            Vector2 terraPos = (Vector2)MainBinder.I.m_TerraTranf.position;
            Vector2 dirction = terraPos - playerPos;
            dirction = dirction.normalized * rangeFromPlayer;
            Vector2 rndPos = new Vector2(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f));
            spawnPos = playerPos + dirction + rndPos;
        }
        else if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
        {
            spawnPos = RandomAroundPlayerPos(50, false, true);
        }
        else if(GameArchive.I.IsModeVoyage)
        {
            spawnPos = RandomAroundPlayerPos(50, false, false);
        }
        

        //現在のやつに発射する
        GameObject tmpObj = m_AsteroidPool[m_CountUseAsteroid];
        tmpObj.transform.position = spawnPos;
        //メインの場合は少し小さめに生成する
        float maxSize = 50;
        // The scale is a random float from 15 to 30 in Main and Zone and from 15 to 50 otherwise.
        if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
        {
            maxSize = 30;
        }
        float rndScale = UnityEngine.Random.Range(15, maxSize);
        tmpObj.transform.localScale = Vector3.one * rndScale;

        // The slot is activated after its new position and size are set; the index then moves on
        // so the next call looks at the following slot.
        tmpObj.SetActive(true);
        //プールから取ったら加算する
        m_CountUseAsteroid++;
        if (m_CountUseAsteroid >= m_AsteroidPoolNum)
        {
            m_CountUseAsteroid = 0;
        }
    }

    //航海救難信号
    public void SpawnRescuePod()
    {
        //プレイヤーから指定距離の地点に生成する
        Vector2 spawnPos = RandomAroundPlayerPos(100);
        Instantiate(m_RescuePosPrefab, spawnPos, Quaternion.identity);
        if (GameArchive.I.RegionIsJapan())
        {
            UiMainPlayerLog.I.SetLog("救難信号アリ", 3f);
        }
        else
        {
            UiMainPlayerLog.I.SetLog("Rescue Signal", 3f);
        }

        SoundMgr.I.PlaySe(SeType.AlarmSignal);
    }

    //航海トレジャー
    public void SpawnTreasure()
    {
        // Treasure lies 250–400 units away, much farther than the other voyage events.
        Vector2 spawnPos = RandomAroundPlayerPos(UnityEngine.Random.Range(250f, 400f));

        //新規ルート
        Instantiate(m_TreasurePrefab, spawnPos, Quaternion.identity);

        if (GameArchive.I.RegionIsJapan())
        {
            UiMainPlayerLog.I.SetLog("トレジャー探査機キドウ", 3f);
        }
        else
        {
            UiMainPlayerLog.I.SetLog("Activated Treasure Scaner", 3f);
        }

        SoundMgr.I.PlaySe(SeType.AlarmSignal);
    }

    //航海賞金首
    public void SpawnPirate()
    {
        // The pirate appears 30–50 units from the player with the plain alarm.
        Vector2 spawnPos = RandomAroundPlayerPos(UnityEngine.Random.Range(30f, 50f));
        Instantiate(m_PiratePrefab, spawnPos, Quaternion.identity);
        if (GameArchive.I.RegionIsJapan())
        {
            UiMainPlayerLog.I.SetLog("賞金首ガ逃走チュウ！\n処刑セヨ！", 3f);
        }
        else
        {
            UiMainPlayerLog.I.SetLog("Kill Pirate for Bounties!", 3f);
        }

        SoundMgr.I.PlaySe(SeType.Alarm);
    }

    //航海スーパーノヴァ
    public void SpawnNovaVoyage()
    {
        //プレイヤーに向かって接近 自爆機
        Vector2 spawnPos = RandomAroundPlayerPos(UnityEngine.Random.Range(40f, 60f));
        // MainManager.DoMinSound(10f) is called before the alarm and supernova sounds; the
        // supernova prefab then appears 40–60 units away.
        MainManager.I.DoMinSound(10f);
        SoundMgr.I.PlaySe(SeType.AlarmDanger);
        SoundMgr.I.PlaySe(SeType.Supernova);
        if (GameArchive.I.RegionIsJapan())
        { 
            UiMainPlayerLog.I.SetLog("スーパーノヴァ接近中！\n回避セヨ！", 3f);
        }
        else
        {
            UiMainPlayerLog.I.SetLog("ESCAPE!\nSupernova Comin'!", 3f);
        }
        Instantiate(m_SupernovaPrefab, spawnPos, Quaternion.identity);

    }

    //航海ボス
    public void SpawnBossVoyage()
    {
        // Same boss guard as VoyageEventCycle; the new boss is kept in m_BossObjCash, so later
        // HuntBoss events wait until it is inactive.
        bool _canBossSpawn = false;
        if (m_BossObjCash == null)
        {
            _canBossSpawn = true;
        }
        else
        {
            if (!m_BossObjCash.activeSelf)
            {
                _canBossSpawn = true;
            }
        }

        if (_canBossSpawn == false)
        {
            return;
        }
        SoundMgr.I.PlaySe(SeType.Alarm);
        if (GameArchive.I.RegionIsJapan())
        {
            UiMainPlayerLog.I.SetLog("大型船ノ信号アリ", 3f);
        }
        else
        {
            UiMainPlayerLog.I.SetLog("Big Battleship Signal", 3f);
        }
        
        Vector2 spawnPos = RandomAroundPlayerPos(UnityEngine.Random.Range(60f, 100f));
        EnemyNo tmpBossNo = CommonDefine.GetRandomBoss();

        m_BossObjCash = EnemyMgr.I.InstanceEnemy(tmpBossNo, spawnPos, false);

    }

    //航海メイン共通 プレイヤー周辺ランダムな座標を返す 
    //引数 プレイヤーからの距離
    //テラはプレイヤーとテラを軸にアステロイドを配置する _isTerraをtrue
    //メインゲームは原点を中心にランダム _isCenterをtrue  プレイヤーと重ならないようにする
    public Vector2 RandomAroundPlayerPos(float _radi, bool _isTerra = false, bool _isCenterAndOffset = false)
    {
        // Returns a point at distance _radi from a base point, in one of 20 fixed directions
        // chosen by index: Terra uses 6–7 or 16–17 (the int Range excludes its upper bound),
        // everything else 1–20.
        Vector2 _pos = Vector2.zero;
        int _maxDevide = 20;
        float radius = _radi;
        int tmpDevideId = 0;
        if (_isTerra)
        {
            //テラの場合は渦巻きの両サイド付近に配置する 大体半分より交差地点の近くに配置される
            if(UnityEngine.Random.Range(0,2) == 1)
            {
                tmpDevideId = UnityEngine.Random.Range(6, 8);
            }
            else
            {
                tmpDevideId = UnityEngine.Random.Range(16, 18);
            }
        }
        else
        {
            tmpDevideId = UnityEngine.Random.Range(1, _maxDevide + 1);
        }

        //プレイヤーの座標を基準にする
        _pos = (Vector2)PlayerControler.I.GetPlayerTransf.position;


        // With _isCenterAndOffset the base is the world origin jittered by up to 3 units per axis
        // instead of the player position.
        if (_isCenterAndOffset)
        {
            _pos = Vector2.zero + new Vector2(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-3f, 3f));
        }


        // _devideAngle is 18 for 20 divisions; whatever angle results, adding radius times its
        // cosine and sine keeps the point exactly radius from the base.
        float _devideAngle = 360f / _maxDevide;

        //角度をラジアンに変換する
        float _newAngle = 90 - _devideAngle * tmpDevideId * Mathf.Deg2Rad;

        //ベクトルの範囲設定
        _pos.x += radius * Mathf.Cos(_newAngle);
        _pos.y += radius * Mathf.Sin(_newAngle);

        return _pos;
    }

    //指定した座標に武器を生成する
    public void SpawnWeapon(Vector2 _pos)
    {
        // Same cumulative lottery as the Main-stage spawner, falling back to index 1; there is no
        // wall check or block logic, and the weapon goes exactly at _pos with a random right-angle
        // rotation.
        int weaponType = 1;
        float playerLottery = UnityEngine.Random.Range(0.0f, 100.0f);
        float tmpRate = 0;
        for (int j = 2; j < System.Enum.GetValues(typeof(WEAPON_TYPE)).Length; j++)
        {
            float tmpAppearanceRate = MainManager.I.GetAppearanceRate((WEAPON_TYPE)j);
            tmpRate += tmpAppearanceRate;

            if (playerLottery < tmpRate)
            {
                weaponType = j;
                break;
            }

        }

        Vector2 spawnPos = _pos;
        //出現方向
        float rndDirction = UnityEngine.Random.Range(0, 4) * 90;


        Instantiate(m_WeaponPrefab[weaponType], spawnPos, Quaternion.Euler(0, 0, rndDirction), m_WeaponParent);
    }

    //陣形用の武器出現
    public GameObject SpawnCoreWeapon(int _type)
    {
        // Placed at (9999, 9999), far from play, and returned for the caller to position; it is
        // still parented to m_WeaponParent, so DeleteWeapon destroys it at the next Main stage.
        GameObject tmpObj = Instantiate(m_WeaponPrefab[_type], new Vector2(9999,9999), Quaternion.identity, m_WeaponParent);
        return tmpObj;
    }

    //次のステージに持ち越し武器を生成する
    public void DeliveryWeapon()
    {
        //武器を等分にして配置する

        List<int> spawnWeaponList = LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList;
        // Each carried-over weapon index from the saved delivery list is placed on a circle of
        // radius 10 around the origin, starting from a random angle offset; an empty list spawns
        // nothing.
        int numWeaponMax = spawnWeaponList.Count;
        //スタート回転角をランダムにする
        float rndAngle = UnityEngine.Random.Range(0f, 90f);
        for (int i = 0; i < spawnWeaponList.Count; i++)
        {
            Vector2 spawnPos = Vector2.zero;
            float radius = 10;
            spawnPos = Vector2.zero;


            float _devideAngle = 360f / numWeaponMax;

            //角度をラジアンに変換する
            float _newAngle = rndAngle + (90 - _devideAngle * i * Mathf.Deg2Rad);

            //ベクトルの範囲設定
            spawnPos.x += radius * Mathf.Cos(_newAngle);
            spawnPos.y += radius * Mathf.Sin(_newAngle);
            //出現方向
            float rndDirction = UnityEngine.Random.Range(0, 4) * 90;
            Instantiate(m_WeaponPrefab[spawnWeaponList[i]], spawnPos, Quaternion.Euler(0, 0, rndDirction), m_WeaponParent);

        }

        // The reset runs only after every weapon has been instantiated, so the whole list is read
        // first.
        GameArchive.I.ResetDeliveryWeapon();
    }

    public void CheckSpawnEnemy()
    {
        // Boss stages (host only in co-op): the timer grows by world speed per call, and past the
        // interval a random endless group from index 1 upward starts while the interval shrinks by
        // 4%, or 2.5% with more than one boss parameter tracked, within 1–10. From 7 it goes 6.72,
        // 6.45 and on.
        if (m_CurrentStageData.IsBossStage)
        {
            if (GameArchive.I.IsCoop)
            {
                if (!MultiCoopMgr.I.IsHost)
                {
                    return;
                }
            }
            //ボスステージであれば一定間隔でボスステージの配置をコルーチンで生成する
            m_BossStageTimer += SelnobexTime.GetWorldSpeed();
            if (m_BossStageTimer > m_BossStageSpawnEnemyInterval)
            {
                float divideRate = 0.96f;

                if (MainManager.I.m_BossParams.Count > 1)
                {
                    divideRate = 0.975f;
                }

                m_BossStageSpawnEnemyInterval = m_BossStageSpawnEnemyInterval * divideRate;
                //ひとまず下限1を置いているが状況に応じて使う
                m_BossStageSpawnEnemyInterval = Mathf.Clamp(m_BossStageSpawnEnemyInterval, 1f, 10f);
                m_BossStageTimer = 0;
                //ランダムで選択する
                //ランダムな敵オブジェクトグループを作成する

                int rndNo = UnityEngine.Random.Range(1, m_EndlessEnemyGroupArray.Length);
                // In co-op the host sends the chosen index and the enemy's next index so guests
                // replay the same group.
                if (GameArchive.I.IsCoop)
                {
                    if (MultiCoopMgr.I.IsHost)
                    {
                        //配列No .最後に生成した敵のNoを送る
                        int _nextIndex = EnemyMgr.I.GetNextIndex(m_EndlessEnemyGroupArray[rndNo].m_EnemyNo);

                        MultiCoopMgr.I.SendStageEnmeyGroupNo(rndNo, _nextIndex);
                    }
                }

                EnemyGroupData tmpData = m_EndlessEnemyGroupArray[rndNo];
                m_SpawningCorutine.Add(StartCoroutine(EnemyMgr.I.SpawnCycle(tmpData, false)));
            }
        }
        else
        {
            // Non-boss stages: guests in an endless co-op stage spawn nothing themselves and rely
            // on the host's messages.
            if (GameArchive.I.IsCoop)
            {
                //エンドレスステージの時はホスト以外は敵の生成をしない
                if (m_IsEndless == true)
                {
                    if (!MultiCoopMgr.I.IsHost)
                    {
                        return;
                    }
                }
            }

            //メインステージの場合
            float remainTimer = GetCurrentStageData.Timer - MainManager.I.StageTimer;
            // Each group starts once Timer minus MainManager.StageTimer exceeds its m_StartTime;
            // m_WasStarted makes every group start at most once per stage data.
            for (int i = 0; i < GetCurrentStageData.m_EnemyGroups.Length; i++)
            {
                //そのステージの敵配置をオンにしたか
                if (GetCurrentStageData.m_EnemyGroups[i].m_WasStarted == false)
                {
                    //残りタイマーとオブジェクトグループアレイの配置座標を比較
                    if (remainTimer > GetCurrentStageData.m_EnemyGroups[i].m_StartTime)
                    {
                        m_SpawningCorutine.Add(StartCoroutine(EnemyMgr.I.SpawnCycle(GetCurrentStageData.m_EnemyGroups[i], false)));
                        GetCurrentStageData.m_EnemyGroups[i].m_WasStarted = true;

                        if (m_IsEndless)
                        {
                            if (GameArchive.I.IsCoop)
                            {
                                if (MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi)
                                {
                                    if (MultiCoopMgr.I.IsHost)
                                    {
                                        // The host finds the first endless-table entry with the
                                        // same enemy and spawn area and sends its index, because
                                        // guests rebuild the group from m_EndlessEnemyGroupArray
                                        // by that index.
                                        EnemyNo tmpEnemyNo = GetCurrentStageData.m_EnemyGroups[i].m_EnemyNo;
                                        ENEMY_SPAWN_AREA tmpSpawnArea = GetCurrentStageData.m_EnemyGroups[i].m_SpawnArea;

                                        //リクエストが来るEnemygroupNoを特定する
                                        for (int j = 0; j < m_EndlessEnemyGroupArray.Length; j++)
                                        {
                                            if (m_EndlessEnemyGroupArray[j].m_EnemyNo != tmpEnemyNo)
                                            {
                                                continue;
                                            }

                                            if (m_EndlessEnemyGroupArray[j].m_SpawnArea != tmpSpawnArea)
                                            {
                                                continue;
                                            }
                                            int _nextIndex = EnemyMgr.I.GetNextIndex(m_EndlessEnemyGroupArray[j].m_EnemyNo);

                                            MultiCoopMgr.I.SendStageEnmeyGroupNo(j, _nextIndex);

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //ホストから受け取った敵グループ番号を受け取り生成する
    public void RcvSpawnEnemyGroupFromCoopHost(int _no, int _count)
    {
        // Indices at or beyond the table length are ignored; otherwise the enemy's next index is
        // set to the host's value before the group's spawn cycle starts.
        if (_no >= m_EndlessEnemyGroupArray.Length)
        {
            return;
        }
        EnemyGroupData tmpData = m_EndlessEnemyGroupArray[_no];

        EnemyMgr.I.SetNextIndex(m_EndlessEnemyGroupArray[_no].m_EnemyNo, _count);
        m_SpawningCorutine.Add(StartCoroutine(EnemyMgr.I.SpawnCycle(tmpData, false)));
    }

    //航海/テラにSP敵を出す
    public void SpawnVoyageEnemyGroup()
    {
        // Picks uniformly from m_VoyageSpGroupArray; the coroutine is not added to
        // m_SpawningCorutine, so the Main-stage cleanup does not stop it.
        int rndNo = UnityEngine.Random.Range(0, m_VoyageSpGroupArray.Length);
        StartCoroutine(EnemyMgr.I.SpawnCycle(m_VoyageSpGroupArray[rndNo], false));
    }

    public void SetStageBomb()
    {
        // The bomb is hidden, moved to a random point in the stage bounds at least 5 units from
        // the player, scaled between 5 and STAGE_BOMB_MAX_RANGE, then shown and armed with
        // SetBomb.
        m_StageBomb.gameObject.SetActive(false);
        float tmpDist = 0;
        Vector2 bombPos = Vector2.zero;
        while (tmpDist < 5)
        {
            bombPos = new Vector2(UnityEngine.Random.Range(StageMinPos.x, StageMaxPos.x), UnityEngine.Random.Range(StageMinPos.y, StageMaxPos.y));
            tmpDist = Vector2.Distance(bombPos, MainBinder.I.m_PlayerTransf.position);
        }
        m_StageBomb.transform.position = bombPos;
        m_StageBomb.transform.localScale = Vector3.one * UnityEngine.Random.Range(5f, CommonDefine.STAGE_BOMB_MAX_RANGE);
        m_StageBomb.gameObject.SetActive(true);
        m_StageBomb.SetBomb();
    }

    public void DisableStageBomb()
    {
        m_StageBomb.gameObject.SetActive(false);
    }

    //対戦の敵ボタンのスポーン
    public void SpawnEnemyButtonEnemy(int _enemyNo, int _num)
    {
        // Enemy numbers beyond the table fall back to entry 1; the requested count is written into
        // the group data before its spawn cycle starts with the flag set to true.
        if (_enemyNo >= m_BattleEnemyButtonGroupDataArray.Length)
        {
            _enemyNo = 1;
        }
        EnemyGroupData tmpData = m_BattleEnemyButtonGroupDataArray[_enemyNo];
        tmpData.m_EnemyNum = _num;
        StartCoroutine(EnemyMgr.I.SpawnCycle(tmpData, true));
    }

    //以下 取得用のゲッター
    public Vector2 StageMinPos
    {
        // Bounds are read from the marker transforms on every access, so moving a marker moves the
        // bounds.
        get { return (Vector2)m_MinPos.position; }
    }

    public Vector2 StageMaxPos
    {
        get { return (Vector2)m_MaxPos.position; }
    }
    public Vector2 PlayerMoveMinPos
    {
        get { return (Vector2)m_PlayerMinPos.position; }
    }

    public Vector2 PlayerMoveMaxPos
    {
        get { return (Vector2)m_PlayerMaxPos.position; }
    }

    public StageData GetCurrentStageData
    {
        get { return m_CurrentStageData; }
    }

    /// <summary>
    /// Current enemy HP multiplier, as last set by SetStage or CountUpVoyageEnemy.
    /// </summary>
    public float EnemyHpRate
    {
        get { return m_EnemyHpRate; }
    }


    /// <summary>
    /// The WEAPON_TYPE value is used directly as the index into m_WeaponPrefab.
    /// </summary>
    public GameObject GetWeaponPrefab(WEAPON_TYPE _type)
    {
        GameObject tmpObj = m_WeaponPrefab[(int)_type];
        return tmpObj;
    }
    public Color EnemyColor
    {
        get { return m_EnemyColor; }
    }

    public Color GroundColor
    {
        get { return m_GroundColor; }
    }

    public Color PlayerColor
    {
        get { return m_PlayerColor; }
    }

    /// <summary>
    /// True only when some group is a plain Rotater; MiniRotater groups do not count.
    /// </summary>
    public bool IsRotaterStage
    {
        get
        {
            bool tmpIsRotater = false;
            for (int i = 0; i < m_CurrentStageData.m_EnemyGroups.Length; i++)
            {
                if (m_CurrentStageData.m_EnemyGroups[i].m_EnemyNo == EnemyNo.Rotater)
                {
                    tmpIsRotater = true;
                    break;
                }
            }
            return tmpIsRotater;
        }

    }

    public Vector2 GetRandomStagePos
    {
        get
        {
            // A uniform point inside the stage bounds, the same sampling SetStageBomb and
            // SpawnItem use before their distance checks.
            Vector2 tmpPos = new Vector2(UnityEngine.Random.Range(StageMinPos.x,StageMaxPos.x), UnityEngine.Random.Range(StageMinPos.y, StageMaxPos.y));
            return tmpPos;
        }
    }
}
