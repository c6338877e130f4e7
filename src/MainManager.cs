/*
 * Runs one play session of a shooter as a scene singleton. InitMain turns saved upgrade levels,
 * the run's support bonus and passive module cards into per-run rates: weapon damage, appearance
 * rates, bombs, lives and drones. It also builds the bullet and money pools and the weapon grid.
 * UpdateTimer advances the stage or Terra timers and hands stage changes and results to MainFlow.
 * Kills go through RcvKillEnemy into score, cash drops and card rolls. Hits go through
 * CheckTriggerEnter and RcvPlayerMiss. In battle and coop, most state changes are mirrored to the
 * other player through MultiBattleMgr or MultiCoopMgr.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;
using DG.Tweening;

public class MainManager : MonoBehaviour
{
	public static MainManager I { get; private set; }
	private void Awake()
	{
		if(I != null)
		{
			Destroy(this.gameObject);
			return;
		}

		I = this;
	}

	/// <summary>
	/// Indexed by (int)PLAYER_BULLET. InitMain builds pools only from index 1 up, so entry 0 never
	/// gets pool arrays.
	/// </summary>
	[SerializeField] private BulletData[] m_BulletDataArray = null;
	private BulletData[] m_OtherBulletDataArray;
	[SerializeField] private Transform m_BulletParent = null;

	/// <summary>
	/// bomb
	/// </summary>
	[SerializeField] Transform m_BombTransf = null;
	/// <summary>
	/// Cached in Start from m_BombTransf; RcvUseBomb activates it at the player's position.
	/// </summary>
	private StageBomb m_PlayerBomb;
	private bool m_IsUsingBomb;

	/// <summary>
	/// 武器データ
	/// </summary>
	[SerializeField] private DronePrefabData[] m_DroneDataArray = null;

	[SerializeField] private Transform m_WeaponParent = null;
	/// <summary>
	/// Weapon grid of m_MaxSlot by m_MaxSlot, indexed [row/Y, column/X]. Each cell holds the
	/// (int)WEAPON_TYPE placed there, or 0 when empty. InitMain puts 1 in the centre cell as the
	/// core, which gives SetWeaponSetter its first neighbour and is why SetWeaponNum subtracts one.
	/// </summary>
	private int[,] m_HaveWeapon;
	/// <summary>
	/// Same indexing as m_HaveWeapon; entries are created lazily by SetSetterCollider and never
	/// destroyed, only toggled.
	/// </summary>
	private WeaponSetter[,] m_WeaponSetterArray;
	[SerializeField] private GameObject m_WeaponSetterPrefab = null;
	[SerializeField] private Transform m_WeaponSetterParent = null;
	/// <summary>
	/// Weapons currently attached. RcvSetWeapon adds to it and FuncBreakWeapon removes from it; hit
	/// checks, repairs, drops and the coop sync all read it.
	/// </summary>
	private List<WeaponData> m_EquipedWeaponDataList = new List<WeaponData>();
	/// <summary>
	/// In CheckTriggerEnter, an enemy whose edge is farther than this from the player's centre
	/// skips all per-weapon hit checks.
	/// </summary>
	[SerializeField] private float m_DistanceMaxEnemyAndWeapon = 10;
	[SerializeField] public Transform m_SieldTranf;
	/// <summary>
	/// Money pickups come from a fixed ring of 150 objects. Once more than 150 are needed,
	/// SpawnMoney reuses the oldest slots and moves them away.
	/// </summary>
	const int MAX_POOL_MONEY = 150;
	private Transform[] m_MoneyPoolTransf = new Transform[MAX_POOL_MONEY];
	private SpriteRenderer[] m_MoneyPoolSpriteR = new SpriteRenderer[MAX_POOL_MONEY];


	/// <summary>
	/// Spare lives; a value below zero means game over (see IsPlayerDeath). InitMain overwrites
	/// this initial value from the ship upgrade.
	/// </summary>
	private int m_PlayerRemain = 2;
	/// <summary>
	/// Cleared the first time a resurrection is offered, so RcvPlayerMiss offers at most one per
	/// manager instance.
	/// </summary>
	private bool m_CanResurrection = true;

	private float m_BombRange = 10;
	private float m_BombTime = 1f;

	/// <summary>
	/// Counts down in the timed modes; reaching zero advances the stage in UpdateTimer.
	/// </summary>
	private float m_StageTimer;

	/// <summary>
	/// Counts up in TowardsTerra mode; the copy below is the same value floored to two decimals for
	/// display and the time-up check.
	/// </summary>
	private float m_TowardsTimer;
	private float m_TempTowardsTimer;
	/// <summary>
	/// Last whole second of m_StageTimer at which StageMgr.CheckSpawnEnemy ran, so spawn checks
	/// happen once per second rather than on every call.
	/// </summary>
	private int PreTime;

	[SerializeField] private Text m_StageTimerText;

	[SerializeField] private int m_CurrentStageNo;
	/// <summary>
	/// Multiplier applied to the stage score when StartUpdateScore banks it; recomputed by
	/// UpdateStageRate.
	/// </summary>
	private float m_StageRate = 1;

	[SerializeField] private GameObject m_MoneyPrefab = null;
	[SerializeField] private Transform m_MoneyParent = null;
	/// <summary>
	/// The player's transform, or the active decoy drone's transform while FuncDrone has set one.
	/// </summary>
	private Transform m_EnemyTargetTransf;
	private DroneData m_CurrentCashDrone;
	private DroneData m_CurrentDecoyDrone;
	private int m_MoneyCount;
	private int m_CurrentMusicNo;

	/// <summary>
	/// boss
	/// </summary>
	public List<EnemyCommonParam> m_BossParams = new List<EnemyCommonParam>();
	/// <summary>
	/// While true outside battle, UpdateTimer freezes the stage timer and only runs spawn checks.
	/// In Terra it also blocks the win condition.
	/// </summary>
	private bool m_BossIsAllive;
	private int m_MaxSlot;

	/// <summary>
	/// Shuffled active card ids; m_CountDrawCard is the index of the next one to deal.
	/// </summary>
	private List<int> m_ActiveCardList = new List<int>();
	/// <summary>
	/// Draw pool for GenerateUpgradeModule. Duplicate entries raise a card's odds, and
	/// SelectedUpgradeModule removes entries for one-time cards.
	/// </summary>
	private List<ModuleCard> m_SelectableUpgradeModuleList = new List<ModuleCard>();

	private float m_AddExpRate = 1;
	private float m_AddScoreRate = 1;
	private float m_SpawnEnmeyRateCardModule = 1;

	/// <summary>
	/// Percent chance, compared with Random.Range(0f, 100f), that breaking a weapon on a boss stage
	/// spawns a new one.
	/// </summary>
	private int m_RateFindWeapon;
	private float m_AttackDamageRate = 1;
	public float m_MoveSpeedRate = 1;
	/// <summary>
	/// Support multiplier on cash drops; 1.5 with the AddRateCash support.
	/// </summary>
	private float m_AddRateDropCash = 1;
	/// <summary>
	/// 1.5 while a cash drone is active (FuncDrone), back to 1 when that drone ends.
	/// </summary>
	private float m_CashDroneRate = 1;
	public float m_SpawnEnemyDirectTime = 1;

	private int m_MaxEquipWeapon;
	private int m_EquipedWeaponNum;
	private int m_BombNum;

	private int m_DroneTypeNo;
	private float m_DroneEffect;
	private int m_DroneNum;

	/// <summary>
	/// Percent chance that an ordinary kill drops cash, before the support and cash-drone
	/// multipliers; ChangeDropCashRate decays it each stage.
	/// </summary>
	private float m_RateDropCash;

	/// <summary>
	/// Set while the player is respawning or a bomb is active; it blocks both RcvPlayerMiss and
	/// weapon damage in CheckTriggerEnter.
	/// </summary>
	private bool m_IsNoDamage;

	// score
	private int m_Score;
	/// <summary>
	/// Points earned during the current stage; StartUpdateScore multiplies them into m_Score and
	/// resets this to zero.
	/// </summary>
	private int m_StageScore;

	// cash
	private int m_Cash;

	// score ranking
	private int m_CurrentModeHighscore;
	/// <summary>
	/// Number of elite kills in Zone mode, used to space out upgrade offers and shown in the score
	/// popup.
	/// </summary>
	private int m_ZoneScore;

	/// <summary>
	/// Display copies tweened toward m_Score and m_StageScore; their property setters write the UI
	/// text.
	/// </summary>
	private int m_TempScore;
	private int m_TempStageScore;

	// RateData
	float[] m_AllWeaponValue01;
	float[] m_AllWeaponValue02;

	float[] m_AllWeaponArrearanceRate;
	/// <summary>
	/// Base damage per weapon type, baseDamage times Value01 truncated; GetWeaponsDamage applies
	/// the rate arrays on top.
	/// </summary>
	int[] m_AllWeaponDamages;
	float[] m_AllWeaponDamagesRate;

	/// <summary>
	/// Number of active cards already dealt from m_ActiveCardList; it only grows, so the deck is
	/// dealt once.
	/// </summary>
	private int m_CountDrawCard;

	// card module
	private int m_AddWeaponHp;
	/// <summary>
	/// Percent chance that a battle kill adds two to the enemy button instead of one.
	/// </summary>
	private int m_DoubleStockRate;
	private float m_CounterEnemyRate;
	private bool m_NoBlind;
	private bool m_AutoBomb;

	public bool m_IronWalls;
	public float m_AddRateFindWeapon;
	private float m_AddTimetoShield;
	public bool m_SinglePenetrate;
	public bool m_FindSameWeapon;

	/// <summary>
	/// True while DoMinSound has ducked the music; sound effects then play at 0.2 volume.
	/// </summary>
	private bool m_IsMinSound;

	// debug
	public bool m_DebugManyWeapon;
	public bool m_DebugScorex100;
	public bool m_DebugMoneyx100;
	public bool m_NoWeaponDamage;
	public bool m_NoDeathEnemy;
	public bool m_PlayerMuteki;

	public bool m_ShowRewardAd;

	public int m_AllEnemyNum;

	/// <summary>
	/// One flag and one distance threshold per Terra bonus checkpoint; a flag turns true once the
	/// player comes within its distance of Terra.
	/// </summary>
	bool[] m_SpawnTerraCash;
	float[] m_SpawnTerraCashDistance;

	public EnemySpriteData[] m_EnemySpriteData;

	// enemy button
	[SerializeField] GameObject m_EnemyButtonObj = null;
	[SerializeField] Transform m_EnemyButtonParent = null;
	/// <summary>
	/// Indexed by (int)EnemyNo; entry 0 is the scene object that the others are cloned from.
	/// </summary>
	EnemyButton[] m_EnemyButtonArray;

	public BATTLE_RESULT m_BattleResult;

	int m_CashShipTypeNo;

	[SerializeField] public Transform m_OtherBombTransf = null;

	[SerializeField] GameObject m_EnemyItemObj = null;
	/// <summary>
	/// Seconds between enemy item spawns in battle, redrawn as the base interval plus or minus 3
	/// after each spawn.
	/// </summary>
	float m_TimeSpawnEnemyItem;

	public int m_EnemyButtonLastIndex;

	public bool m_CanUseEnemyButton = true;
	/// <summary>
	/// 2.8 once a coop partner has joined (SetHpRateForCoop(true)), otherwise 1; exposed as
	/// EnemyHpRateForTagTeam.
	/// </summary>
	float m_EnemyHpRateForTagTeam = 1;

	[SerializeField] Transform m_WingmansBombTransf = null;
	[SerializeField] StageBomb m_WingmansBomb = null;

	[SerializeField] RectTransform m_LeftFixityBasPosRect = null;
	[SerializeField] RectTransform m_RightFixityBasPosRect = null;

	[SerializeField] ActiveCardButton[] m_ActiveCardButtonArray = null;

	[SerializeField] Text m_ScoreText = null;
	[SerializeField] Text m_DirectScoreText = null;
	[SerializeField] Transform m_DirectScoreTransf = null;
	[SerializeField] RainbowText m_DirectScoreRainbow = null;
	[SerializeField] CanvasGroup m_DirectScoreCanvasG = null;

	[SerializeField] Text m_StageScoreText = null;
	[SerializeField] Text m_StageRateText = null;

	[SerializeField] Text m_CashText = null;
	[SerializeField] Text m_BombNumText = null;
	[SerializeField] Image m_TimerBarImage = null;

	[SerializeField] Text m_SupportText = null;

	[SerializeField] GameObject m_DroneButtonPrefab = null;
	[SerializeField] Transform m_DroneButtonParent = null;

	[SerializeField] GameObject m_PlayerWeak = null;

	/// <summary>
	/// Number of upcoming PlayRandomMusic calls that keep the current track instead of picking a
	/// new one.
	/// </summary>
	int m_BgmChangeSkipCount;

	/// <summary>
	/// Backing value for NegativeProp; always set it through the property so the material stays in
	/// step.
	/// </summary>
	public float m_NegativeFilterProp;
	public Material m_NegativeMaterial;

	/// <summary>
	/// Scales the bomb to zero so it stays invisible until RcvUseBomb sizes it, and caches its
	/// StageBomb.
	/// </summary>
	private void Start()
	{
		m_BombTransf.localScale = Vector3.zero;

		m_PlayerBomb = m_BombTransf.GetComponent<StageBomb>();
	}

	/// <summary>
	/// Session setup. It must run before the stage starts, because it allocates the grids, pools
	/// and rate arrays that almost every other method indexes.
	/// </summary>
	public void InitMain()
	{
		m_LeftFixityBasPosRect.anchoredPosition = GameArchive.I.m_LeftStickAnchor;
		m_RightFixityBasPosRect.anchoredPosition = GameArchive.I.m_RigntStickAnchor;

		if(GameArchive.I.IsCockpit)
		{
			MainBinder.I.m_BackGroundEffectFollow.enabled = false;
			MainBinder.I.m_TimeBarCanvasG.alpha = 0.5f;
		}
		else
		{
			MainBinder.I.m_BackGroundEffectFollow.enabled = true;
			MainBinder.I.m_TimeBarCanvasG.alpha = 1f;
		}

		// モジュールカード抽選用のカードをセット
		m_SelectableUpgradeModuleList = new List<ModuleCard>();
		// Value 0 of each enum is skipped by the loops, so only real card effects and weapon types
		// are considered.
		int max1 = System.Enum.GetValues(typeof(MODULE_CARD_EFFECT)).Length;
		int max2 = System.Enum.GetValues(typeof(WEAPON_TYPE)).Length;
		for (int i = 1; i < max1; i++)
		{
			ModuleParam param = ModuleCardMaster.I.GetModuleParam(i);
			if (param.m_CanUpgradeModule)
			{
				ModuleCard element = new ModuleCard();
				element.ModuleCardTypeNo = i;
				element.ModuleCardEffectValue = param.ValueForUpGrade;

				m_SelectableUpgradeModuleList.Add(element);
				// The same ModuleCard object is added three times to triple its draw weight.
				// Sharing the reference does no harm, because GenerateUpgradeModule copies fields
				// into new cards.
				if (param.Type == MODULE_CARD_EFFECT.OneWeaponDamageRate)
				{
					m_SelectableUpgradeModuleList.Add(element);
					m_SelectableUpgradeModuleList.Add(element);
				}
			}
		}

		// Used as the exclusive upper bound when SpawnEnemyItemCycle picks a random enemy number.
		m_AllEnemyNum = System.Enum.GetValues(typeof(EnemyNo)).Length;

		m_CurrentStageNo = 1;
		m_CurrentMusicNo = 0;

		m_MoneyCount = 0;

		m_Score = 0;
		m_StageScore = 0;
		m_StageRate = 1;

		m_ZoneScore = 0;

		m_Cash = 0;

		m_TempScore = 0;
		m_TempStageScore = 0;

		if(GameArchive.I.IsBattle)
		{
			m_RateDropCash = CommonDefine.RATE_DROP_MONEY_BATTLE;
		}
		else
		{
			m_RateDropCash = CommonDefine.RATE_DROP_MONEY;
		}

		m_AttackDamageRate = 1f;
		m_AddRateFindWeapon = 0f;
		m_BombNum = 0;
		// Temporary reset; the ship Remain upgrade below sets the real starting count.
		m_PlayerRemain = 0;
		m_AddTimetoShield = 0;
		m_SinglePenetrate = false;
		m_FindSameWeapon = false;
		m_MoveSpeedRate = 1f;
		// An 11 by 11 grid, so the core and grid centre sit at index 5.
		m_MaxSlot = 11;
		m_CashDroneRate = 1f;
		m_AddWeaponHp = 0;
		m_AddExpRate = 1;
		// select card
		m_CountDrawCard = 0;
		m_AddScoreRate = 1;
		m_AutoBomb = false;
		m_SpawnEnemyDirectTime = CommonDefine.ENEMY_SPAWN_FADE_TIME;

		m_BossParams = new List<EnemyCommonParam>();
		m_CurrentModeHighscore = 0;
		// Modes not listed keep a high score of 0, so any positive score beats it in the popup
		// comparisons.
		switch(GameArchive.I.CurrentMode)
		{
			case MODE.Main:
				if(GameArchive.I.IsCoop)
				{
					m_CurrentModeHighscore = LocalDataMgr.I.m_RankingData.m_WingmansScore;
				}
				else
				{
					m_CurrentModeHighscore = LocalDataMgr.I.m_RankingData.NewHighscore;
				}
				break;
			case MODE.Voyage:
				m_CurrentModeHighscore = LocalDataMgr.I.m_RankingData.NewHighYoyageScore;
				break;
			case MODE.Zone:
				m_CurrentModeHighscore = LocalDataMgr.I.m_RankingData.m_ZoneHighScore;
				break;
		}

		m_EquipedWeaponDataList.Clear();

		// Counted once per run started.
		GameArchive.I.m_InterAdCount++;

		m_EnemyTargetTransf = PlayerControler.I.GetPlayerTransf;

		UpdateStageScore();
		UpdateStageRate();

		UpdateMoney();

		// レアリティRateを更新
		int numUpgradedWeapon = 0;
		float AlltotalRate = 0;
		m_AllWeaponArrearanceRate = new float[System.Enum.GetValues(typeof(WEAPON_TYPE)).Length];
		// Only weapon types with an AppearanceRate upgrade level above 0 get a rate. The rest stay
		// at 0, and their count and sum drive the redistribution further down.
		for (int i = 1; i < m_AllWeaponArrearanceRate.Length; i++)
		{
			// Appearance Rateをアップグレード情報から設定
			int currentLv = GameArchive.I.GetUpgradeLv(UPGRADE.Weapon, (WEAPON_TYPE)i, (int)UpgradeParamType.AppearanceRate, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
			float currentRate = 0;
			if (currentLv > 0)
			{
				currentRate = UpgradeMaster.I.GetValue(currentLv, UPGRADE.Weapon, (WEAPON_TYPE)i, (int)UpgradeParamType.AppearanceRate, UPGRADE_SHIP.None, UPGRADE_BOMB.None);

				numUpgradedWeapon++;
				AlltotalRate += currentRate;
			}
			m_AllWeaponArrearanceRate[i] = currentRate;
		}

		// 武器のValue1を更新
		int maxWeaponArrayNum = System.Enum.GetValues(typeof(WEAPON_TYPE)).Length;
		m_AllWeaponValue01 = new float[maxWeaponArrayNum];
		m_AllWeaponDamages = new int[maxWeaponArrayNum];
		m_AllWeaponDamagesRate = new float[maxWeaponArrayNum];
		// Starts every multiplier at 1 so that card bonuses add on top, for example 1 + 0.25.
		for (int i = 0; i < m_AllWeaponDamagesRate.Length; i++)
		{
			// 初期化
			m_AllWeaponDamagesRate[i] = 1;
		}

		for (int i = 1; i < m_AllWeaponValue01.Length; i++)
		{
			// Value01をアップグレード情報から設定
			int currentLv = GameArchive.I.GetUpgradeLv(UPGRADE.Weapon, (WEAPON_TYPE)i, (int)UpgradeParamType.Value01, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
			float currentRate = UpgradeMaster.I.GetValue(currentLv, UPGRADE.Weapon, (WEAPON_TYPE)i, (int)UpgradeParamType.Value01, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
			m_AllWeaponValue01[i] = currentRate;

			// 威力をキャッシュ
			int baseDamage = 10;
			WeaponParam param = MasterData.I.GetWeaponParam((WEAPON_TYPE)i);
			if (param != null)
			{
				baseDamage = MasterData.I.GetWeaponParam((WEAPON_TYPE)i).Damage;
			}

			int realDamage = (int)(baseDamage * currentRate);
			m_AllWeaponDamages[i] = realDamage;
		}

		m_AllWeaponValue02 = new float[System.Enum.GetValues(typeof(WEAPON_TYPE)).Length];
		for (int i = 1; i < m_AllWeaponValue02.Length; i++)
		{
			// Value02をアップグレード情報から設定
			int currentLv = GameArchive.I.GetUpgradeLv(UPGRADE.Weapon, (WEAPON_TYPE)i, (int)UpgradeParamType.Value02, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
			float currentRate = UpgradeMaster.I.GetValue(currentLv, UPGRADE.Weapon, (WEAPON_TYPE)i, (int)UpgradeParamType.Value02, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
			m_AllWeaponValue02[i] = currentRate;
		}

		// 武器出現率を余りなく100%にするように処理
		if (numUpgradedWeapon > 0)
		{
			// デフォルトで設定されている余りを余っている兵器に均等に配分
			float divRate = (100 - AlltotalRate) / numUpgradedWeapon / 3;

			// １以上余りが出た場合は余剰を均等に分配する
			if (divRate > 1)
			{
				for (int i = 1; i < m_AllWeaponArrearanceRate.Length; i++)
				{
					if (m_AllWeaponArrearanceRate[i] > 0)
					{
						m_AllWeaponArrearanceRate[i] += divRate;
					}
				}
			}
		}

		// 船のアップグレード情報を取得
		int tempUpgradeShipRemainNum = GameArchive.I.GetUpgradeLv(UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.Remain, UPGRADE_BOMB.None);
		m_PlayerRemain = (int)UpgradeMaster.I.GetValue(tempUpgradeShipRemainNum, UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.Remain, UPGRADE_BOMB.None);
		// Battle caps spare lives at 1 whatever the upgrade gives.
		if (GameArchive.I.IsBattle)
		{
			if(m_PlayerRemain > 1)
			{
				m_PlayerRemain = 1;
			}
		}

		int tempUpgradeShipSizeNum = GameArchive.I.GetUpgradeLv(UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.Size, UPGRADE_BOMB.None);
		m_MaxEquipWeapon = (int)UpgradeMaster.I.GetValue(tempUpgradeShipSizeNum, UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.Size, UPGRADE_BOMB.None);

		int tempUpgradeShipWeaponScanerNum = GameArchive.I.GetUpgradeLv(UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.WeaponScaner, UPGRADE_BOMB.None);
		if(GameArchive.I.IsBattle)
		{
			// Battle ignores the player's scanner and bomb upgrades and uses fixed values, giving
			// both players the same baseline.
			tempUpgradeShipWeaponScanerNum = 4;
		}
		m_RateFindWeapon = (int)UpgradeMaster.I.GetValue(tempUpgradeShipWeaponScanerNum, UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.WeaponScaner, UPGRADE_BOMB.None);

		// 爆弾のアップグレード情報を取得
		int tempBombNumLv = GameArchive.I.GetUpgradeLv(UPGRADE.Bomb, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.Num);
		m_BombNum = (int)UpgradeMaster.I.GetValue(tempBombNumLv, UPGRADE.Bomb, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.Num);
		if(GameArchive.I.IsBattle)
		{
			m_BombNum = 4;
		}

		int tempBombRangeLv = GameArchive.I.GetUpgradeLv(UPGRADE.Bomb, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.Range);
		float tempBombRangeRate = UpgradeMaster.I.GetValue(tempBombRangeLv, UPGRADE.Bomb, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.Range);
		// Range and time are later multiplied by card rates in SetModuleCardEffect, which must run
		// after these lines.
		m_BombRange = CommonDefine.BOMB_DEFAULT_RANGE*tempBombRangeRate;

		int tempBombTimeLv = GameArchive.I.GetUpgradeLv(UPGRADE.Bomb, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.Time);
		float tempBombTimeRate = UpgradeMaster.I.GetValue(tempBombTimeLv, UPGRADE.Bomb, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.Time);
		m_BombTime = CommonDefine.BOMB_DEFAULT_TIME*tempBombTimeRate;

		// 補給支援のアップグレード情報を取得
		int tempDroneTypeNumLv = GameArchive.I.GetUpgradeLv(UPGRADE.Drone, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
		// Selects which set of drone types CommonDefine.GetDroneTypeArray offers when
		// SetDroneButton draws.
		m_DroneTypeNo = (int)UpgradeMaster.I.GetValue(tempDroneTypeNumLv, UPGRADE.Drone, WEAPON_TYPE.None, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
		int tempDroneEffectLv = GameArchive.I.GetUpgradeLv(UPGRADE.Drone, WEAPON_TYPE.None, 1, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
		m_DroneEffect = UpgradeMaster.I.GetValue(tempDroneEffectLv, UPGRADE.Drone, WEAPON_TYPE.None, 1, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
		int tempDroneNumLv = GameArchive.I.GetUpgradeLv(UPGRADE.Drone, WEAPON_TYPE.None, 2, UPGRADE_SHIP.None, UPGRADE_BOMB.None);
		m_DroneNum = (int)UpgradeMaster.I.GetValue(tempDroneNumLv, UPGRADE.Drone, WEAPON_TYPE.None, 2, UPGRADE_SHIP.None, UPGRADE_BOMB.None);

		m_HaveWeapon = new int[m_MaxSlot, m_MaxSlot];
		m_WeaponSetterArray = new WeaponSetter[m_MaxSlot, m_MaxSlot];

		// Each bullet type from index 1 gets m_PoolNum inactive clones under m_BulletParent, which
		// ShotBullet then cycles through.
		for(int i = 1;i < m_BulletDataArray.Length;i++)
		{
			m_BulletDataArray[i].m_BulletPool = new GameObject[m_BulletDataArray[i].m_PoolNum];
			m_BulletDataArray[i].m_BulletTransform = new Transform[m_BulletDataArray[i].m_PoolNum];

			int poolNum = m_BulletDataArray[i].m_PoolNum;
			for (int j = 0; j < poolNum; j++)
			{
				GameObject clone = Instantiate(m_BulletDataArray[i].m_Prefab, m_BulletParent, false);
				clone.SetActive(false);

				m_BulletDataArray[i].m_BulletPool[j] = clone;
				m_BulletDataArray[i].m_BulletTransform[j] = clone.transform;
			}
		}

		for(int i = 0;i < m_MoneyPoolTransf.Length;i++)
		{
			GameObject clone = Instantiate(m_MoneyPrefab, m_MoneyParent);
			m_MoneyPoolTransf[i] = clone.transform;
			m_MoneyPoolSpriteR[i] = clone.GetComponent<SpriteRenderer>();
			clone.SetActive(false);
		}

		// Marks the centre cell as the core, so SetWeaponSetter opens the four cells around it.
		m_HaveWeapon[(m_MaxSlot / 2), (m_MaxSlot / 2)] = 1;

		// support
		RANDOM_SUPPORT support = GameArchive.I.CurrentSupport;
		string addLog = CommonDefine.GetRandomSupportLog();
		SetSupportText(addLog);
		// Applies at most one support bonus. Several cases overwrite values set just above, so
		// this switch must come after the defaults.
		switch(support)
		{
			case RANDOM_SUPPORT.None:
			default:
				break;
			case RANDOM_SUPPORT.AddRateCash:
				m_AddRateDropCash = 1.5f;
				break;
			case RANDOM_SUPPORT.AddWeaponPower:
				m_AttackDamageRate = 1.25f;
				break;
			case RANDOM_SUPPORT.AddNumWeapon:
				m_AddRateFindWeapon = 20f;
				break;
			case RANDOM_SUPPORT.AddNumBomb:
				m_BombNum++;
				break;
			case RANDOM_SUPPORT.AddShipRemain:
				m_PlayerRemain++;
				break;
			case RANDOM_SUPPORT.LongShield:
				m_AddTimetoShield = 2f;
				break;
			case RANDOM_SUPPORT.Penetrate:
				m_SinglePenetrate = true;
				break;
			case RANDOM_SUPPORT.SameWeapon:
				m_FindSameWeapon = true;
				break;
			case RANDOM_SUPPORT.OverDrive:
				m_MoveSpeedRate = 1.15f;
				break;
			case RANDOM_SUPPORT.SuperDrone:
				// 急激に効果が変わるので 50% 上昇
				m_DroneEffect *= 1.5f;
				break;
		}

		// check
		if (!GameArchive.I.IsBattle && !GameArchive.I.IsCoop)
		{
			GameArchive.I.SetRandomSupport(0);
		}

		// Cards are applied after the upgrades because they add to or multiply the upgrade-derived
		// values. The lives text follows because LifeOrBomb can lower m_PlayerRemain.
		SetActiveCardModule();

		SetModuleCardEffect();

		MainBinder.I.m_PlayerHp.text = m_PlayerRemain.ToString();

		UpdateBombText();

		// Needs the core cell from above to open the first placement spots; SetWeaponNum then
		// reports the count without the core.
		SetWeaponSetter();

		SetWeaponNum();

		// ship type
		if (GameArchive.I.CurrentShipType != SHIP_TYPE.None)
		{
			// Places the ship type's preset layout; in battle the type number is kept so
			// PlayRandomMusic can send it to the opponent.
			int[,] shipTypeArray = CommonDefine.GetWeaponArray(GameArchive.I.CurrentShipType);
			SetShipType(shipTypeArray);
			if(GameArchive.I.IsBattle)
			{
				m_CashShipTypeNo = (int)GameArchive.I.CurrentShipType;
			}
		}

		// 貸出機体
		bool useRentalShip = true;
		if (GameArchive.I.IsBattle || GameArchive.I.IsCoop)
		{
			useRentalShip = false;
		}

		// Only solo runs use up a rental ship here; when the remaining count reaches 0 the ship
		// type falls back to None before the save below.
		if(useRentalShip)
		{
			LocalDataMgr.I.m_GameData.m_RentalShipRemain--;
			if(LocalDataMgr.I.m_GameData.m_RentalShipRemain <= 0)
			{
				GameArchive.I.SetShipType(SHIP_TYPE.None);
			}
		}

		LocalDataMgr.I.m_GameData.m_CurrentRentalShipNo = null;

		// ローカルデータ保存
		LocalDataMgr.I.Save(LOCAL_DATA.GameData);

		if(GameArchive.I.IsBattle)
		{
			// The first enemy item waits the base interval plus a random -3 to +3 seconds.
			m_TimeSpawnEnemyItem = CommonDefine.INTERVAL_BATTLE_ENMEY_ITEM + UnityEngine.Random.Range(-3f, 3f);

			MainBinder.I.m_BackGroundEffect.gameObject.SetActive(false);
			MainBinder.I.m_MainStarEffect.SetActive(true);

			MainBinder.I.m_VoyageSensorTransf.gameObject.SetActive(false);
			MainBinder.I.m_MainStarEffect.SetActive(true);
			MainBinder.I.m_DuelistStats.SetActive(true);
			MainBinder.I.m_PauseButtonRect.sizeDelta = new Vector2(80, 80);

			m_EnemyItemObj.SetActive(true);
		}
		else if(GameArchive.I.IsCoop)
		{
			MainBinder.I.m_BackGroundEffect.gameObject.SetActive(false);
			MainBinder.I.m_MainStarEffect.SetActive(true);

			MainBinder.I.m_VoyageSensorTransf.gameObject.SetActive(false);
			MainBinder.I.m_MainStarEffect.SetActive(true);
			MainBinder.I.m_DuelistStats.SetActive(true);
		}
		else if(GameArchive.I.IsModeVoyage)
		{
			MainBinder.I.m_WallObj.gameObject.SetActive(false);
			MainBinder.I.m_BackGroundEffect.gameObject.SetActive(false);
			MainBinder.I.m_VoyageStarEffect.SetActive(true);

			// Parenting the stage bounds to the player makes them follow it in the open-ended
			// modes.
			MainBinder.I.m_StageMinMaxTransf.SetParent(PlayerControler.I.GetPlayerTransf);
			MainBinder.I.m_StageMinMaxTransf.localScale = Vector3.one*3f;

			MainBinder.I.m_StageScoreObj.SetActive(false);
			MainBinder.I.m_TimeBarObj.SetActive(false);

			MainBinder.I.m_VoyageSensorTransf.gameObject.SetActive(true);

			// Voyage, Terra and Zone halve the base cash drop chance.
			m_RateDropCash *= 0.5f;
		}
		else if(GameArchive.I.CurrentMode == MODE.TowardsTerra)
		{
			m_TowardsTimer = 0f;
			MainBinder.I.m_WallObj.gameObject.SetActive(false);
			MainBinder.I.m_BackGroundEffect.gameObject.SetActive(false);
			MainBinder.I.m_VoyageStarEffect.SetActive(true);

			MainBinder.I.m_StageMinMaxTransf.SetParent(PlayerControler.I.GetPlayerTransf);
			MainBinder.I.m_StageMinMaxTransf.localScale = Vector3.one;

			MainBinder.I.m_VoyageSensorTransf.gameObject.SetActive(false);
			m_RateDropCash *= 0.5f;

			m_StageTimerText.gameObject.SetActive(true);
			MainBinder.I.m_StageScoreObj.SetActive(false);
			m_StageTimerText.text = "0.00";

			// Checkpoints are evenly spaced toward the goal. For example, a goal of 300 with three
			// checkpoints gives a spacing of 75 and thresholds 75, 150 and 225.
			m_SpawnTerraCash = new bool[CommonDefine.SPAWN_TERRA_BONUS_CASH_NUM];
			m_SpawnTerraCashDistance = new float[CommonDefine.SPAWN_TERRA_BONUS_CASH_NUM];
			float goalDistance = CommonDefine.GOAL_DISTANCE_TERRA;
			float wariDistance = goalDistance / (CommonDefine.SPAWN_TERRA_BONUS_CASH_NUM+1);
			for(int i = 0;i < m_SpawnTerraCashDistance.Length;i++)
			{
				m_SpawnTerraCashDistance[i] = wariDistance * (i+1);
				m_SpawnTerraCash[i] = false;
			}
		}
		else if(GameArchive.I.IsModeZone)
		{
			m_RateDropCash *= 0.5f;
			MainBinder.I.m_MainStarEffect.SetActive(true);

			MainBinder.I.m_MultiTitleTextObj.SetActive(false);
		}
		else
		{
			MainBinder.I.m_MainStarEffect.SetActive(true);

			MainBinder.I.m_MultiTitleTextObj.SetActive(false);
		}

		// Uses m_DroneNum after cards, because AddDrone cards raise it in SetModuleCardEffect.
		SetDroneButton(m_DroneNum);

		if(GameArchive.I.IsBattle)
		{
			SetEnemyButton();
		}

		EnemyMgr.I.EnemyInit();

		// Forces a garbage collection once all the setup allocations are done, before play begins.
		System.GC.Collect();
	}

	private void SetSupportText(string _log)
	{
		// An empty log clears the label; anything else is shown with a leading plus sign.
		if(_log == string.Empty)
		{
			m_SupportText.text = string.Empty;
		}
		else
		{
			m_SupportText.text = "+" + _log;
		}
	}

	/// <summary>
	/// Applies every passive card at session start. Bomb range and time bonuses are summed before
	/// one multiply, so two +20 cards give 1.4. Bombs added by cards are also held back until after
	/// the loop. That means DamageOrBomb's reset to 0 removes only upgrade and support bombs,
	/// whatever the card order.
	/// </summary>
	public void SetModuleCardEffect()
	{
		float bombRangeRate = 1;
		float bombTimeRate = 1;

		int debugBombAddNum = 0;

		float debugSumAttackDamageRate = 0;

		bool debugUseRate = false;

		List<int> TemporaryHaveModuleList = GameArchive.I.currentCardSetListPassive;

		for (int i = 0; i < TemporaryHaveModuleList.Count; i++)
		{
			ModuleCard data = GameArchive.I.GetModuleCard(TemporaryHaveModuleList[i]);
			if (data != null)
			{
				switch ((MODULE_CARD_EFFECT)data.ModuleCardTypeNo)
				{
					case MODULE_CARD_EFFECT.OneWeaponDamageRate:
						// Percent value to rate: 25 becomes +0.25 on that single weapon's
						// multiplier, giving 1.25.
						float debugDamageRate = data.ModuleCardEffectValue / 100f;
						m_AllWeaponDamagesRate[data.WeaponNo] += debugDamageRate;
						break;
					case MODULE_CARD_EFFECT.AllWeaponDamageRate:
						debugUseRate = true;
						float rate2 = data.ModuleCardEffectValue / 100f;
						debugSumAttackDamageRate += rate2;
						break;
					case MODULE_CARD_EFFECT.DropCashAddRate:
						// Adds the card value as whole percentage points to the drop chance, not
						// divided by 100.
						m_RateDropCash += data.ModuleCardEffectValue;
						break;
					case MODULE_CARD_EFFECT.WeaponAddSlot:
						m_MaxEquipWeapon += data.ModuleCardEffectValue;
						break;
					case MODULE_CARD_EFFECT.BombAdd:
						debugBombAddNum++;
						break;
					case MODULE_CARD_EFFECT.WeaponHpAdd:
						m_AddWeaponHp += data.ModuleCardEffectValue;
						break;
					case MODULE_CARD_EFFECT.WeaponScanerAddRate:
						m_RateFindWeapon += data.ModuleCardEffectValue;
						break;
					case MODULE_CARD_EFFECT.BombRangeAddRate:
						bombRangeRate += data.ModuleCardEffectValue / 100f;
						break;
					case MODULE_CARD_EFFECT.BombTimeAddRate:
						bombTimeRate += data.ModuleCardEffectValue / 100f;
						break;
					case MODULE_CARD_EFFECT.ExpGetAddRate:
						m_AddExpRate += data.ModuleCardEffectValue / 100f;
						break;
					case MODULE_CARD_EFFECT.AddDrone:
						m_DroneNum++;
						break;
					case MODULE_CARD_EFFECT.AddStockRate:
						m_DoubleStockRate += data.ModuleCardEffectValue;
						break;
					case MODULE_CARD_EFFECT.CounterEnemy:
						m_CounterEnemyRate += data.ModuleCardEffectValue / 100f;
						break;
					case MODULE_CARD_EFFECT.DamageOrBomb:
						debugUseRate = true;
						float rate = data.ModuleCardEffectValue / 100f;
						debugSumAttackDamageRate += rate;
						m_BombNum = 0;
						break;
					case MODULE_CARD_EFFECT.DamageOrHp:
						debugUseRate = true;
						float rate3 = data.ModuleCardEffectValue / 100f;
						debugSumAttackDamageRate += rate3;
						// Lowers the durability bonus by WeaponsDurability - 1, so weapons start
						// with less HP in exchange for the damage bonus.
						m_AddWeaponHp -= (CommonDefine.WeaponsDurability - 1);
						break;
					case MODULE_CARD_EFFECT.LifeOrBomb:
						m_PlayerRemain--;
						debugBombAddNum+=2;
						break;
					case MODULE_CARD_EFFECT.LowEnemy:
						m_SpawnEnmeyRateCardModule -= data.ModuleCardEffectValue/100f;
						break;
					case MODULE_CARD_EFFECT.RaiseEnemy:
						m_SpawnEnmeyRateCardModule += data.ModuleCardEffectValue / 100f;
						break;
					case MODULE_CARD_EFFECT.SpeedUpRate:
						m_MoveSpeedRate += data.ModuleCardEffectValue/100f;
						break;
					case MODULE_CARD_EFFECT.NoBlind:
						m_NoBlind = true;
						break;
					case MODULE_CARD_EFFECT.AutoBomb:
						m_AutoBomb = true;
						break;
					case MODULE_CARD_EFFECT.AddScoreRate:
						m_AddScoreRate += data.ModuleCardEffectValue / 100f;
						UpdateScoreRateText();
						break;
					case MODULE_CARD_EFFECT.AddBarrierTime:
						m_AddTimetoShield += data.ModuleCardEffectValue;
						break;
					case MODULE_CARD_EFFECT.AddWeaponToShip:
						AddWeaponToShipCore(data.WeaponNo);
						break;
				}
			}
		}

		m_BombRange *= bombRangeRate;
		m_BombTime *= bombTimeRate;

		// Added without a cap, unlike AddBomb, which clamps to 10.
		m_BombNum += debugBombAddNum;

		// The summed global bonus is added to every weapon's multiplier, including index 0. For
		// example, a weapon at 1.25 plus a +10 all-weapon card becomes 1.35.
		if (debugUseRate)
		{
			for (int i = 0; i < m_AllWeaponDamagesRate.Length; i++)
			{
				m_AllWeaponDamagesRate[i] += debugSumAttackDamageRate;
			}
		}
	}

	/// <summary>
	/// Applies one card picked during the run. Unlike SetModuleCardEffect, its effects take hold at
	/// once: bombs go through AddBomb, which clamps and refreshes the text; AddDrone creates
	/// buttons immediately; slot cards refresh the weapon stats.
	/// </summary>
	public void SetUpgradeModule(ModuleCard _effect)
	{
		float bombRangeRate = 1;
		float bombTimeRate = 1;

		float debugSumAttackDamageRate = 0;

		bool debugUseRate = false;

		List<int> TemporaryHaveModuleList = GameArchive.I.currentCardSetListPassive;

		// 手に入れる新規のモジュールカード
		ModuleCard data = _effect;
		MODULE_CARD_EFFECT effectType = (MODULE_CARD_EFFECT)data.ModuleCardTypeNo;
		if (data != null)
		{
			switch (effectType)
			{
				case MODULE_CARD_EFFECT.OneWeaponDamageRate:
					float debugDamageRate = data.ModuleCardEffectValue / 100f;
					m_AllWeaponDamagesRate[data.WeaponNo] += debugDamageRate;
					break;
				case MODULE_CARD_EFFECT.AllWeaponDamageRate:
					debugUseRate = true;
					float rate2 = data.ModuleCardEffectValue / 100f;
					debugSumAttackDamageRate += rate2;
					break;
				case MODULE_CARD_EFFECT.DropCashAddRate:
					m_RateDropCash += data.ModuleCardEffectValue;
					break;
				case MODULE_CARD_EFFECT.WeaponAddSlot:
					m_MaxEquipWeapon += data.ModuleCardEffectValue;
					MainBinder.I.m_WeaponStats.UpdateSetStats();
					break;
				case MODULE_CARD_EFFECT.BombAdd:
					AddBomb(data.ModuleCardEffectValue);
					break;
				case MODULE_CARD_EFFECT.WeaponHpAdd:
					m_AddWeaponHp += data.ModuleCardEffectValue;
					break;
				case MODULE_CARD_EFFECT.WeaponScanerAddRate:
					m_RateFindWeapon += data.ModuleCardEffectValue;
					break;
				case MODULE_CARD_EFFECT.BombRangeAddRate:
					bombRangeRate += data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.BombTimeAddRate:
					bombTimeRate += data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.ExpGetAddRate:
					m_AddExpRate += data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.AddDrone:
					// Creates as many drone buttons as the card value; m_DroneNum is not changed
					// here.
					SetDroneButton(data.ModuleCardEffectValue);
					break;
				case MODULE_CARD_EFFECT.AddStockRate:
					m_DoubleStockRate += data.ModuleCardEffectValue;
					break;
				case MODULE_CARD_EFFECT.CounterEnemy:
					m_CounterEnemyRate += data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.DamageOrBomb:
					debugUseRate = true;
					float rate = data.ModuleCardEffectValue / 100f;
					debugSumAttackDamageRate += rate;
					m_BombNum = 0;
					break;
				case MODULE_CARD_EFFECT.DamageOrHp:
					debugUseRate = true;
					float rate3 = data.ModuleCardEffectValue / 100f;
					debugSumAttackDamageRate += rate3;
					m_AddWeaponHp -= (CommonDefine.WeaponsDurability - 1);
					break;
				case MODULE_CARD_EFFECT.LifeOrBomb:
					m_PlayerRemain--;
					m_BombNum += 2;
					UpdateBombText();
					break;
				case MODULE_CARD_EFFECT.LowEnemy:
					m_SpawnEnmeyRateCardModule -= data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.RaiseEnemy:
					m_SpawnEnmeyRateCardModule += data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.SpeedUpRate:
					m_MoveSpeedRate += data.ModuleCardEffectValue / 100f;
					break;
				case MODULE_CARD_EFFECT.NoBlind:
					m_NoBlind = true;
					break;
				case MODULE_CARD_EFFECT.AutoBomb:
					m_AutoBomb = true;
					break;
				case MODULE_CARD_EFFECT.AddScoreRate:
					m_AddScoreRate += data.ModuleCardEffectValue / 100f;
					UpdateScoreRateText();
					break;
				case MODULE_CARD_EFFECT.AddBarrierTime:
					m_AddTimetoShield += data.ModuleCardEffectValue;
					break;
				case MODULE_CARD_EFFECT.AddWeaponToShip:
					AddWeaponToShipCore(data.WeaponNo);
					break;
			}
		}

		// Multiplies the current range, so repeated picks compound: two +20 picks give 1.2 × 1.2 =
		// 1.44.
		m_BombRange *= bombRangeRate;
		m_BombTime *= bombTimeRate;

		if (debugUseRate)
		{
			for (int i = 0; i < m_AllWeaponDamagesRate.Length; i++)
			{
				m_AllWeaponDamagesRate[i] += debugSumAttackDamageRate;
			}
		}
	}

	/// <summary>
	/// Attaches a weapon at the ship's origin, drawn behind the ship at sorting order -3. It is not
	/// written to m_HaveWeapon or m_EquipedWeaponDataList, so it takes no grid cell, is not counted
	/// by SetWeaponNum and is never hit in CheckTriggerEnter.
	/// </summary>
	private void AddWeaponToShipCore(int _typeNo)
	{
		GameObject weaponObj = StageMgr.I.SpawnCoreWeapon(_typeNo);
		WeaponData data = weaponObj.GetComponent<WeaponData>();
		SpriteRenderer spriteRend = weaponObj.GetComponent<SpriteRenderer>();
		spriteRend.sortingOrder = -3;
		data.SetCoreWeapon();

		// 取り付け完了アクション
		Transform weaponTransf = weaponObj.transform;
		weaponTransf.SetParent(m_WeaponParent);
		weaponTransf.localPosition = Vector2.zero;
		weaponTransf.localRotation = Quaternion.Euler(0, 0, 0);
	}

	private void SetActiveCardModule()
	{
		// Ordering by a fresh Guid per element shuffles the active cards for this run.
		m_ActiveCardList = GameArchive.I.currentCardSetListActive.OrderBy(a => System.Guid.NewGuid()).ToList();
		for (int i = 0; i < 3; i++)
		{
			// With fewer than three cards, the remaining buttons are simply left unset.
			if(m_CountDrawCard >= m_ActiveCardList.Count)
			{
				continue;
			}

			ModuleCard card = GameArchive.I.GetModuleCard(m_ActiveCardList[m_CountDrawCard]);
			m_ActiveCardButtonArray[i].SetButton(card.ModuleCardTypeNo, card.WeaponNo, card.ModuleCardEffectValue);
			m_CountDrawCard++;
		}
	}

	/// <summary>
	/// Refills only the first used button per call (the break), and does nothing once the shuffled
	/// deck is used up.
	/// </summary>
	public void DrawActiveCard()
	{
		for (int i = 0; i < 3; i++)
		{
			if(m_CountDrawCard >= m_ActiveCardList.Count)
			{
				return;
			}

			if(m_ActiveCardButtonArray[i].m_Used)
			{
				ModuleCard card = GameArchive.I.GetModuleCard(m_ActiveCardList[m_CountDrawCard]);
				m_ActiveCardButtonArray[i].SetButton(card.ModuleCardTypeNo, card.WeaponNo, card.ModuleCardEffectValue);
				m_CountDrawCard++;
				break;
			}
		}
	}

	public void RepairActiveCards()
	{
	}

	/// <summary>
	/// モジュールカードを生成
	/// </summary>
	public List<ModuleCard> GenerateUpgradeModule()
	{
		List<ModuleCard> moduleCardList = new List<ModuleCard>();
		List<int> allModuleList = new List<int>();
		int[] selectedModuleNoList = new int[CommonDefine.SELECTABLE_UPGRADE_MODULE_NUM];
		List<int> currentAddableWeaponNoForAddWeaponToShip = null;

		for (int i = 0; i < m_SelectableUpgradeModuleList.Count; i++)
		{
			allModuleList.Add(i);
		}

		// Type number 1 is handled like AddWeaponToShip: both get a random weapon number attached.
		int addWeaponModuleTypeNo = 1;	// ADD WEAPON		
		int addWeaponToShipModuleTypeNo = (int)MODULE_CARD_EFFECT.AddWeaponToShip;	// ADD WEAPON TO Ship	

		for (int i = 0; i < CommonDefine.SELECTABLE_UPGRADE_MODULE_NUM; i++)
		{
			selectedModuleNoList[i] = allModuleList[Random.Range(0, allModuleList.Count)];
			allModuleList.Remove(selectedModuleNoList[i]);
		}

		for (int i = 0; i < CommonDefine.SELECTABLE_UPGRADE_MODULE_NUM; i++)
		{
			ModuleCard element = new ModuleCard();
			element.ModuleCardTypeNo = m_SelectableUpgradeModuleList[selectedModuleNoList[i]].ModuleCardTypeNo;
			element.ModuleCardEffectValue = m_SelectableUpgradeModuleList[selectedModuleNoList[i]].ModuleCardEffectValue;

			if (element.ModuleCardTypeNo == addWeaponModuleTypeNo || element.ModuleCardTypeNo == addWeaponToShipModuleTypeNo)
			{
				int weaponNo = 0;
				// The candidate list is built once per call, leaving out Engine, MiniFighter and
				// Armor. Each pick is removed, so two weapon cards in one offer name different
				// weapons.
				if (currentAddableWeaponNoForAddWeaponToShip == null)
				{
					int max2Weapon = System.Enum.GetValues(typeof(WEAPON_TYPE)).Length;
					currentAddableWeaponNoForAddWeaponToShip = new List<int>();

					int tempInvalidNo = (int)WEAPON_TYPE.Engine;
					int tempInvalidNo2 = (int)WEAPON_TYPE.MiniFighter;
					int tempInvalidNo3 = (int)WEAPON_TYPE.Armor;
					for (int j = 1; j < max2Weapon; j++)
					{
						if (j == tempInvalidNo || j == tempInvalidNo2 || j == tempInvalidNo3)
						{
							continue;
						}
						currentAddableWeaponNoForAddWeaponToShip.Add(j);
					}
				}

				weaponNo = currentAddableWeaponNoForAddWeaponToShip[Random.Range(0, currentAddableWeaponNoForAddWeaponToShip.Count)];
				currentAddableWeaponNoForAddWeaponToShip.Remove(weaponNo);

				element.WeaponNo = weaponNo;
			}

			moduleCardList.Add(element);
		}

		return moduleCardList;
	}

	/// <summary>
	/// For one-time card types, removes the first matching pool entry so later offers cannot
	/// contain it, then applies the card.
	/// </summary>
	public void SelectedUpgradeModule(ModuleCard _upgradeModule)
	{
		if (ModuleCardMaster.I.GetModuleParam(_upgradeModule.ModuleCardTypeNo).m_IsOnlyOneUpgradeModule)
		{
			for (int i = 0; i < m_SelectableUpgradeModuleList.Count; i++)
			{
				if (m_SelectableUpgradeModuleList[i].ModuleCardTypeNo == _upgradeModule.ModuleCardTypeNo)
				{
					m_SelectableUpgradeModuleList.RemoveAt(i);
					break;
				}
			}
		}

		SetUpgradeModule(_upgradeModule);
	}

	/// <summary>
	/// Builds one button per enemy number, cloned from the scene template and hidden, and hides the
	/// template in slot 0. It then seeds RANDOM_ENEMY_BUTTON_NUM distinct eligible enemies with
	/// half their maximum stock; a MaxNum of 9 gives 4.
	/// </summary>
	public void SetEnemyButton()
	{
		int maxEnemyNo = System.Enum.GetValues(typeof(EnemyNo)).Length;

		// 撃墜数ボタンの生成
		m_EnemyButtonArray = new EnemyButton[maxEnemyNo];
		m_EnemyButtonArray[0] = m_EnemyButtonObj.GetComponent<EnemyButton>();
		for(int i = 1;i < maxEnemyNo;i++)
		{
			GameObject clone = Instantiate(m_EnemyButtonObj, m_EnemyButtonParent, false);
			EnemyButton cloneB = clone.GetComponent<EnemyButton>();
			m_EnemyButtonArray[i] = cloneB;
			int max = m_EnemySpriteData[i].MaxNum;
			cloneB.SetEnemyButton((EnemyNo)i, max);
			clone.SetActive(false);
		}

		m_EnemyButtonLastIndex = m_EnemyButtonArray.Length - 1;

		// 初期ボタンは除外
		m_EnemyButtonArray[0].gameObject.SetActive(false);

		// 初期の３基选択
		int maxSprite = System.Enum.GetValues(typeof(EnemyNo)).Length;
		List<int> tempAllEnmeyNo = new List<int>();
		for(int i = 1;i < maxSprite;i++)
		{
			if(!CommonDefine.CanBecomeButton((EnemyNo)i))
			{
				continue;
			}
			tempAllEnmeyNo.Add(i);
		}

		for(int i = 0;i < CommonDefine.RANDOM_ENEMY_BUTTON_NUM;i++)
		{
			int spawnEnemyNo = 1;
			spawnEnemyNo = tempAllEnmeyNo[Random.Range(0, tempAllEnmeyNo.Count)];

			// ボタンに初期数配布
			int addNum = m_EnemySpriteData[spawnEnemyNo].MaxNum/2;
			m_EnemyButtonArray[spawnEnemyNo].AddEnemy(addNum);

			tempAllEnmeyNo.Remove(spawnEnemyNo);
		}

		MainBinder.I.m_EnemyButtonGroupCanvas.alpha = 1f;
	}

	/// <summary>
	/// Runs for the rest of the session once started by PlayRandomMusic on the master client. A new
	/// wait interval is drawn only after a spawn, so while the previous item is alive the loop
	/// keeps waiting the same interval.
	/// </summary>
	IEnumerator SpawnEnemyItemCycle()
	{
		while(true)
		{
			yield return new WaitForSeconds(m_TimeSpawnEnemyItem);

			if(!EnemyItem.I.m_IsAlive)
			{
				// pos
				Vector2 pos = new Vector2(Random.Range(StageMgr.I.StageMinPos.x, StageMgr.I.StageMaxPos.x), Random.Range(StageMgr.I.StageMinPos.y, StageMgr.I.StageMaxPos.y));

				// move
				Vector2 move = Vector2.one;

				// Each axis independently gets a sign of plus or minus one, so the item moves
				// along one of four diagonals.
				if(Random.Range(0, 2) == 1)
				{
					move.x = -1f;
				}

				if(Random.Range(0, 2) == 1)
				{
					move.y = -1f;
				}

				int enemyNo = 1;
				// Redraws until the enemy number can become a button; at least one such number
				// must exist or this loop never ends.
				while(true)
				{
					enemyNo = UnityEngine.Random.Range(1, m_AllEnemyNum);

					if(!CommonDefine.CanBecomeButton((EnemyNo)enemyNo))
					{
						continue;
					}

					break;
				}

				// ver up
				if(GameArchive.I.m_OnlineVersion == "1.4")
				{
					if(enemyNo == (int)EnemyNo.BugSpawner)
					{
						enemyNo = (int)EnemyNo.Zako;
					}
				}

				// Starts the item locally and then sends the same number, position and direction
				// to the opponent, so both sides show the same item.
				EnemyItem.I.SetAndStartEnemyItem(enemyNo, pos, move);

				// send
				MultiBattleMgr.I.SendSpawnEnmeyItem(enemyNo, pos, move);

				m_TimeSpawnEnemyItem = CommonDefine.INTERVAL_BATTLE_ENMEY_ITEM + UnityEngine.Random.Range(-3f, 3f);
			}
		}
	}

	/// <summary>
	/// Stock added for picking up an enemy item, scaled by the rating gap and then clamped to
	/// 1..100. For example, MaxNum 10 with a factor of 1.5 gives 15.
	/// </summary>
	public void GetEnmeyItem(int _enemyNo)
	{
		DoMinSound(1f);

		int max = m_EnemySpriteData[_enemyNo].MaxNum;

		int diffRating = MultiBattleMgr.I.m_MyTruePreRating - MultiBattleMgr.I.m_OtherRating;
		float rateNum = CommonDefine.GetEnemyItemNumRate(diffRating);
		max = (int)(max*rateNum);

		max = Mathf.Clamp(max, 1, 100);
		m_EnemyButtonArray[_enemyNo].AddEnemy(max);

		MultiBattleMgr.I.SendGotEnmeyItem();
	}

	public void ChangeEnemyButtonColor()
	{
		Color color = StageMgr.I.GetCurrentStageData.m_PlayerColor;
		for (int i = 0; i < m_EnemyButtonArray.Length; i++)
		{
			m_EnemyButtonArray[i].ChangeButtonColor(color);
		}
	}

	/// <summary>
	/// Grants two extra lives while the saved upgrade count is below the newbie threshold; the
	/// lives text is refreshed either way.
	/// </summary>
	public void AddLifeForNewPilot()
	{
		if(LocalDataMgr.I.m_GameData.m_UpgradeNum < CommonDefine.END_NEWBIE_UPGRADE)
		{
			if(GameArchive.I.RegionIsJapan())
			{
				UiMainPlayerLog.I.SetLog("新人パイロットボーナス！\n残機 +2！\n敵少なめ！", 3f);
			}
			else
			{
				UiMainPlayerLog.I.SetLog("New Pilot Bonus!\nLife +2 !\nLow Enemy !", 3f);
			}

			m_PlayerRemain += 2;
		}

		MainBinder.I.m_PlayerHp.text = m_PlayerRemain.ToString();
	}

	private void SetDroneButton(int _num)
	{
		List<int> droneArray = CommonDefine.GetDroneTypeArray(m_DroneTypeNo);
		int noDecoy = (int)DRONE_TYPE.Decoy;

		// Each button draws a type from the upgrade-selected pool. Terra mode redraws any Decoy,
		// so the pool needs another type there.
		for(int i = 0;i < _num;i++)
		{
			int nextDroneNo;
			while (true)
			{
				nextDroneNo = droneArray[Random.Range(0, droneArray.Count)];
				if (GameArchive.I.IsModeTowardsTerra)
				{
					if (nextDroneNo == noDecoy)
					{
						continue;
					}
				}

				break;
			}

			GameObject clone = Instantiate(m_DroneButtonPrefab, m_DroneButtonParent, false);
			DroneButton cloneD = clone.GetComponent<DroneButton>();
			if(cloneD)
			{
				cloneD.SetDroneButton((DRONE_TYPE)nextDroneNo);
			}
			else
			{
				Destroy(clone);
			}
		}
	}

	/// <summary>
	/// Copies a preset layout into the grid, centred on the core. For a 5×5 layout, halfPoint is 2
	/// and offset is 5 - 2 = 3, so cell [0,0] lands at grid X 3, Y 3. The layout's centre is
	/// skipped because the core already fills it. Row i becomes Y and column j becomes X.
	/// </summary>
	private void SetShipType(int[,] _array)
	{
		int halfPoint = _array.GetLength(0) / 2;

		int total1 = _array.GetLength(0);
		int total2 = _array.GetLength(1);

		for(int i = 0;i < total1;i++)
		{
			for(int j = 0;j < total2;j++)
			{
				if(i == halfPoint && j == halfPoint)
				{
					continue;
				}

				if(_array[i,j] != 0)
				{
					int offset = (m_MaxSlot / 2) - (_array.GetLength(0) / 2);

					int setIndexX = j + offset;
					int setIndexY = i + offset;

					GameObject prefab = StageMgr.I.GetWeaponPrefab((WEAPON_TYPE)_array[i,j]);
					if (prefab)
					{
						GameObject clone = Instantiate(prefab, m_WeaponParent, false);
						WeaponData cloneW = clone.GetComponent<WeaponData>();
						if(cloneW)
						{
							cloneW.SetWeapon(setIndexX, setIndexY);
						}
						else
						{
							Destroy(clone);
						}

						// Passes true so preset weapons are not sent to the other player as new
						// placements.
						RcvSetWeapon(cloneW, setIndexX, setIndexY, true);
					}
				}
			}
		}
	}

	private void DeliveryWeapon()
	{
		StageMgr.I.DeliveryWeapon();
	}

	/// <summary>
	/// Despite its name, it also does session-start work. In battle stage 1 it starts the item
	/// cycle on the master and sends the initial state. In coop it consumes support and rental and,
	/// on the first call after Wait, sends this player's loadout. Then it queues a delivery and
	/// picks the music.
	/// </summary>
	public void PlayRandomMusic()
	{
		// マルチの場合のみ
		if (GameArchive.I.IsBattle)
		{
			if(CurrentStageNo == 1)
			{
				if (PhotonNetwork.isMasterClient && GameArchive.I.m_OnlineVersion != "1.3")
				{
					StartCoroutine(SpawnEnemyItemCycle());
				}

				MultiBattleMgr.I.SendRemain();
				MultiBattleMgr.I.SendBombNum(m_BombNum);
				MultiBattleMgr.I.SendDroneNum();
				MultiBattleMgr.I.SendShipType(m_CashShipTypeNo);
				MultiBattleMgr.I.SendPlayerName();
			}
		}

		// 協力プレイ
		if (GameArchive.I.IsCoop)
		{
			if (MultiCoopMgr.I.IsHost)
			{
				GameArchive.I.SetRandomSupport(0);

				LocalDataMgr.I.m_GameData.m_RentalShipRemain -= 1;
				if (LocalDataMgr.I.m_GameData.m_RentalShipRemain <= 0)
				{
					GameArchive.I.SetShipType(SHIP_TYPE.None);
				}
			}

			// Only the first call after the partner joins switches the state to Multi. The guest
			// consumes its support and rental here, and the enemy HP rate is raised.
			if(MultiCoopMgr.I.m_CurrentCoopState == CoopState.Wait)
			{
				MultiCoopMgr.I.m_CurrentCoopState = CoopState.Multi;

				if(!MultiCoopMgr.I.IsHost)
				{
					GameArchive.I.SetRandomSupport(0);

					LocalDataMgr.I.m_GameData.m_RentalShipRemain -= 1;
					if (LocalDataMgr.I.m_GameData.m_RentalShipRemain <= 0)
					{
						GameArchive.I.SetShipType(SHIP_TYPE.None);
					}
				}

				SetHpRateForCoop(true);

				MultiCoopMgr.I.SendRemain();
				MultiCoopMgr.I.SendBombNum(m_BombNum);
				MultiCoopMgr.I.SendDroneNum();
				MultiCoopMgr.I.SendPlayerName();

				// weapon
				OtherWeaponData[] weaponArray = new OtherWeaponData[m_EquipedWeaponDataList.Count];
				// Sends each weapon's type, grid cell and Z angle, truncated to int, so the
				// partner can rebuild the layout.
				for(int i = 0 ;i< m_EquipedWeaponDataList.Count;i++)
				{
					weaponArray[i] = new OtherWeaponData();
					weaponArray[i].WeaponNo = (int)m_EquipedWeaponDataList[i].m_WeaponType;
					weaponArray[i].IndexX = m_EquipedWeaponDataList[i].m_SettingIndexX;
					weaponArray[i].IndexY = m_EquipedWeaponDataList[i].m_SettingIndexY;
					weaponArray[i].LocalAngle = (int)m_EquipedWeaponDataList[i].m_Transf.localEulerAngles.z;
				}
				MultiCoopMgr.I.SendMyInfo(m_BombRange, m_BombTime, weaponArray);
			}
		}

		if(LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count > 0)
		{
			DeliveryWeapon();
		}

		if(GameArchive.I.IsModeVoyage)
		{
			SoundMgr.I.PlayBgm(BgmType.Voyage, isClossFade: true);
			return;
		}

		if(GameArchive.I.IsModeTowardsTerra)
		{
			// アラート
			SoundMgr.I.PlaySe(SeType.AlarmDanger);

			// 日本
			if(GameArchive.I.RegionIsJapan())
			{
				UiMainPlayerLog.I.SetLog("マザープラネット　ヨリ　救難信号！", 2f);
				DG.Tweening.DOVirtual.DelayedCall(2.5f, () =>
				{
					UiMainPlayerLog.I.SetLog("全テ ノ エース級パイロット ハ\n信号 ヲ タドリ タダチ ニ 帰還セヨ！", 5f);
				});
			}
			else	// その他
			{
				UiMainPlayerLog.I.SetLog("A rescue signal than Mother Planet!", 2f);
				DG.Tweening.DOVirtual.DelayedCall(2.5f, () =>
				{
					UiMainPlayerLog.I.SetLog("To tell all Ace class pilot!\nFollow the signal immediately!", 5f);
				});
			}
		}

		if (GameArchive.I.IsModeZone && CurrentStageNo == 1)
		{
			if (GameArchive.I.RegionIsJapan())
			{
				UiMainPlayerLog.I.SetLog("敵エリート艦隊 ヨリ 入電！", 2f);
				DG.Tweening.DOVirtual.DelayedCall(2.5f, () =>
				{
					switch(Random.Range(0, 5))
					{
						default:
						case 0:
							UiMainPlayerLog.I.SetLog("ミツケタ\n\nカナラズ オトス", 5f);
							break;
						case 1:
							UiMainPlayerLog.I.SetLog("ドコマデモ\n\nオイカケル", 5f);
							break;
						case 2:
							UiMainPlayerLog.I.SetLog("マワリ ヲ ミロ\n\nオマエ ヲ ミテイルゾ", 5f);
							break;
						case 3:
							UiMainPlayerLog.I.SetLog("アキラメロ\n\nココデ オワリ ダ", 5f);
							break;
						case 4:
							UiMainPlayerLog.I.SetLog("サガシタ\n\nココ ニ イタ", 5f);
							break;
					}
				});
			}
			else // その他
			{
				UiMainPlayerLog.I.SetLog("Message from\nElite fleet!", 2f);
				DG.Tweening.DOVirtual.DelayedCall(2.5f, () =>
				{
					UiMainPlayerLog.I.SetLog("We have Found you", 5f);
				});
			}
		}

		// While skips remain, the current track keeps playing and the count drops by one per call.
		if(m_BgmChangeSkipCount > 0)
		{
			m_BgmChangeSkipCount--;
			return;
		}


		// Leaves out the track now playing so the next one differs; at least one other selected
		// track must exist.
		List<int> HaveBgmNo = SoundDefine.GetSelectedBgms();
		List<int> randomNo = new List<int>();
		int count = HaveBgmNo.Count;
		for(int i = 0;i < count;i++)
		{
			if(m_CurrentMusicNo != HaveBgmNo[i])
			{
				randomNo.Add(HaveBgmNo[i]);
			}
		}

		// no dublicate
		int no = randomNo[Random.Range(0, randomNo.Count)];
		m_CurrentMusicNo = no;
		SoundMgr.I.PlayBgm((BgmType)no, isClossFade: true);

		// 残りの再生時間から次の曲のスキップ数を計算
		int length = (int)SoundMgr.I.CurrentBgmSource.clip.length;
		length -= 10;
		length /= 30; // 30 sec
		m_BgmChangeSkipCount = Mathf.Clamp(length, 0, 10);

		DG.Tweening.DOVirtual.DelayedCall(1f, () =>
		{
			MainBinder.I.m_BackGroundEffect.RcvChangeMusic();
		});
	}

	/// <summary>
	/// Opens a placement spot on each empty cell with an occupied neighbour above, below, left or
	/// right; diagonals do not count. Occupied and isolated cells are closed. Every cell is checked
	/// on each call.
	/// </summary>
	public void SetWeaponSetter()
	{
		for (int i = 0; i < m_MaxSlot; i++)
		{
			for (int j = 0; j < m_MaxSlot; j++)
			{
				//fill check
				if (m_HaveWeapon[i, j] != 0)
				{
					SetSetterCollider(i, j, false);
					continue;
				}

				//setter active check
				if (i > 0)//up
				{
					if (m_HaveWeapon[i - 1, j] != 0)
					{
						SetSetterCollider(i, j, true);
						continue;
					}
				}

				if (i < m_MaxSlot - 1)//under
				{
					if (m_HaveWeapon[i + 1, j] != 0)
					{
						SetSetterCollider(i, j, true);
						continue;
					}
				}

				if (j > 0)//left
				{
					if (m_HaveWeapon[i, j - 1] != 0)
					{
						SetSetterCollider(i, j, true);
						continue;
					}
				}

				if (j < m_MaxSlot - 1)//right
				{
					if (m_HaveWeapon[i, j + 1] != 0)
					{
						SetSetterCollider(i, j, true);
						continue;
					}
				}

				SetSetterCollider(i, j, false);
			}
		}
	}

	/// <summary>
	/// Creates a setter the first time a cell opens, at local position (j - 5, i - 5) for the
	/// 11-slot grid, so cell [5,7] sits at (2,0). Closing only disables the collider, so the object
	/// is reused later.
	/// </summary>
	public void SetSetterCollider(int i, int j, bool _act)
	{
		if (_act)
		{
			if (m_WeaponSetterArray[i, j] == null)
			{
				Vector2 pos = Vector2.zero;
				pos.y = (i - m_MaxSlot / 2);
				pos.x = (j - m_MaxSlot / 2);

				GameObject clone = Instantiate(m_WeaponSetterPrefab, m_WeaponSetterParent, false);
				clone.transform.localPosition = pos;

				WeaponSetter clone2 = clone.GetComponent<WeaponSetter>();
				m_WeaponSetterArray[i, j] = clone2;
				clone2.SetColl(true);
				clone2.SetIndex(i, j);
			}
			else
			{
				m_WeaponSetterArray[i, j].SetColl(true);
			}
		}
		else
		{
			if (m_WeaponSetterArray[i, j] != null)
			{
				m_WeaponSetterArray[i, j].SetColl(false);
			}
		}
	}

	/// <summary>
	/// Advances all timers by SelnobexTime.GetWorldSpeed() per call. It returns before doing
	/// anything while the main tutorial flag is unset.
	/// </summary>
	public void UpdateTimer()
	{
		if(!LocalDataMgr.I.m_TutorialData.m_TutoMain)
		{
			// stop stage, not only stopping timer
			return;
		}

		GameArchive.I.m_GamingTimer += SelnobexTime.GetWorldSpeed();

		// timer for nontarget
		for(int i = m_EquipedWeaponDataList.Count, j = 0;j < i;j++)
		{
			if(m_EquipedWeaponDataList[j].m_NoDamageRemain > 0)
			{
				m_EquipedWeaponDataList[j].m_NoDamageRemain -= SelnobexTime.GetWorldSpeed();
			}
		}

		if(GameArchive.I.IsModeVoyage)
		{
			return;
		}
		else if(GameArchive.I.IsModeTowardsTerra)
		{
			m_TowardsTimer += SelnobexTime.GetWorldSpeed();

			// Floors to two decimals for display and the time-up check: 12.3456 becomes 12.34.
			m_TempTowardsTimer = m_TowardsTimer*100f;
			m_TempTowardsTimer = Mathf.Floor(m_TempTowardsTimer);
			m_TempTowardsTimer /= 100f;

			m_StageTimerText.text = m_TempTowardsTimer.ToString();

			// LOSE
			if(m_TempTowardsTimer >= CommonDefine.TIME_UP_TERRA)
			{
				// Setting lives to -1 makes IsPlayerDeath true, so the result state treats a
				// time-up as a loss.
				m_PlayerRemain = -1;
				MainFlow.I.ChangeState(MainFlow.State.Result);
				return;
			}

			// WIN
			float goalDistance = CommonDefine.GOAL_DISTANCE_TERRA;

			Vector2 terraPos = MainBinder.I.m_TerraTranf.position;
			// Distance between centres minus 40, so 0 means the player has reached Terra's edge;
			// it also drives the progress bar.
			float distance = Vector2.Distance((Vector2)MainBinder.I.m_TerraTranf.position, (Vector2)MainBinder.I.m_PlayerTransf.position)-40f;

			// 距离表示
			float rate = Mathf.Clamp(distance / goalDistance, 0f, 1f);
			m_TimerBarImage.fillAmount = rate;

			if(distance <= 0 && !m_BossIsAllive)
			{
				MainFlow.I.ChangeState(MainFlow.State.Result);
				return;
			}

			// Checks only the farthest checkpoint not yet claimed (the break) and claims it once
			// the player is inside its distance. With thresholds 75, 150 and 225, distance 200
			// claims index 2 only; index 1 waits until the distance is under 150.
			for(int i = CommonDefine.SPAWN_TERRA_BONUS_CASH_NUM-1;i >= 0;i--)
			{
				if(!m_SpawnTerraCash[i])
				{
					if(distance < m_SpawnTerraCashDistance[i])
					{
						m_SpawnTerraCash[i] = true;
						SpawnBonusCashTerra();

						// The nearest checkpoint also spawns the bosses halfway between player and
						// Terra: one on a Short distance, two otherwise. While they live, the win
						// check above cannot pass.
						if(i == 0)
						{
							m_BossParams.Clear();
							m_BossIsAllive = true;
							SoundMgr.I.PlayBgm(BgmType.Music09, _fadeTime: 2f);

							if(GameArchive.I.RegionIsJapan())
							{
								UiMainPlayerLog.I.SetLog("キミダケナノカ？\nデカイノヲ ヤッテクレ！！", 3f);
							}
							else
							{
								UiMainPlayerLog.I.SetLog("Are you alone?!\nShot Down Huge Battle Ship!!", 3f);
							}

							// pos
							Vector2 spawnPos = Vector2.Lerp((Vector2)MainBinder.I.m_PlayerTransf.position, (Vector2)MainBinder.I.m_TerraTranf.position, 0.5f);

							// depend distance
							if(GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short)
							{
								EnemyNo enemyNo = EnemyNo.BossCircle;
								GameObject bossObj = EnemyMgr.I.InstanceEnemy(enemyNo, spawnPos, false);
								EnemyCommonParam param = bossObj.GetComponent<EnemyCommonParam>();
								m_BossParams.Add(param);
							}
							else
							{
								for(int j = 0;j < 2;j++)
								{
									EnemyNo enemyNo = EnemyNo.BossCircle;
									if(j != 0)
									{
										enemyNo = EnemyNo.BossSquare;
									}

									GameObject bossObj = EnemyMgr.I.InstanceEnemy(enemyNo, spawnPos, false);
									EnemyCommonParam param = bossObj.GetComponent<EnemyCommonParam>();
									m_BossParams.Add(param);
								}
							}
						}
					}

					break;
				}
			}
		}
		else
		{
			// During a live boss outside battle the timer is frozen and spawn checks run on every
			// call.
			if(m_BossIsAllive && !GameArchive.I.IsBattle)
			{
				StageMgr.I.CheckSpawnEnemy();

				return;
			}

			if(m_StageTimer > 0)
			{
				m_StageTimer -= SelnobexTime.GetWorldSpeed();
				// A coop guest only follows the timer. It never changes stage itself, and its
				// spawn checks run once per second.
				if(GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost)
				{
					if(PreTime != (int)m_StageTimer)
					{
						StageMgr.I.CheckSpawnEnemy();
						PreTime = (int)m_StageTimer;
					}

					m_TimerBarImage.fillAmount = m_StageTimer / StageMgr.I.GetCurrentStageData.Timer;
				}
				else
				{
					// When the timer first goes below 0 the stage ends: the filter is cleared, the
					// stage number rises, the drop rate decays and MainFlow moves to
					// ChangingStage.
					if(m_StageTimer < 0)
					{
						m_StageTimer = 0f;
						if(GameArchive.I.IsCoop && MultiCoopMgr.I.IsHost)
						{
							// シンクさせるために現在のウェーブ編成での最後の敵数をここで送る
							MultiCoopMgr.I.m_NextIndexNoEnemy = EnemyMgr.I.GetEnemyNextIndex();
						}

						NegativeProp = 0f;
						MainBinder.I.m_NegativeFilter.enabled = false;

						m_CurrentStageNo++;
						if(GameArchive.I.IsBattle)
						{
							// Battle skips stages 15, 20 and 25, so 14 advances to 15 and then
							// straight to 16.
							if(m_CurrentStageNo == 15 || m_CurrentStageNo == 20 || m_CurrentStageNo == 25 )
							{
								m_CurrentStageNo++;
							}
						}

						ChangeDropCashRate();

						MainFlow.I.ChangeState(MainFlow.State.ChangingStage);
						return;
					}
				}
			}

			if(PreTime != (int)m_StageTimer)
			{
				StageMgr.I.CheckSpawnEnemy();
				PreTime = (int)m_StageTimer;
			}

			m_TimerBarImage.fillAmount = m_StageTimer / StageMgr.I.GetCurrentStageData.Timer;
		}
	}

	/// <summary>
	/// Each stage multiplies the drop chance by 0.9 and keeps it within 8..50. For example, 20
	/// becomes 18, and 8.5 becomes 7.65, clamped back up to 8.
	/// </summary>
	public void ChangeDropCashRate()
	{
		m_RateDropCash *= 0.9f;
		m_RateDropCash = Mathf.Clamp(m_RateDropCash, 8f, 50f);
	}

	/// <summary>
	/// Lays 20 coins on the line from the player toward Terra, 2 units apart (2 to 40 units out).
	/// Each coin is worth TERRA_BONUS_CASH_SUM / SPAWN_TERRA_BONUS_CASH_NUM / 20 in integer
	/// division.
	/// </summary>
	private void SpawnBonusCashTerra()
	{
		SoundMgr.I.PlaySe(SeType.Rescue, 1, 1, 0);
		UiMainPlayerLog.I.SetLog("TERRA BONUS!", 3f);

		// cash
		int oneVal = CommonDefine.TERRA_BONUS_CASH_SUM/CommonDefine.SPAWN_TERRA_BONUS_CASH_NUM/20;
		Vector2 playerPos = MainBinder.I.m_PlayerTransf.position;
		Vector2 terraPos = MainBinder.I.m_TerraTranf.position;
		Vector2 warid = (terraPos-playerPos).normalized * 2f;
		for(int i = 1;i <= 20;i++)
		{
			Vector2 iPos = playerPos + warid*i;
			SpawnMoney(EnemyNo.None, iPos, oneVal);
		}
	}

	public void SetStageTimer()
	{
		// A boss stage sets the flag before the timer starts, so UpdateTimer holds the countdown
		// until RcvKillEnemy clears it.
		if(StageMgr.I.GetCurrentStageData.IsBossStage)
		{
			m_BossIsAllive = true;
		}

		m_StageTimer = StageMgr.I.GetCurrentStageData.Timer;

		// ゲージ
		m_TimerBarImage.fillAmount = m_StageTimer / StageMgr.I.GetCurrentStageData.Timer;
	}

	/// <summary>
	/// _indexX is the grid column and _indexY the row, so the arrays are indexed [_indexY,
	/// _indexX]. The weapon snaps to its setter's position, or to the computed cell position when
	/// no setter exists there.
	/// </summary>
	public void RcvSetWeapon(WeaponData _data, int _indexX, int _indexY, bool _isShipTypeSet = false)
	{
		//sound
		switch (_data.m_WeaponType)
		{
			default:
				SoundMgr.I.PlaySe(SeType.SetWeapon, 1, 1, 0);
				break;
			case WEAPON_TYPE.Engine:
			case WEAPON_TYPE.Gatling:
				SoundMgr.I.PlaySe(SeType.SetWeaponPowerUp, 1, 1, 0);
				break;
			case WEAPON_TYPE.Laser:
			case WEAPON_TYPE.Penetrate:
				SoundMgr.I.PlaySe(SeType.SetWeaponMech, 1, 1, 0);
				break;
		}

		if(!_data.m_Transf)
		{
			_data.m_Transf = _data.transform;
		}

		_data.m_Transf.parent = m_WeaponParent;
		if (m_WeaponSetterArray[_indexY, _indexX])
		{
			_data.m_Transf.localPosition = m_WeaponSetterArray[_indexY, _indexX].transform.localPosition;
		}
		else
		{
			Vector2 pos = Vector2.zero;
			pos.y = (_indexY - m_MaxSlot / 2);
			pos.x = (_indexX - m_MaxSlot / 2);
			_data.m_Transf.localPosition = pos;
		}
		// Rounds the angle to the nearest multiple of 90: 130 gives (175 / 90) = 1, so 90, and 350
		// gives 4, so 360, the same as 0. Engines are forced to 0.
		float localAngle = _data.m_Transf.localEulerAngles.z;
		int Rouned = (int)((localAngle + 45) / 90);
		localAngle = Rouned * 90;
		if(_data.m_WeaponType == WEAPON_TYPE.Engine)
		{
			localAngle = 0;
		}
		_data.m_Transf.localRotation = Quaternion.Euler(0, 0, localAngle);

		// Grid, buff, list, setters and count are updated together, and SetWeaponNum must follow
		// the grid write so the count includes the new weapon.
		m_HaveWeapon[_indexY, _indexX] = (int)_data.m_WeaponType;

		SetWeaponBuff(_data.m_WeaponType);

		m_EquipedWeaponDataList.Add(_data);

		SetWeaponSetter();

		SetWeaponNum();

		// for other
		if(GameArchive.I.IsBattle && !_isShipTypeSet)
		{
			MultiBattleMgr.I.SendSetWeapon((int)_data.m_WeaponType, _indexX, _indexY, (int)localAngle);
		}

		if(GameArchive.I.IsCoop && !_isShipTypeSet)
		{
			MultiCoopMgr.I.SendSetWeapon((int)_data.m_WeaponType, _indexX, _indexY, (int)localAngle);
		}
	}

	/// <summary>
	/// Engines add RATE_SPEED_PER_ENGINE × Value01 to the move speed on placement and subtract the
	/// same amount on removal, which balances as long as Value01 does not change in between.
	/// </summary>
	private void SetWeaponBuff(WEAPON_TYPE _type, bool _isSet = true)
	{
		if(_isSet)
		{
			switch(_type)
			{
				case WEAPON_TYPE.Engine:
					float upSpeed = CommonDefine.RATE_SPEED_PER_ENGINE * m_AllWeaponValue01[(int)_type];
					m_MoveSpeedRate += upSpeed;
					break;
			}
		}
		else
		{
			switch (_type)
			{
				case WEAPON_TYPE.Engine:
					float downSpeed = CommonDefine.RATE_SPEED_PER_ENGINE * m_AllWeaponValue01[(int)_type];
					m_MoveSpeedRate -= downSpeed;
					break;
			}
		}
	}

	public void RcvBreakWeapon(WeaponData _data)
	{
		FuncBreakWeapon(_data);
	}

	/// <summary>
	/// レイキャストのバグがおきるので遅らせてセットする方法をとる
	/// </summary>
	IEnumerator DelayedSetter()
	{
		yield return new WaitForEndOfFrame();
		SetWeaponSetter();
	}

	/// <summary>
	/// Removes a weapon from every structure that placement touched. _destroy is false for drops,
	/// so the object stays in the world.
	/// </summary>
	private void FuncBreakWeapon(WeaponData _data, bool _destroy = true)
	{
		if (_data)
		{
			// 壊れる兵器
			m_HaveWeapon[_data.m_SettingIndexY, _data.m_SettingIndexX] = 0;
			// Setters are refreshed at the end of the frame here, while RcvSetWeapon refreshes
			// them immediately.
			StartCoroutine(DelayedSetter());
			SetWeaponBuff(_data.m_WeaponType, false);
			SetWeaponNum();

			// 対戦オンライン
			if (GameArchive.I.IsBattle)
			{
				MultiBattleMgr.I.SendBreakWeapon(_data.m_SettingIndexX, _data.m_SettingIndexY);
			}

			// 協力プレイオンライン
			if (GameArchive.I.IsCoop)
			{
				MultiCoopMgr.I.SendBreakWeapon(_data.m_SettingIndexX, _data.m_SettingIndexY);
			}

			// On boss stages, each broken weapon has an m_RateFindWeapon percent chance to spawn a
			// replacement at a random point inside the stage bounds.
			if (StageMgr.I.GetCurrentStageData.IsBossStage && UnityEngine.Random.Range(0f, 100f) <= m_RateFindWeapon)
			{
				Vector2 pos = new Vector2(Random.Range(StageMgr.I.StageMinPos.x, StageMgr.I.StageMaxPos.x), Random.Range(StageMgr.I.StageMinPos.y, StageMgr.I.StageMaxPos.y));
				StageMgr.I.SpawnWeapon(pos);
			}

			m_EquipedWeaponDataList.Remove(_data);

			if (_destroy)
			{
				Destroy(_data.gameObject);
			}
		}
	}

	/// <summary>
	/// Counts occupied cells minus one for the core, so a core plus 3 weapons gives 3.
	/// </summary>
	public void SetWeaponNum()
	{
		m_EquipedWeaponNum = 0;
		int max1 = m_HaveWeapon.GetLength(0);
		int max2 = m_HaveWeapon.GetLength(1);
		for (int i = 0; i < max1; i++)
		{
			for (int j = 0; j < max2; j++)
			{
				if (m_HaveWeapon[i, j] != 0)
				{
					m_EquipedWeaponNum++;
				}
			}
		}

		// play subtracted
		m_EquipedWeaponNum--;

		MainBinder.I.m_WeaponStats.UpdateSetStats();
	}

	/// <summary>
	/// Cycles a ring pool. Deactivating before moving means a bullet still in flight is recycled
	/// and re-enabled at the new spot once the pool wraps.
	/// </summary>
	public void ShotBullet(PLAYER_BULLET _type, Vector2 _pos, Quaternion _rotation)
	{
		BulletData data = m_BulletDataArray[(int)_type];

		data.m_BulletPool[data.m_Count].SetActive(false);
		data.m_BulletTransform[data.m_Count].position = _pos;
		data.m_BulletTransform[data.m_Count].rotation = _rotation;
		data.m_BulletPool[data.m_Count].SetActive(true);
		data.m_Count++;
		if(data.m_Count >= data.m_PoolNum)
		{
			data.m_Count = 0;
		}
	}

	public BulletData GetBulletData(PLAYER_BULLET _type)
	{
		return m_BulletDataArray[(int)_type];
	}

	/// <summary>
	/// Main and Zone always grant a card for a pirate kill. Voyage drops 20 bounty coins within ±10
	/// units and grants a card one time in three. A full card inventory cancels the card in every
	/// mode.
	/// </summary>
	private void KillPirate(Vector2 _pos)
	{
		bool isSpawn = false;
		if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
		{
			isSpawn = true;
		}
		else if (GameArchive.I.IsModeVoyage)
		{
			for (int i = 0; i < 20; i++)
			{
				Vector2 randomPos = new Vector2(_pos.x + Random.Range(-10f, 10f), _pos.y + Random.Range(-10f, 10f));
				I.SpawnMoney(EnemyNo.None, randomPos, CommonDefine.VOYAGE_BOUNTY_REWARD/20);
			}

			if(Random.Range(0f, 100f) <= 33f)
			{
				isSpawn = true;
			}
		}

		if(LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count >= CommonDefine.HAVE_MODULE_CARD_MAX)
		{
			if(GameArchive.I.RegionIsJapan())
			{
				UiMainPlayerLog.I.SetLog("モジュールカードハ\nコレ以上モテナイ！", 3);
			}
			else
			{
				UiMainPlayerLog.I.SetLog("Module Card is Full!", 3);
			}

			isSpawn = false;
		}

		if(isSpawn)
		{
			ModuleCard newCard = GameArchive.I.GenerateModuleCard();
			UiMainPlayerLog.I.SetLog("Got New Card!\n" + CommonDefine.GetModuleCardName(newCard.ModuleCardTypeNo, newCard.WeaponNo) + ":" + newCard.ModuleCardEffectValue, 3);
		}
	}

	public void RcvKillEnemy(EnemyNo _enemyNo, Vector2 _pos, bool _fromEnemyButton, bool _isMutation = false)
	{
		// 対戦中敵ボタン
		if(GameArchive.I.IsBattle && !_fromEnemyButton && CommonDefine.CanBecomeButton(_enemyNo))
		{
			// ２倍ストック
			int numEnemyButton = 1;
			if (m_DoubleStockRate > 0 && UnityEngine.Random.Range(0f, 100f) <= m_DoubleStockRate)
			{
				numEnemyButton = 2;
			}

			m_EnemyButtonArray[(int)_enemyNo].AddEnemy(numEnemyButton);
		}

		// elite
		bool isElite = CommonDefine.IsElite(_enemyNo);
		if (isElite)
		{
			if (GameArchive.I.IsModeZone)
			{
				// The gap between Zone offers grows with the elite count: interval = 3 + count /
				// 6, computed before the increment. At 5 the interval is 3 and the new count 6
				// gets an offer; at 11 it is 4 and 12 gets one. The first elite always does.
				int UsuallyDistance = 3;
				int wariDistance = ZoneScore / 6;
				UsuallyDistance += wariDistance;

				m_ZoneScore++;
				if(ZoneScore == 1 || ZoneScore % UsuallyDistance == 0)
				{
					UiUpgradeModule.I.AppearUpgradeModule(false);
				}

				StageMgr.I.ReduceZoneEliteTimer();
			}
			else
			{
				// Outside Zone, each elite kill offers an upgrade up to stage 40.
				if (CurrentStageNo <= 40)
				{
					UiUpgradeModule.I.AppearUpgradeModule(false);
				}
			}
		}

		// score
		bool coopGuest = false;
		// A coop guest adds no score locally; SetCoopGuestScore copies the host's totals instead.
		if(GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost)
		{
			coopGuest = true;
		}

		int getScore = CommonDefine.GetEnemyValue(_enemyNo);
		if(!coopGuest)
		{
			// score x 100 check
			if (m_DebugScorex100)
			{
				getScore *= 100;
			}

			getScore = (int)(getScore * CommonDefine.WHOLE_SCORE_RATE);

			if(_isMutation)
			{
				getScore *= CommonDefine.MUTANT_ENEMY_SCORE_RATE;
			}

			// On boss stages, regular enemies are worth half, truncated.
			if(StageMgr.I.GetCurrentStageData.IsBossStage && !CommonDefine.IsBoss(_enemyNo))
			{
				getScore = (int)(getScore * 0.5f);
			}

			// Modes without stage banking add straight to the main score with a 1.25 bonus, so 80
			// becomes 100 when m_AddScoreRate is 1. Other modes collect into the stage score for
			// StartUpdateScore.
			if (GameArchive.I.IsModeVoyage || GameArchive.I.IsModeTowardsTerra)
			{
				getScore = (int)(getScore * 1.25f * m_AddScoreRate);

				DirectAddMainScore(getScore);
			}
			else
			{
				m_StageScore += getScore;
				UpdateStageScore();
			}
		}

		// effect
		EffectMgr.I.PlayEffectEnemyDeath(_enemyNo, _pos, _isMutation);

		if (CommonDefine.IsBoss(_enemyNo))
		{
			LocalDataMgr.I.m_GameData.m_KillBossNum++;

			Handheld.Vibrate();

			// bossは強制的にfalse
			m_BossIsAllive = false;
			if(m_BossParams != null)
			{
				if(m_BossParams.Count > 0)
				{
					for(int i = 0;i < m_BossParams.Count; i++)
					{
						if(!m_BossParams[i])
						{
							m_BossIsAllive = true;
							break;
						}

						if(m_BossParams[i].m_Hp > 0)
						{
							m_BossIsAllive = true;
							break;
						}
					}
				}
				else
				{
					m_BossIsAllive = true;
				}
			}
			else
			{
				m_BossIsAllive = true;
			}

			// モードメインの場合、ボスステージ以外は無視
			if(GameArchive.I.IsModeMain)
			{
				if(!StageMgr.I.GetCurrentStageData.IsBossStage)
				{
					m_BossIsAllive = false;
				}
			}

			if(!m_BossIsAllive && GameArchive.I.IsModeTowardsTerra)
			{
				if(GameArchive.I.RegionIsJapan())
				{
					UiMainPlayerLog.I.SetLog("助カッタ！本当ニ アリガトウ！\nTERRAヘ帰還シテクレ", 4f);
				}
				else
				{
					UiMainPlayerLog.I.SetLog("Was saved! Thankyou!!\nReturn to Terra Hero", 4f);
				}
			}
			else
			{
				UiMainPlayerLog.I.SetLog("+" + getScore + " SCORE!", 3f);
			}

			DoMinSound(2f);
			SoundMgr.I.PlaySe(SeType.EnemyDeathBoss, 1, 1, 0);
			if(!GameArchive.I.IsModeTowardsTerra)
			{
				SpawnMoney(_enemyNo, _pos, 0, _isMutation);
			}
		}
		else
		{
			if (_enemyNo == EnemyNo.Pirate)
			{
				KillPirate(_pos);

				// vibration vip
				if (GameArchive.I.IsVibrate)
				{
					MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
				}
			}
			else if (_isMutation || isElite)
			{
				SpawnMoney(_enemyNo, _pos, 0, _isMutation);

				// vibration vip
				if (GameArchive.I.IsVibrate)
				{
					MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
				}
			}
			else
			{
				// vibration vip
				if(_enemyNo == EnemyNo.Rotater)
				{
					if(GameArchive.I.IsVibrate)
					{
						MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
					}
				}

				// Ordinary kills drop cash by chance. For example, 20 × 1.5 support × 1.5 cash
				// drone gives a 45 percent chance.
				if (UnityEngine.Random.Range(0f, 100f) < m_RateDropCash * m_AddRateDropCash * m_CashDroneRate)
				{
					SpawnMoney(_enemyNo, _pos, 0, _isMutation);
				}
			}

			if(_isMutation || isElite)
			{
				DoMinSound(1f);
				SoundMgr.I.PlaySe(SeType.EnemyDeathBoss, 1, 1, 0);
			}
			else if(!m_IsMinSound)
			{
				SoundMgr.I.PlaySe(SeType.EnemyDeathCommon, 1, 1, 0);
			}
			else
			{
				SoundMgr.I.PlaySe(SeType.EnemyDeathCommon, 0.2f, 1, 0);
			}
		}

		// draw selectable
		if(_isMutation || isElite)
		{
			// Mutation takes priority, so a mutant elite rolls at the mutant card rate.
			float upgradeModuleDropRate = 0;
			if(_isMutation)
			{
				upgradeModuleDropRate = CommonDefine.MUTANT_ENMEY_DROP_CARD_RATE;
			}
            else if(isElite)
			{
				upgradeModuleDropRate = CommonDefine.ELITE_ENMEY_DROP_CARD_RATE;
			}

			if(UnityEngine.Random.Range(0f, 100f) <= upgradeModuleDropRate)
			{
				if(LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count >= CommonDefine.HAVE_MODULE_CARD_MAX)
				{
					if(GameArchive.I.RegionIsJapan())
					{
						UiMainPlayerLog.I.SetLog("モジュールカードハ\nコレ以上モテナイ！", 3);
					}
					else
					{
						UiMainPlayerLog.I.SetLog("Module Card is Full!", 3);
					}
				}
				else
				{
					ModuleCard newCard = GameArchive.I.GenerateModuleCard();
					string moduleValue = newCard.ModuleCardEffectValue.ToString();
					// A card with value 0 is shown with "-" instead of a number.
					if(newCard.ModuleCardEffectValue == 0)
					{
						moduleValue = "-";
					}
					UiMainPlayerLog.I.SetLog("Got New Card!\n" + CommonDefine.GetModuleCardName(newCard.ModuleCardTypeNo, newCard.WeaponNo) + ":" + moduleValue , 3);
				}
			}
		}
	}

	public void PlayShotSound(WEAPON_TYPE _type)
	{
		SeType type = SeType.None;
		switch (_type)
		{
			// Unlisted weapon types fall through to the single-shot sound; Way3 shares the
			// double-shot sound.
			default:
			case WEAPON_TYPE.SingleShot:
				type = SeType.ShotSingle;
				break;
			case WEAPON_TYPE.DubbleShot:
				type = SeType.ShotDouble;
				break;
			case WEAPON_TYPE.Penetrate:
				type = SeType.ShotPenetrate;
				break;
			case WEAPON_TYPE.Laser:
				type = SeType.ShotLaser;
				break;
			case WEAPON_TYPE.ShotGun:
				type = SeType.ShotShotGun;
				break;
			case WEAPON_TYPE.Way3:
				type = SeType.ShotDouble;
				break;
			case WEAPON_TYPE.Missile:
				type = SeType.ShotMissile;
				break;
			case WEAPON_TYPE.BouncyShot:
				type = SeType.ShotBouncy;
				break;
			case WEAPON_TYPE.Cannon:
				type = SeType.ShotCannon;
				break;
			case WEAPON_TYPE.Gatling:
				type = SeType.ShotGatling;
				break;
		}

		if (m_IsMinSound)
		{
			SoundMgr.I.PlaySe(type, 0.2f, 1, 0);
		}
		else
		{
			SoundMgr.I.PlaySe(type, 1, 1, 0);
		}
	}

	/// <summary>
	/// Shows the battle opponent's bomb: it grows to their range in 0.3 s, holds for their bomb
	/// time in scaled time, then shrinks.
	/// </summary>
	public void UseOtherBomb()
	{
		SoundMgr.I.PlaySe(SeType.StageBomb, 1, 1, 0);
		m_OtherBombTransf.position = MultiBattleMgr.I.OtherPlayerTransf.position;
		m_OtherBombTransf.DOScale(MultiBattleMgr.I.m_OtherBombRate, 0.3f).OnComplete(()=>
		{
			DG.Tweening.DOVirtual.DelayedCall(MultiBattleMgr.I.m_OtherBombTime, () =>
			{
				m_OtherBombTransf.DOScale(0, 0.3f);
			}).SetUpdate(false);

		});
	}

	/// <summary>
	/// The coop partner's bomb uses its own StageBomb at the partner's position, sized from the
	/// range they sent.
	/// </summary>
	public void WingmanUsedBomb()
	{
		NegativeEffect();
		DoMinSound(1f);
		SoundMgr.I.PlaySe(SeType.UseBomb, 1, 1, 0);

		m_WingmansBombTransf.position = MultiCoopMgr.I.OtherPlayerTransf.position;
		m_WingmansBombTransf.localScale = Vector3.one * MultiCoopMgr.I.m_OtherBombRate;

		m_WingmansBomb.gameObject.SetActive(true);
		m_WingmansBomb.SetBomb();
		m_WingmansBomb.RcvActivateBomb();
	}

	public void RcvUseBomb()
	{
		// A bomb is refused while one is active, with none left, outside Gaming, or under the
		// sealing buff; the refusal plays the no-action sound.
		if (m_IsUsingBomb || m_BombNum <= 0 || (!MainFlow.I.IsCurrentState(MainFlow.State.Gaming)) || BuffMgr.I.m_BuffSealedUseBomb)
		{
			SoundMgr.I.PlaySe(SeType.Button_NoAct, 1, 1, 0);
			return;
		}

		if (GameArchive.I.IsVibrate)
		{
			MMVibrationManager.Haptic(HapticTypes.Failure);
		}

		m_BombNum--;

		// for other
		if(GameArchive.I.IsBattle)
		{
			MultiBattleMgr.I.SendBombNum(m_BombNum, true);
		}

		if(GameArchive.I.IsCoop)
		{
			MultiCoopMgr.I.SendBombNum(m_BombNum, true);
		}

		m_IsUsingBomb = true;
		m_SieldTranf.gameObject.SetActive(true);
		UpdateBombText();

		DoMinSound(1f);
		SoundMgr.I.PlaySe(SeType.UseBomb, 1, 1, 0);

		if(GameArchive.I.IsCoop)
		{
			// A coop guest only sends the request, and its shield and no-damage state end after
			// m_BombTime; the local bomb object is not used on the guest.
			if(!MultiCoopMgr.I.IsHost)
			{
				MultiCoopMgr.I.SendUseBomb();

				// finish
				DG.Tweening.DOVirtual.DelayedCall(m_BombTime, () =>
				{
					PlayerBombEnd();
				});

				return;
			}
			else
			{
				MultiCoopMgr.I.SendHostUseBomb();
			}
		}

		m_BombTransf.position = MainBinder.I.m_PlayerTransf.position;
		m_BombTransf.localScale = Vector3.one*m_BombRange;

		m_PlayerBomb.gameObject.SetActive(true);
		m_PlayerBomb.SetBomb();
		m_PlayerBomb.RcvActivateBomb();

		NegativeEffect();

		// Damage stays blocked for the bomb's duration; PlayerBombEnd clears it and EndNoDamage
		// leaves it while m_IsUsingBomb is set.
		m_IsNoDamage = true;
	}

	public float NegativeProp
	{
		get{return m_NegativeFilterProp;}
		// Each assignment pushes the value to the material's "_Glow" float, which is what makes
		// tweening this property animate the filter.
		set
		{
			m_NegativeFilterProp = value;
			m_NegativeMaterial.SetFloat("_Glow", m_NegativeFilterProp);
		}
	}

	/// <summary>
	/// Flashes the negative filter from full to none over 0.7 s linearly, then turns the filter
	/// off.
	/// </summary>
	public void NegativeEffect()
	{
		MainBinder.I.m_NegativeFilter.enabled = true;
		NegativeProp = 1f;
		DOTween.To((float prop) =>
		{
			NegativeProp = prop;
		}, 1f, 0f, 0.7f).SetEase(Ease.Linear).OnComplete(()=>
		{
			MainBinder.I.m_NegativeFilter.enabled = false;
		});
	}

	public void ReverseNegative()
	{
		NegativeProp = 1f;
		MainBinder.I.m_NegativeFilter.enabled = true;
	}

	/// <summary>
	/// Drops time to 0.6 and eases Time.timeScale back to 1 over 3 s. The tween runs in unscaled
	/// time so the slowdown it creates does not slow it down.
	/// </summary>
	private void BombTimeScale()
	{
		SelnobexTime.SetTimeScale(0.6f);

		DOTween.To(() => Time.timeScale, (float scale) =>
		{
			Time.timeScale = scale;
		}, 1f, 3f).SetEase(Ease.InQuart).SetUpdate(true);
	}

	public void PlayerBombEnd()
	{
		m_SieldTranf.gameObject.SetActive(false);
		m_IsUsingBomb = false;
		m_IsNoDamage = false;
		m_BombTransf.gameObject.SetActive(false);
	}

	/// <summary>
	/// Ducks music and ambience for _time real seconds. A call made while already ducked does
	/// nothing, so it neither extends nor restarts the current duck.
	/// </summary>
	public void DoMinSound(float _time)
	{
		if(m_IsMinSound)
		{
			return;
		}

		m_IsMinSound = true;
		SoundMgr.I.FadeVolOffBgmAndEnv(0.2f, 0.1f);
		DG.Tweening.DOVirtual.DelayedCall(_time, () =>
		{
			SoundMgr.I.FadeRePlayBgmAndEnv(1f);
			m_IsMinSound = false;
		}).SetUpdate(true);
	}

	public void SpawnMoney(EnemyNo _enemyNo, Vector2 _pos, int _val = 0, bool _isMutation = false)
	{
		// The coin value is an explicit value or the enemy value / 10; bosses are fixed at 800 and
		// mutants are multiplied after that.
		int val = 0;
		if(_val > 0)
		{
			val = _val;
		}
		else
		{
			val = CommonDefine.GetEnemyValue(_enemyNo)/10;
		}

		if(CommonDefine.IsBoss(_enemyNo))
		{
			val = 800;
		}

		if(_isMutation)
		{
			val *= CommonDefine.MUTANT_ENEMY_SCORE_RATE;
		}

		int loopNum = 1;
		// Large values are split into coins of about 20: 800 gives 40 coins of 20, and 130 gives 6
		// coins of 21 (total 126, lost to integer division).
		if(val > 50)
		{
			loopNum = val / 20; // 20kづつ出す
			val /= loopNum;
		}

		// Coin size follows its value: 20 gives a scale of 2.
		float sizeRate = val / 10F;

		float rotate = Random.Range(0, 90);
		for(int i = 0;i < loopNum; i++)
		{
			if(loopNum > 1)
			{
				Vector2 randomPos = new Vector2(Random.Range(-5f, 5f), Random.Range(-5f, 5f));
				m_MoneyPoolTransf[m_MoneyCount].position = _pos + randomPos;
			}
			else
			{
				m_MoneyPoolTransf[m_MoneyCount].position = _pos;
			}

			m_MoneyPoolTransf[m_MoneyCount].localRotation = Quaternion.Euler(0, 0, rotate);
			m_MoneyPoolTransf[m_MoneyCount].localScale = Vector3.one*sizeRate;//SpriteRendererが透明なのでタイミングよくみえない
			m_MoneyPoolTransf[m_MoneyCount].gameObject.SetActive(true);

			m_MoneyCount++;
			if (m_MoneyCount >= m_MoneyPoolTransf.Length)
			{
				m_MoneyCount = 0;
			}
		}
	}

	public void DeleteMoney()
	{
		int total = m_MoneyPoolTransf.Length;
		for (int i = 0; i < total; i++)
		{
			if(m_MoneyPoolTransf[i].gameObject.activeSelf)
			{
				m_MoneyPoolTransf[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Disables the collider at once so the coin cannot be collected again during its 0.75 s spin.
	/// It is re-enabled and the coin deactivated at the end, ready for reuse from the pool.
	/// </summary>
	public void GetMoney(int _value, Collider2D _coll)
	{
		_coll.enabled = false;

		if(!m_IsMinSound)
		{
			SoundMgr.I.PlaySe(SeType.GetCash, 1, 1, 0);
		}
		else
		{
			SoundMgr.I.PlaySe(SeType.GetCash, 0.2f, 1, 0);
		}

		// Multipliers apply in order, each truncated: 21 in coop with a partner gives 26, and on
		// HellsVoyager that becomes 31.
		if(IsCoopAndHaveWing)
		{
			_value = (int)(_value*1.25f);
		}

		// debug
		if(m_DebugMoneyx100)
		{
			_value *= 100;
		}

		switch (GameArchive.I.CurrentDifficulty)
		{
			case DIFFICULTY.SpaceTrucker:
				_value = (int)(_value * 0.8f);
				break;
			case DIFFICULTY.GaracticAce:
				_value = (int)(_value * 1.1f);
				break;
			case DIFFICULTY.HellsVoyager:
				_value = (int)(_value * 1.2f);
				break;
		}

		m_Cash += _value;
		UpdateMoney();

		Transform taget = _coll.transform;

		taget.DOKill();
		//pos
		taget.DOMoveZ(-5f, 0.75f);

		// rotate
		taget.DOBlendableLocalRotateBy(new Vector3(0, 0, 720), 0.75f, RotateMode.FastBeyond360).OnComplete(()=>
		{
			_coll.gameObject.SetActive(false);
			_coll.enabled = true;
		});
	}

	private void UpdateStageScore()
	{
		m_StageScoreText.text = m_StageScore.ToString();
	}

	public void DirectAddMainScore(int _value)
	{
		m_Score += _value;
		m_ScoreText.text = m_Score.ToString();
	}

	/// <summary>
	/// Banks the stage score at a stage change and animates the totals. Stage 1 is skipped because
	/// no earlier stage exists to bank.
	/// </summary>
	public void StartUpdateScore()
	{
		// ステージ１はスキップ
		if(m_CurrentStageNo <= 1)
		{
			return;
		}

		if(GameArchive.I.IsCoop && MultiCoopMgr.I.IsHost)
		{
			MultiCoopMgr.I.m_CurrentCoopStageData.PreScore = m_Score;
			MultiCoopMgr.I.m_CurrentCoopStageData.StageScore = m_StageScore;
		}

		// Set before the reset so the stage-score display starts from the old value and tweens
		// down to 0.
		TempStageScore = m_StageScore;

		// For example, a stage score of 1000 with rate 1.3 and score rate 1.1 adds 1430.
		m_Score += (int)(m_StageScore * m_StageRate * m_AddScoreRate);
		m_StageScore = 0;

		int rgLeftRight = -1;
		if(Random.Range(0, 2) == 1)
		{
			rgLeftRight = 1;
		}

		if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
		{
			if(GameArchive.I.IsModeZone)
			{
				// Zone's popup shows the elite count and switches to rainbow once it beats the
				// mode's high score; Main mode's popup text comes from the TempScore setter.
				m_DirectScoreText.text = m_ZoneScore.ToString();

				if (m_ZoneScore > m_CurrentModeHighscore && !m_DirectScoreRainbow.enabled)
				{
					m_DirectScoreText.color = Color.white;
					m_DirectScoreRainbow.enabled = true;
				}
			}
			m_DirectScoreText.transform.localScale = new Vector3(0f, 0f, 1f);
			m_DirectScoreCanvasG.alpha = 1f;
			m_DirectScoreTransf.gameObject.SetActive(true);
			m_DirectScoreTransf.DOKill();
			m_DirectScoreTransf.rotation = Quaternion.Euler(0f, 0f, 50f*rgLeftRight);
			m_DirectScoreText.transform.DOScale(1f, 2f).SetEase(Ease.Linear).SetUpdate(true);
			// The popup starts tilted 50° to a random side and turns back 60° while growing for 2
			// s. It then fades and scales to 10 over 0.5 s and hides itself. All of it runs in
			// unscaled time.
			m_DirectScoreTransf.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -60f*rgLeftRight), 2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetUpdate(true).OnComplete(()=>
			{
				m_DirectScoreCanvasG.DOFade(0f, 0.5f).SetUpdate(true).SetEase(Ease.OutCubic);
				m_DirectScoreText.transform.DOScale(10f, 0.5f).SetUpdate(true).OnComplete(()=>
				{
					m_DirectScoreTransf.gameObject.SetActive(false);
				});
			});
		}

		DOTween.To(() => TempScore, (int score) =>
		{
			TempScore = score;
		}, m_Score, 1.5f).SetEase(Ease.Linear).SetUpdate(true);

		DOTween.To(() => TempStageScore, (int score) =>
		{
			TempStageScore = score;
		}, m_StageScore, 1.5f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(()=>
		{
		});
	}

	/// <summary>
	/// Rate = 1 + step × (stage - 1), where the step depends on the mode and difficulty. For
	/// example, GaracticAce on stage 6 gives 1 + 0.2 × 5 = 2.0, and battle on stage 11 gives 1.5.
	/// Difficulties not listed keep the previous rate.
	/// </summary>
	public void UpdateStageRate()
	{
		// ver 2.0.0 倍率を変更
		if(CurrentStageNo == 1)
		{
			m_StageRate = 1.0f;
		}
		else if(GameArchive.I.IsBattle)
		{
			m_StageRate = 1.0f + 0.05f*m_CurrentStageNo - 0.05f;
		}
		else
		{
			switch (GameArchive.I.CurrentDifficulty)
			{
				case DIFFICULTY.StarFighter:
					m_StageRate = 1.0f + 0.1f * m_CurrentStageNo - 0.1f;
					break;
				case DIFFICULTY.GaracticAce:
					m_StageRate = 1.0f + 0.2f * m_CurrentStageNo - 0.2f;
					break;
				case DIFFICULTY.HellsVoyager:
					m_StageRate = 1.0f + 0.7f * m_CurrentStageNo - 0.7f;
					break;
			}
		}

		// Floors to two decimals, for example 1.456 to 1.45.
		m_StageRate = (m_StageRate*100);
		m_StageRate = Mathf.Floor(m_StageRate);
		m_StageRate = m_StageRate/100;

		UpdateScoreRateText();
	}

	private void UpdateScoreRateText()
	{
		if(m_AddScoreRate > 1)
		{
			// Shows both factors, such as "1.5 x 1.2", once a card has raised the score rate.
			m_StageRateText.text = (m_StageRate) + " x " + m_AddScoreRate;
		}
		else
		{
			m_StageRateText.text = m_StageRate.ToString();
		}
	}

	private void UpdateMoney()
	{
		m_CashText.text = m_Cash.ToString();
	}

	private void UpdateBombText()
	{
		m_BombNumText.text = m_BombNum.ToString();
	}

	/// <summary>
	/// Both the player and every live weapon are tested against the enemy's radius; a negative gap
	/// means overlap. The radius is scaled for mutants only in the player test.
	/// </summary>
	public void CheckTriggerEnter(EnemyCommonParam _enemyParam)
	{
		if(m_PlayerMuteki)
		{
			return;
		}

		float timeRepairDis = 0f;
		float dis = 0f;
		if(_enemyParam.m_IsMutation)
		{
			dis = Vector2.Distance(PlayerControler.I.GetPlayerTransf.position, _enemyParam.m_ThisTransf.position) - _enemyParam.m_Hankei * CommonDefine.ENEMY_MUTANT_SIZE;
		}
		else
		{
			dis = Vector2.Distance(PlayerControler.I.GetPlayerTransf.position, _enemyParam.m_ThisTransf.position) - _enemyParam.m_Hankei;
		}

		if (dis < 0)
		{
			RcvPlayerMiss();
		}

		// Enemies farther than this from the player cannot reach any weapon, so the per-weapon
		// loop is skipped.
		if(dis > m_DistanceMaxEnemyAndWeapon)
		{
			return;
		}

		if(I.m_NoWeaponDamage)
		{
			return;
		}

		if(m_NoWeaponDamage)
		{
			return;
		}

		// i is the count at the start. When a weapon breaks, RcvBreakWeapon removes it, and j--
		// re-checks the element that slid into its index; the guard below stops once the shrunken
		// list runs out.
		for (int i = m_EquipedWeaponDataList.Count, j = 0; j < i; j++)
		{
			if(m_IsNoDamage)
			{
				continue;
			}

			if(j >= m_EquipedWeaponDataList.Count)
			{
				break;
			}

			if (m_EquipedWeaponDataList[j].m_Hp <= 0)
			{
				continue;
			}

			if(m_EquipedWeaponDataList[j].m_NoDamageRemain > 0)
			{
				continue;
			}

			dis = Vector2.Distance(m_EquipedWeaponDataList[j].m_Transf.position, _enemyParam.m_ThisTransf.position) - _enemyParam.m_Hankei;

			if (dis < 0)
			{
				// Starts a no-damage window for that weapon, which UpdateTimer counts down, so one
				// enemy cannot drain several HP in successive checks.
				m_EquipedWeaponDataList[j].m_NoDamageRemain = CommonDefine.TIME_NODAMAGE_WEAPON;
				SoundMgr.I.PlaySe(SeType.WeaponDamage, 1, 1, 0);
				m_EquipedWeaponDataList[j].m_Hp--;
				EffectMgr.I.PlayEffect(MAIN_EFFECT.HitDamageWeapon, m_EquipedWeaponDataList[j].m_Transf.position);

				if (m_EquipedWeaponDataList[j].m_WeaponType == WEAPON_TYPE.Armor)
				{
					// アーマーは武器が被弾する度に跳ね返りダメージを与える
					_enemyParam.Damage(GetWeaponsDamage(WEAPON_TYPE.Armor));
				}

				// break
				if (m_EquipedWeaponDataList[j].m_Hp <= 0)
				{
					RcvBreakWeapon(m_EquipedWeaponDataList[j]);
					j--;
				}
				else
				{
					float setColorAlpha = 1;
					if(m_EquipedWeaponDataList[j].m_WeaponType == WEAPON_TYPE.Armor)
					{
						// Fades the weapon with remaining HP: Armor is measured against its
						// Value02, others against WeaponsDurability. With durability 3, 2 HP gives
						// an alpha of 0.67.
						setColorAlpha = m_EquipedWeaponDataList[j].m_Hp/GetValue02(m_EquipedWeaponDataList[j].m_WeaponType);
					}
					else
					{
						setColorAlpha = (float)m_EquipedWeaponDataList[j].m_Hp/(float)CommonDefine.WeaponsDurability;
					}

					m_EquipedWeaponDataList[j].m_SpriteR.color = new Vector4(1, 1, 1, setColorAlpha);
				}
			}
		}
	}

	/// <summary>
	/// Drops a weapon with exactly 1 HP, or with 2 HP if none has 1, chosen at random. It stays in
	/// the world under the stage parent, on layer 0 with its money sensor off.
	/// </summary>
	public void PushDropWeapon()
	{
		if(!MainFlow.I.IsGaming || MainFlow.I.IsGuestMissing)
		{
			SoundMgr.I.PlaySe(SeType.Button_NoAct, 1, 1, 0);
			return;
		}

		List<int> canDropWeaponList = new List<int>();
		for (int i = 0; i < m_EquipedWeaponDataList.Count; i++)
		{
			if(m_EquipedWeaponDataList[i].m_Hp == 1)
			{
				canDropWeaponList.Add(i);
			}
		}

		if(canDropWeaponList.Count <= 0)
		{
			for (int i = 0; i < m_EquipedWeaponDataList.Count; i++)
			{
				if (m_EquipedWeaponDataList[i].m_Hp == 2)
				{
					canDropWeaponList.Add(i);
				}
			}
		}

		if (canDropWeaponList.Count <= 0)
		{
			SoundMgr.I.PlaySe(SeType.Button_NoAct);
			return;
		}

		SoundMgr.I.PlaySe(SeType.DropWeapon, 1, 1, 0);

		int randomIndex = UnityEngine.Random.Range(0, canDropWeaponList.Count);
		WeaponData data1 = m_EquipedWeaponDataList[canDropWeaponList[randomIndex]];
		data1.transform.SetParent(StageMgr.I.m_WeaponParent);
		data1.m_MoneySensor.enabled = false;
		data1.gameObject.layer = 0;

		FuncBreakWeapon(data1, false);
	}

	public void DropSingleShot(int _num)
	{
		int dropNum = _num;
		// Drops SingleShot weapons starting with the lowest HP, 1 through 4; those with 5 or more
		// HP are never dropped.
		for (int s = 1; s < 5; s++)
		{
			for (int i = 0; i < m_EquipedWeaponDataList.Count; i++)
			{
				if(dropNum > 0)
				{
					if (m_EquipedWeaponDataList[i].m_Hp == s)
					{
						if(m_EquipedWeaponDataList[i].m_WeaponType == WEAPON_TYPE.SingleShot)
						{
							dropNum--;
							WeaponData data1 = m_EquipedWeaponDataList[i];
							data1.transform.SetParent(StageMgr.I.m_WeaponParent);
							// FuncBreakWeapon removes the entry from the list, so the element that
							// slides into this index is checked next.
							FuncBreakWeapon(data1, false);
							i--;
						}
					}
				}
				else
				{
					break;
				}
			}
		}

		// The drop sound plays only if at least one weapon was dropped.
		if(dropNum != _num)
		{
			SoundMgr.I.PlaySe(SeType.DropWeapon, 1, 1, 0);
		}
		else
		{
			SoundMgr.I.PlaySe(SeType.Button_NoAct);
		}
	}

	public void RcvPlayerMiss()
	{
		if(m_IsNoDamage)
		{
			return;
		}

		if(m_PlayerMuteki)
		{
			return;
		}

		// With auto bomb, a hit that would cost a life fires a bomb instead when one can be used,
		// and the bomb's no-damage state then covers the player.
		if(m_AutoBomb && m_BombNum > 0 && MainFlow.I.IsCurrentState(MainFlow.State.Gaming) && !BuffMgr.I.m_BuffSealedUseBomb)
		{
			RcvUseBomb();
			return;
		}

		// vibrate
		if (GameArchive.I.IsVibrate)
		{
			MMVibrationManager.Haptic(HapticTypes.Success);
		}

		// 協力プレイ中ゲスト死亡
		if(GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost)
		{
			// まず何回打たれても無効
			m_PlayerRemain++;

			// 移動を解除する
			PlayerControler.I.RcvMoveRelease();
		}

		m_PlayerRemain--;
		m_IsNoDamage = true;
		MainBinder.I.m_PlayerSpriteObj.SetActive(false);

		if(!m_IsMinSound)
		{
			DoMinSound(1.5f);
		}

		if (m_PlayerRemain < 0)
		{
			if(GameArchive.I.IsBattle)
			{
				MultiBattleMgr.I.PlayerDead();
				m_BattleResult = BATTLE_RESULT.Lose;
			}

			EffectMgr.I.PlayEffect(MAIN_EFFECT.PlayerDeath, PlayerControler.I.GetPlayerTransf.position);

			// 復活ボタン
			bool resurrection = false;
			// Resurrection needs the once-per-run flag. In Voyage or Terra the enemy HP rate must
			// be above 1; elsewhere the stage must be 3 or later with the dock tutorial done.
			// Battle never offers it.
			if(!GameArchive.I.IsBattle)
			{
				if(GameArchive.I.IsModeVoyage || GameArchive.I.IsModeTowardsTerra)
				{
					if(m_CanResurrection && StageMgr.I.EnemyHpRate > 1)
					{
						resurrection = true;
					}
				}
				else
				{
					if(m_CanResurrection && CurrentStageNo >= 3 && LocalDataMgr.I.m_TutorialData.m_TutoDock)
					{
						resurrection = true;
					}
				}
			}

			if(resurrection)
			{
				m_CanResurrection = false;

				if(GameArchive.I.IsCoop && MultiCoopMgr.I.IsHost)
				{
					// 復活中
					MultiCoopMgr.I.PlayerMissed();
				}

				MainFlow.I.ChangeState(MainFlow.State.WcallResurrect);
			}
			else
			{
				if(GameArchive.I.IsCoop && MultiCoopMgr.I.IsHost)
				{
					MultiCoopMgr.I.PlayerDead();
				}

				MainFlow.I.ChangeState(MainFlow.State.Result);
			}
		}
		else
		{
			if(GameArchive.I.IsBattle)
			{
				MultiBattleMgr.I.PlayerMissed();
				MultiBattleMgr.I.SendRemain();
			}

			if(GameArchive.I.IsCoop)
			{
				MultiCoopMgr.I.PlayerMissed();
				MultiCoopMgr.I.SendRemain();
			}

			EffectMgr.I.PlayEffect(MAIN_EFFECT.PlayerMiss, PlayerControler.I.GetPlayerTransf.position);

			MainBinder.I.m_PlayerHp.text = m_PlayerRemain.ToString();

			DG.Tweening.DOVirtual.DelayedCall(1.5f, () =>
			{
				SoundMgr.I.PlaySe(SeType.ComeBack, 1, 1, 0);
			});

			// The player returns after 2.5 s, or 5 s for a coop guest, whose miss state is
			// separate.
			float time = 2.5f;
			if(GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost)
			{
				time = 5f;
				MainFlow.I.ChangeState(MainFlow.State.CoopGuestMiss);

				DG.Tweening.DOVirtual.DelayedCall(time, () =>
				{
					ComeBackPlayer();
				});
			}
			else
			{
				MainFlow.I.ChangeState(MainFlow.State.Miss);

				DG.Tweening.DOVirtual.DelayedCall(time, () =>
				{
					ComeBackPlayer();
				});
			}
		}
	}

	/// <summary>
	/// Restores every weapon under the weapon parent, adds a bomb without the clamp and sets lives
	/// to 0, so the next hit ends the run. The player returns after 1 s.
	/// </summary>
	public void AfterWatchAdComeBack()
	{
		//全回復
		foreach(Transform childTransf in m_WeaponParent)
		{
			WeaponData data = childTransf.GetComponent<WeaponData>();
			if(data)
			{
				data.RestoreHp(-1);
			}
		}

		//ボム追加
		m_BombNum++;
		UpdateBombText();

		m_PlayerRemain = 0;

		EffectMgr.I.PlayEffect(MAIN_EFFECT.ResurrectComeBack, PlayerControler.I.GetPlayerTransf.position);
		SoundMgr.I.PlaySe(SeType.ComeBack, 1, 1, 0);
		MainFlow.I.ChangeState(MainFlow.State.Miss);

		DG.Tweening.DOVirtual.DelayedCall(1f, () =>
		{
			ComeBackPlayer();
		});
	}

	public void RcvDebug(MainDebug _type)
	{
		switch(_type)
		{
			case MainDebug.AddRemain:
				m_PlayerRemain++;
				MainBinder.I.m_PlayerHp.text = m_PlayerRemain.ToString();
				break;
			case MainDebug.ManyWeapon:
				m_DebugManyWeapon = true;
				break;
			case MainDebug.Score_x100:
				m_DebugScorex100 = true;
				break;
			case MainDebug.Money_x100:
				m_DebugMoneyx100 = true;
				break;
		}
	}

	private void ComeBackPlayer()
	{
		// The player may have reached the result screen during the respawn delay; returning then
		// must not switch the state back to Gaming.
		if(MainFlow.I.IsCurrentState(MainFlow.State.Result))
		{
			return;
		}

		if(GameArchive.I.IsBattle)
		{
			MultiBattleMgr.I.PlayerComeBack();
		}

		if(GameArchive.I.IsCoop)
		{
			MultiCoopMgr.I.PlayerComeBack();
		}

		m_SieldTranf.gameObject.SetActive(true);
		MainFlow.I.ChangeState(MainFlow.State.Gaming);

		MainBinder.I.m_PlayerSpriteObj.SetActive(true);
		if (m_PlayerRemain == 0)
		{
			SoundMgr.I.PlaySe(SeType.Alarm, 1, 1, 0);
		}

		// nodama　check
		DG.Tweening.DOVirtual.DelayedCall(CommonDefine.TIME_NO_DAMAGE + m_AddTimetoShield, () =>
		{
			EndNoDamage();
		}).SetUpdate(false);
	}

	private void EndNoDamage()
	{
		// A bomb still running keeps damage blocked; only the shield visual is hidden.
		if(!m_IsUsingBomb)
		{
			m_IsNoDamage = false;
		}

		m_SieldTranf.gameObject.SetActive(false);
	}

	public void ActivteStageItemEffect(Vector2 _pos)
	{
		// Each item effect is equally likely, since all values of the enum are in the range.
		ITEM_EFFECT effect = (ITEM_EFFECT)Random.Range(0, System.Enum.GetValues(typeof(ITEM_EFFECT)).Length);
		string getItemText = string.Empty;
		switch (effect)
		{
			case ITEM_EFFECT.AddBomb:
				AddBomb(1);

				if(GameArchive.I.IsBattle)
				{
					MultiBattleMgr.I.SendBombNum(m_BombNum);
				}

				if(GameArchive.I.IsCoop)
				{
					MultiCoopMgr.I.SendBombNum(m_BombNum);
				}

				getItemText = "+ BOMB!";
				break;
			case ITEM_EFFECT.AddCash:
				// Cash is 300 + 50 × (1..6), which gives 350 to 600.
				int cash = 300 + Random.Range(1, 7)*50;
				m_Cash = m_Cash + cash;
				UpdateMoney();
				getItemText = "+" + cash + " CASH!";
				break;
			case ITEM_EFFECT.AddScore:
				// Score grows with the stage: stage 5 gives 9000.
				int score = 4000+1000*CurrentStageNo;
				if (GameArchive.I.IsModeVoyage || GameArchive.I.IsModeTowardsTerra)
				{
					DirectAddMainScore(score);
				}
				else
				{
					m_StageScore += score;
					UpdateStageScore();
				}
				getItemText = "+" + score + " SCORE!";
				break;
			case ITEM_EFFECT.Repair:
				foreach(Transform childTransf in m_WeaponParent)
				{
					WeaponData data = childTransf.GetComponent<WeaponData>();
					if(data)
					{
						data.RestoreHp(1);
					}
				}
				getItemText = "REPAIR!";
				break;
			case ITEM_EFFECT.SpawnWeapon:
				StageMgr.I.SpawnWeapon(_pos);
				getItemText = "FIND WEAPON!";
				break;
			case ITEM_EFFECT.WeaponSlot:
				m_MaxEquipWeapon += 2;
				getItemText = "+2 SLOT!";
				MainBinder.I.m_WeaponStats.UpdateSetStats();
				break;
			case ITEM_EFFECT.AddDrone:
				getItemText = "+ DRONE!";
				SetDroneButton(1);

				if(GameArchive.I.IsBattle)
				{
					MultiBattleMgr.I.SendDroneNum();
				}

				if(GameArchive.I.IsCoop)
				{
					MultiCoopMgr.I.SendDroneNum();
				}
				break;
		}

		SoundMgr.I.PlaySe(SeType.BreakStageItem, 1, 1, 0);
		SoundMgr.I.PlaySe(SeType.GetStageItem, 1, 1, 0);
		DoMinSound(1);
		UiMainPlayerLog.I.SetLog(getItemText, 3f);
	}

	public void AddBomb(int _num)
	{
		// Keeps the bomb count within 0..10.
		m_BombNum += _num;
		m_BombNum = Mathf.Clamp(m_BombNum, 0, 10);
		UpdateBombText();
	}

	public void SetDrone(DRONE_TYPE _type)
	{
		// A coop guest does not spawn the drone; it sends a request and its drone count instead.
		if(GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost)
		{
			SoundMgr.I.PlaySe(SeType.SetWeaponPowerUp, 1, 1, 0);
			MultiCoopMgr.I.SendUseDrone((int)_type);
			MultiCoopMgr.I.SendDroneNum();
			return;
		}

		Vector2 playerPos = PlayerControler.I.GetPlayerTransf.position;

		// The drone starts at the player, facing the player's rotation, with the upgrade's effect
		// strength.
		GameObject clone = Instantiate(m_DroneDataArray[(int)_type].Prefab, playerPos, Quaternion.identity, StageMgr.I.m_WeaponParent);
		clone.transform.rotation = PlayerControler.I.GetPlayerRotaTransf.rotation;
		DroneData cloneD = clone.GetComponent<DroneData>();
		if(cloneD)
		{
			cloneD.StartDrone(m_DroneEffect);
		}
		else
		{
			Destroy(clone);
		}

		// broadcast
		if(GameArchive.I.IsBattle)
		{
			MultiBattleMgr.I.SendDroneNum();
		}

		if(GameArchive.I.IsCoop)
		{
			MultiCoopMgr.I.SendDroneNum();
		}
	}

	public void WingmanUsedDrone(int _droneTypeNo)
	{
		Vector2 playerPos = MultiCoopMgr.I.OtherPlayerTransf.position;

		// Ignores drone numbers outside the prefab table received from the partner.
		if(_droneTypeNo >= m_DroneDataArray.Length)
		{
			return;
		}

		GameObject clone = Instantiate(m_DroneDataArray[_droneTypeNo].Prefab, playerPos, Quaternion.identity, StageMgr.I.m_WeaponParent);
		DroneData cloneD = clone.GetComponent<DroneData>();
		if(cloneD)
		{
			cloneD.StartDrone(m_DroneEffect);
		}
		else
		{
			Destroy(clone);
		}
	}

	public void FuncDrone(DroneData _data)
	{
		SoundMgr.I.PlaySe(SeType.SetWeaponPowerUp, 1, 1, 0);
		switch (_data.m_DroneType)
		{
			case DRONE_TYPE.Decoy:
				m_CurrentDecoyDrone = _data;
				m_EnemyTargetTransf = _data.transform;
				break;
			case DRONE_TYPE.Cash:
				UiMainPlayerLog.I.SetLog("CASH RUSH!", 3f);
				m_CurrentCashDrone = _data;
				m_CashDroneRate = 1.5f;
				break;
			case DRONE_TYPE.Repair:
				SoundMgr.I.PlaySe(SeType.GetStageItem, 1, 1, 0);
				// The number of weapons repaired scales with the drone effect: an effect of 1.5
				// gives (int)7.5 = 7.
				int repairedNum = (int)(5f*m_DroneEffect);
				RepairWeapon(repairedNum);
				break;
		}
	}

	/// <summary>
	/// Repairs by 1 the first _num weapons in list order that have HP below 3.
	/// </summary>
	public void RepairWeapon(int _num)
	{
		SoundMgr.I.PlaySe(SeType.Rescue, 1, 1, 0);
		int repaireNum = 0;
		for(int i = 0;i < m_EquipedWeaponDataList.Count;i++)
		{
			if(repaireNum < _num && m_EquipedWeaponDataList[i].m_Hp < 3)
			{
				m_EquipedWeaponDataList[i].RestoreHp(1);
				repaireNum++;
			}
		}

		if(GameArchive.I.RegionIsJapan())
		{
			UiMainPlayerLog.I.SetLog(repaireNum + " ノ 兵器 ヲ リペア！", 3f);
		}
		else
		{
			UiMainPlayerLog.I.SetLog("Repair " + repaireNum + " Weapons", 3f);
		}
	}

	public void DestroyRandomWeapon(int _num)
	{
		SoundMgr.I.PlaySe(SeType.WeaponDamage, 1, 1, 0);
		// Picks are capped at the number of attached weapons, and each is drawn from the current
		// list. FuncBreakWeapon removes it, so no weapon is picked twice.
		if(m_EquipedWeaponDataList.Count < _num)
		{
			_num = m_EquipedWeaponDataList.Count;
		}

		for(int i = 0 ;i < _num; i++)
		{
			WeaponData data = m_EquipedWeaponDataList[Random.Range(0, m_EquipedWeaponDataList.Count)];
			FuncBreakWeapon(data);
		}
	}

	public void FuncEndDrone(DroneData _data)
	{
		switch(_data.m_DroneType)
		{
			case DRONE_TYPE.Decoy:
				// Only the drone currently in effect resets the target or the rate, so an older
				// drone ending does not cancel a newer one.
				if(m_CurrentDecoyDrone == _data)
				{
					m_EnemyTargetTransf = PlayerControler.I.GetPlayerTransf;
				}
				break;
			case DRONE_TYPE.Cash:
				if(m_CurrentCashDrone == _data)
				{
					m_CashDroneRate = 1f;
				}
				break;
		}
	}

	/// <summary>
	/// Fills the buttons of _num distinct eligible enemies to their full MaxNum. It tries up to 12
	/// times to avoid a full button, then uses the last pick. _num must not exceed the number of
	/// eligible enemies.
	/// </summary>
	public void GetRandomEnemyStock(int _num)
	{
		//撃墜数ボタンにランダムに数を足す
		int maxEnemyNo = System.Enum.GetValues(typeof(EnemyNo)).Length;
		List<int> TotalRandomItemList = new List<int>();
		for(int i = 1;i < maxEnemyNo;i++)
		{
			if(!CommonDefine.CanBecomeButton((EnemyNo)i))
			{
				continue;
			}

			TotalRandomItemList.Add(i);
		}

		for(int i = 0;i < _num;i++)
		{
			int ram = 1;
			int tryNum = 0;
			while(true)
			{
				ram = TotalRandomItemList[Random.Range(0, TotalRandomItemList.Count)];
				tryNum++;
				if(tryNum >= 12)
				{
					break;
				}

				if(!m_EnemyButtonArray[ram].IsMax())
				{
					break;
				}
			}

			int addNum = m_EnemySpriteData[ram].MaxNum;
			m_EnemyButtonArray[ram].AddEnemy(addNum);
			TotalRandomItemList.Remove(ram);
		}
	}

	public void SetCoopGuestScore(int _score, int _stageScore, int _planet)
	{
		// Only the guest copies the host's score, stage score and stage number.
		if(MultiCoopMgr.I.IsHost)
		{
			return;
		}

		m_Score = _score;
		m_StageScore = _stageScore;
		m_CurrentStageNo = _planet;
	}

	public void SetHpRateForCoop(bool _tagTeam)
	{
		if(_tagTeam)
		{
			m_EnemyHpRateForTagTeam = 2.8f;
		}
		else
		{
			m_EnemyHpRateForTagTeam = 1;
		}
	}

	public int CurrentStageNo{get{return m_CurrentStageNo;}}
	public int PlayerRemain{get{return m_PlayerRemain;}}
	public int ZoneScore{get{return m_ZoneScore;}}

	public Transform EnemyTargetTransf
	{
		get
		{
			// Enemies on a coop guest's side target the partner's ship.
			if(GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost)
			{
				return MultiCoopMgr.I.OtherPlayerTransf;
			}
			return m_EnemyTargetTransf;
		}
	}
	public bool IsNoDamage{get{return m_IsNoDamage;}}
	public float StageTimer{get{return m_StageTimer;}}
	public float TerraTimer{get{return m_TowardsTimer;}}
	public float MoveSpeedRate{get{return m_MoveSpeedRate;}}
	public float TimeBombTIme {get{return m_BombTime;}}
	public StageBomb PlayerBomb {get{return m_PlayerBomb;}}
	public StageBomb WingmansBomb {get{return m_WingmansBomb;}}
	public bool IsPlayerDeath
	{
		get
		{
			return m_PlayerRemain < 0;
		}
	}
	public float BombRangeRate {get{return m_BombRange;}}
	public int AddWeaponHp {get{return m_AddWeaponHp;}}
	public int BombNum{get{return m_BombNum;}}
	public float AddExpRate{get{return m_AddExpRate;}}
	public float CounterEnemyRate{get{return m_CounterEnemyRate;}}
	public float EnemyHpRateForTagTeam{get{return m_EnemyHpRateForTagTeam;}}
	public bool IsMuteki{get{return m_PlayerMuteki;}}
	public bool IsMinSound{get{return m_IsMinSound;}}
	/// <summary>
	/// Counts the drone buttons under the parent that are not yet used.
	/// </summary>
	public int HaveDroneNum
	{
		get
		{
			int droneNum = 0;
			DroneButton[] buttonArray = m_DroneButtonParent.transform.GetComponentsInChildren<DroneButton>();
			for(int i = 0;i < buttonArray.Length;i++)
			{
				if(buttonArray[i].m_Used)
				{
					continue;
				}

				droneNum++;
			}

			return droneNum;
		}
	}
	public float RateSpawnEnemyCardModule{get{return m_SpawnEnmeyRateCardModule;}}
	public bool NoBombBlind{get{return m_NoBlind;}}

	public bool IsCoopAndHaveWing
	{
		get
		{
			// True only in coop after the partner has joined; GetMoney then grants 25 percent more
			// cash.
			if(GameArchive.I.IsCoop)
			{
				if(MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi)
				{
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Cached damage times the weapon's rate, the support attack rate and the global buff,
	/// truncated. For example, 13 × 1.25 × 1.25 × 1 gives 20.
	/// </summary>
	public int GetWeaponsDamage(WEAPON_TYPE _type)
	{
		int weaponType = (int)_type;

		int baseDamage = m_AllWeaponDamages[weaponType];
		float damageRate = m_AllWeaponDamagesRate[weaponType];

		baseDamage = (int)(baseDamage * damageRate * m_AttackDamageRate * BuffMgr.I.m_BuffAllWeaponAttackRate);

		if(I.m_NoDeathEnemy)
		{
			baseDamage = 0;
		}

		return baseDamage;
	}

	public int GetBombDamage()
	{
		// The base is a very large value, scaled only by the support attack rate.
		int baseDamage = 99999;
		baseDamage = (int)(baseDamage * m_AttackDamageRate);
		return baseDamage;
	}

	/// <summary>
	/// Falls back to 30 without master data. The int cast truncates, so 12.7 becomes 12.
	/// </summary>
	public float GetWeaponsBulletMoveSpeed(WEAPON_TYPE _type)
	{
		WeaponParam param = MasterData.I.GetWeaponParam(_type);
		if(param == null)
		{
			return 30f;
		}

		float moveSpeed = (int)MasterData.I.GetWeaponParam(_type).MoveSpeed;
		return moveSpeed;
	}

	public int Score{get{return m_Score;}}
	public int Cash{get{return m_Cash;}}
	public int TempScore
	{
		get
		{
			return m_TempScore;
		}
		// Besides the score label, Main mode mirrors the value into the popup, which turns rainbow
		// once it passes the mode high score.
		set
		{
			m_TempScore = value;
			m_ScoreText.text = m_TempScore.ToString();

			if(GameArchive.I.IsModeMain)
			{
				m_DirectScoreText.text = m_TempScore.ToString();

				if (m_TempScore > m_CurrentModeHighscore && !m_DirectScoreRainbow.enabled)
				{
					m_DirectScoreText.color = Color.white;
					m_DirectScoreRainbow.enabled = true;
				}
			}
		}
	}
	public int TempStageScore
	{
		get
		{
			return m_TempStageScore;
		}
		set
		{
			m_TempStageScore = value;
			m_StageScoreText.text = m_TempStageScore.ToString();
		}
	}
	public float RateFindWeapon{get{return m_RateFindWeapon;}}
	public float GetAppearanceRate(WEAPON_TYPE _type)
	{
		return m_AllWeaponArrearanceRate[(int)_type];
	}

	public float GetValue01(WEAPON_TYPE _type)
	{
		return m_AllWeaponValue01[(int)_type];
	}

	public float GetValue02(WEAPON_TYPE _type)
	{
		return m_AllWeaponValue02[(int)_type];
	}
	public int EquipedWeaponNum{get{return m_EquipedWeaponNum;}}
	public int EquipWeaponMax{get{return m_MaxEquipWeapon;}}
	/// <summary>
	/// The equipped count excludes the core, so the upgrade's slot count is compared against placed
	/// weapons only.
	/// </summary>
	public bool CanEquip
	{
		get
		{
			return EquipedWeaponNum < EquipWeaponMax;
		}
	}
}
