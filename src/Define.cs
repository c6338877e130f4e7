/*
 * Game-wide enums and constants in the global namespace: sound effects, debug actions, star
 * systems, leaderboards, save-data slots, modes, scenes, upgrades, weapons, ships, drones,
 * enemies, spawn areas, effects, module card and support effects, settings, difficulty, region and
 * encryption keys. Members without explicit values are numbered from 0 in declaration order, so
 * inserting or reordering a member changes the integer behind every later member wherever values
 * are kept as numbers. Many enums start with None, so a default-initialized field, which holds 0,
 * reads as None.
 */
using UnityEngine;
using System;

/// <summary>
/// Sound effect kinds; None is 0, so an SeType field that is never assigned holds None.
/// </summary>
public enum SeType
{
    None,
    Button_Act,                 //ボタンを押した時の音Play
    Button_NoAct,               //ボタンを押した時の音Play 選択不可のボタン
    Button_Cancel,              //キャンセルする時の音Play
    ShotSingle,                 //自機通常ショット
    ShotDouble,                 //自己ダブルショット
    ShotPenetrate,              //自機貫通ショット
    ShotLaser,                  //自機レーザー
    ShotShotGun,                //自機ショットガン
    HitSpike,                   //自機スパイク
    EnemyDeathCommon,           //雑魚的死亡
    GetCash,                    //Cash取得
    SetWeapon,                  //Weapon取得
    PlayerMiss,                 //自機ダメージを負った時
    Warp,                       //ワープした時の音
    Warp2,                      //壁が存在する時のワープする時の音
    PlayerDeath,                //自機が死んだ時の音
    SetWeaponPowerUp,           //Powerを上げるための各Weaponのアイテムを取る
    PrepareWarp,                //ワープを起動したとき
    SetWeaponMech,              //メカニカルブーツ取得
    ComeBack,                   //復活時
    SetBomb,                    //ボム付与
    ActivateBomb,               //ボム発動
    OpenPanel,                  //パネルを開く音
    BuyUpgrade,                 //機体と武器の強化を購入
    UseBomb,                    //ボムを使った時の音
    Alarm,                      //アラート
    ShotMissile,                //自機ミサイル
    ShotBouncy,                 //自機バウンシー
    BreakStageObj,              //ステージ構成オブジェクトが壊れた時
    StageBomb,                  //ステージギミックボムの効果音(主に爆発するタイプ)
    HitStageItem,               //ステージアイテムに接触
    BreakStageItem,             //ステージアイテムの破壊
    WeaponDamage,               //ダメージのある武器
    GetStageItem,               //アイテムゲット
    BossBullet,                 //ボスの通常射撃プレイ
    BossSpawnChild,             //ボスの子機が生成される時
    BossLaser,                  //ボスのレーザー
    BossLaserPrepare,           //ボスのレーザー準備フェーズ
    EnemyDeathBoss,             //ボスの死亡
    Rescue,                     //救助する時の効果音
    Supernova,                      //超新星爆発した時に呼ばれる
    AlarmSignal,                    //警戒信号がたった時の音
    AlarmDanger,                    //危険信号がたった時の音
    PirateWarp,                     //海賊のワープをキャッチしたとき
    /// <summary>
    /// The three result sounds share one line but are separate members with consecutive values.
    /// </summary>
    Result01, Result02, Result03,   //リザルト時の何個目を通過したか
    SendEnemy,                      //Racivalsの敵送信
    RcvEnemy,                       //Racivalsの敵受信
    SpawnEnemyItem,                 //Itemから敵が吐き出される時
    ShotCannon,                     //自機キャノン
    HitCannon,                      //自機キャノン着弾
    DropWeapon,                     //敵を倒して武器を落とした時
    ShotTaser,                      //自機テイザー ショットガンの発射音を代用
    ironWalls,                      //自機バリ君が移動しながら刺さる音
    ShotGatling,                    //自機ガトリング
    ShotSaw,                        //ボウガンノコギリ
    ActivateSaw,
}
/// <summary>
/// Has no None member, so AddRemain is 0 and is the default value.
/// </summary>
public enum MainDebug
{
    AddRemain,               //残機増やす
    Score_x100,              //スコア増加倍率増やす
    Money_x100,              //お金増加倍率増やす
    ManyWeapon,              //武器一個増やす
}
public enum STAR_SYSTEM
{
    None,         // 未初期化
    Maqula,       // マキュラ星系
    Fottun,       // フォットゥン星系
}
/// <summary>
/// Eleven leaderboard kinds numbered 0 (SurviveScore) to 10 (ZoneScore); with no None, the default
/// value is SurviveScore.
/// </summary>
public enum LEADERBOARD
{
    SurviveScore,                //サバイブスコアで戦う、
    SurvivePlanet,               //サバイブスコアでプレイ中の人数
    VoyageScore,                 //ヴォヤージュでプレイする、
    TowardsTerraTime,           //タワーズテラ近いかでプレイする、
    TowardsTerraFarTime,        //タワーズテラ遠いかでプレイする、
    DuelRating,                 //デュエルでプレイする、
    SurviveScoreFottun,         //フォットゥン星系サバイブ
    SurvivePlanetFottun,        //フォットゥン星のみサバイブ
    WingmansScore,              //ウィングマンズでプレイする、
    CockpitSurvive,             //コクピットでサバイブ
    ZoneScore,                  //ゾーンでプレイする、
}
/// <summary>
/// NONE is pinned to -1 so VERSION_NO starts at 0 and NUM equals the number of real slots:
/// VERSION_NO 0 through ModuleCardData 6 gives NUM = 7, usable as an array size or loop bound.
/// </summary>
public enum LOCAL_DATA
{
    NONE = -1,
    VERSION_NO,                 // セーブデータバージョンNo
    RankingData,                // ランキング用データ
    GameData,                   // ゲームデータ
    UpgradeData,                // 強化データ
    TutorialData,               // チュートリアル
    HavePaletteData,            // 持っているパレット
    ModuleCardData,             // モジュールカードデータ
    /// <summary>
    /// Add new slots before NUM so that NUM keeps equalling the slot count.
    /// </summary>
    NUM
}

/// <summary>
/// Main is 0, so it is the default mode value.
/// </summary>
public enum MODE
{
    Main,
    Voyage,
    TowardsTerra,
    Zone,
}

public enum SCENE
{
    NONE,
    GameStart,
    Dock,
    Main,
}

public enum UPGRADE
{
    None,
    Ship,
    Bomb,
    Lot,
    Weapon,
    Drone,
}

/// <summary>
/// Shares names with WEAPON_TYPE but not numbers: SingleShot and DubbleShot are 1 and 2 in both,
/// but Panetrate here is 3, while in WEAPON_TYPE Penetrate is 5 and 3 is Laser, so an integer cast
/// between the two enums maps to different names.
/// </summary>
public enum PLAYER_BULLET
{
    None,
    SingleShot,
    DubbleShot,
    Panetrate,
    Mine,
    Missile,
    Bouncy,
    Cannon,
    Taser,
    Gatling,
}

/// <summary>
/// Weapon kinds numbered 0 (None) to 17 (Saw).
/// </summary>
public enum WEAPON_TYPE
{
    None,
    SingleShot,
    DubbleShot,
    Laser,
    Engine,
    Penetrate,
    ShotGun,
    Way3,
    Spike,
    Mine,
    Missile,
    BouncyShot,
    Armor,
    MiniFighter,
    Cannon,
    Taser,
    Gatling,
    Saw,
}

/// <summary>
/// Ship kinds numbered 0 (None) to 33 (God); appending new ships after God leaves the existing
/// values unchanged.
/// </summary>
public enum SHIP_TYPE
{
    None,
    Single,
    Bomber,
    SingleVirtical,
    SingleHorizon,
    Rapid,
    HappyTrigger,
    Double,
    Spiker,
    Wider,
    PingPong,
    ShotGuner,
    Dice,
    Rocketer,
    Defender,
    Laser,
    Penetrate,
    Raiden,
    Gatekeeper,
    Hurricane,
    Friends,
    Senpai,
    RunGun,
    Bullet,
    Storm,
    Phalanx,
    Killer,
    Factory,
    BullHorn,
    Ace,
    BearClaw,
    Yamato,
    Dragoon,
    God,
}

public enum DRONE_TYPE
{
    None,
    Shot4Way,
    Repair,
    Laser,
    Mine,
    Decoy,
    ShotGun,
    Cash,
    Spike,
    Missile,
    Double,
    Cannon,
    Taser,
}

/// <summary>
/// Enemy kinds, stored in the m_EnemyNo fields of EnemyGroupData and EnemyData.
/// </summary>
public enum EnemyNo
{
    None,
    Zako,
    ZakoMove,
    ZakoMoveHard,
    ZakoMoveFast,
    Warm,
    Rotater,
    Rocket,
    ZakoMoveAndStop,
    ZakoFreeMove,
    LineMove,
    ComeEscape,
    RandomEnemy,
    MiniRotater,
    BounceSpeeder,
    ZakoAround,
    RocketTargetCenter,
    BossCircle,
    CoverKiller,
    Pirate,
    BossSquare,
    BugSpawner,
    Tsundere,
    EliteEnemyBar,
    EliteEnemyTri,
    EliteEnemyCircle,
    EliteEnemyHishi,
    EliteEnemyOtsu,
    EliteEnemyOct,
    EliteEnemyHomeBase,
    ComeAround,
    ZakoSpawner,
    ZakoFighter,
    ZakoSpawnerMama,
    Dotter,
}

/// <summary>
/// Free is 0, so an EnemyGroupData whose m_SpawnArea is never set holds Free.
/// </summary>
public enum ENEMY_SPAWN_AREA
{
    Free,
    UpLeft,
    UpRight,
    BottomLeft,
    BottomRight,
    UpLine,
    BottomLine,
    LeftLine,
    RightLine,
    RandomCorner,
    RandomLine,
    Center,
    PlayerPos,
    LoopLine,
    LoopBox4,
    PlayerAround,
    CenterAroundWide,
    PlayerAroundModeVoyage,
}

/// <summary>
/// Has no None member: HitSingleShot is 0 and is the default.
/// </summary>
public enum MAIN_EFFECT
{
    HitSingleShot,
    HitDamageWeapon,
    EnemyDeathCommon,
    PlayerMiss,
    PlayerDeath,
    BreakStageEffect,
    BreakStageEffectBig,
    ResurrectComeBack,
    EnemyDeathBoss,
    EnemySpawn,
    BreakAsteroid,
    SpawnEnemyFromButton,
    HitTaser,
}

/// <summary>
/// The effect held in ModuleParam.Type; None is 0.
/// </summary>
public enum MODULE_CARD_EFFECT
{
    None,
    OneWeaponDamageRate,
    AllWeaponDamageRate,
    DropCashAddRate,
    WeaponAddSlot,
    BombAdd,
    WeaponHpAdd,
    WeaponScanerAddRate,
    BombRangeAddRate,
    BombTimeAddRate,
    ExpGetAddRate,
    AddStockRate,
    LifeOrBomb,
    DamageOrBomb,
    DamageOrHp,
    AddDrone,
    SpeedUpRate,
    LowEnemy,
    RaiseEnemy,
    CounterEnemy,
    NoBlind,
    SealEnemy,
    SealBomb,
    SpeedDown,
    BreakWeapon,
    RepairWeapon,
    SpawnWeapon,
    StockEnemy,
    Muteki,
    SendBoss,
    SendBackEnemy,
    HeavyWeapon,
    WeakWeapon,
    GiftCash,
    SpeedUp,
    StealBomb,
    SendRotater,
    SendMesRival,
    SendMesNice,
    DropSingleShot,
    RemoveDebuff,
    NegativeColor,
    RemoveStageObj,
    BeTurret,
    SpawnAsteroid,
    IronWalls,
    AutoBomb,
    AddScoreRate,
    AddBarrierTime,
    AddWeaponToShip,
}

public enum RANDOM_SUPPORT
{
    None,
    AddRateCash,
    AddWeaponPower,
    AddNumWeapon,
    AddNumBomb,
    AddShipRemain,
    LongShield,
    Penetrate,
    SameWeapon,
    OverDrive,
    SuperDrone,
}

/// <summary>
/// High is 0, so a default QUALITY is High; FRAMERATE likewise defaults to FPS_30.
/// </summary>
public enum QUALITY
{
    High,
    Low,
}

public enum FRAMERATE
{
    FPS_30,
    FPS_60,
}

public enum REVIEW_STATE
{
    Never,
    Later,
}

public enum ITEM_EFFECT
{
    AddBomb,
    AddCash,
    AddScore,
    SpawnWeapon,
    Repair,
    WeaponSlot,
    AddDrone,
}

public enum UPGRADE_SHIP
{
    None,
    Remain,
    WeaponScaner,
    Size,
}

public enum UPGRADE_BOMB
{
    None,
    Num,
    Range,
    Time,
}

public enum UPGRADE_DRONE
{
    None,
    Type,
    Effect,
    Slot,
}

public enum EffectParent
{
    Free,
    PlayerBody,
}

/// <summary>
/// Values are set explicitly from 0 to 3, so they stay fixed even if the members are reordered.
/// </summary>
public enum DIFFICULTY
{
    SpaceTrucker = 0,  //初級　スペーストラッカー
    StarFighter = 1,   //中級　スターファイター
    GaracticAce = 2,   //上級  ギャラクシーエース
    HellsVoyager = 3,
};

/// <summary>
/// NONE is pinned to 0, which makes it the default value.
/// </summary>
public enum REGION
{
    NONE = 0,
    JAPANESE,
    OTHER,
}

public enum EnvSoundType
{
    None,
    Main,
}

public enum TERRA_DISTANCE
{
    Short,
    Long,
}

public enum VOYAGE_EVENT
{
    Rescue,
    HuntBoss,
    Bounty,
    TreasureHunt,
}

/// <summary>
/// Values follow declaration order, Soft 0, MostHard 1, Middle 2, so comparing them numerically
/// does not rank hardness.
/// </summary>
public enum WALL_DURABILITY
{
    Soft,
    MostHard,
    Middle,
}

/// <summary>
/// PayloadEncryption is 0 and DatagramEncryption is 10, so the values 1 through 9 name no member.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption,
    DatagramEncryption = 10,
}

/// <summary>
/// Byte keys 0, 1 and 2 for the mode and the two secret entries; as consts, their values are copied
/// into each reader at compile time.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}

#region RandomBattle関連
public enum SIDE
{
    Left,
    Right,
}
#endregion
