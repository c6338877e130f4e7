/*
 * Holds the game's tuning values, display strings and enum lookups in one static class whose only
 * field is one mutable timing value. Most members are getters that return fixed numbers. Others
 * branch at read time on global state: GameArchive.I (difficulty, mode, Terra course length,
 * region, active support), saved progress in LocalDataMgr.I, or MainManager.I for the Zone score,
 * so those singletons must exist before such members are read. Lookups are switch statements that
 * fall back to a default for unlisted enum values instead of throwing. A few helpers draw from
 * UnityEngine.Random, so repeated calls can differ.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CommonDefine
{
    public static string STORE_URL_ANDROID {  get { return "https://play.google.com/store/apps/details?id=com.SyreNex.Deeple"; } }
    public static string STORE_URL_IOS { get { return "https://itunes.apple.com/us/app/deeple-abyss-rogue-like/id1385725809?l=ja&ls=1&mt=8"; } }

  
    /// <summary>
    /// Maps a scene enum to the scene name to load. NONE and unknown values log an error and fall
    /// back to the game start scene.
    /// </summary>
    public static string GetSceneString(SCENE _scene)
    {
        switch (_scene)
        {
            case SCENE.GameStart:
                return "Scene_GameStart";
            case SCENE.Dock:
                return "Scene_Dock";
            case SCENE.Main:
                return "Scene_Main";
            case SCENE.NONE:
            default:
                // Even after logging, the method returns one of the three listed scene names, so
                // callers never get an empty or unknown string.
                Debug.LogError("存在しないシーンが渡されました");
                return "Scene_GameStart";
        }
    }

    /// <summary>
    /// The constants from here on are getters with no backing state, so each read returns the same
    /// value and nothing can change them at runtime.
    /// </summary>
    public static float WHOLE_SCORE_RATE { get { return 1.9f; } }
    public static int  EASY_END_STAGE { get { return 15; } }
    public static int UNLOCK_STARFIGHTER_NUM { get { return 8; } }
    public static int UNLOCK_GALACTICACE_NUM { get { return 15; } }
    public static int UNLOCK_HELLS_VOYAGER_NUM { get { return 25; } }
    public static int NORMAL_END_STAGE { get { return 25; } }
    public static int END_NEWBIE_UPGRADE { get { return 10; } }

    /// <summary>
    /// Palette price grows by 1000 for each palette already owned, starting at 3000 and capped at
    /// 20000. Worked values: 0 owned gives 3000, 5 owned gives 8000, and 17 owned reaches exactly
    /// 20000; every count above that stays at the cap.
    /// </summary>
    public static int GetCostBuyPalette()
    {
        int value = 3000 + LocalDataMgr.I.m_HavePaletteData.m_HavePalette.Count *  1000;
        // The cap is checked after the multiply, so a very large owned list still returns 20000
        // rather than a larger price.
        if(value > 20000)
        {
            value = 20000;
        }

        return value;
    }

    /// <summary>
    /// Price starts at 250 and doubles once per entry already in the delivery list, so it is 250 *
    /// 2^count. Worked values: empty list gives 250, one entry 500, three entries 2000, and at
    /// DELIVERY_WEAPON_MAX (4) entries it is 4000. Nothing here checks the count against that
    /// maximum.
    /// </summary>
    public static int DeliveryWeaponsValue()
    {
        int valueBase = 250;
        int count = LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count;
        for (int i = 0; i< count; i++)
        {
            valueBase *= 2;
        }

        return valueBase;
    }

    /// <summary>
    /// This limit is not read by DeliveryWeaponsValue above; any enforcement must come from the
    /// caller.
    /// </summary>
    public static int DELIVERY_WEAPON_MAX { get { return 4; } }
    public static int MODULE_CARD_SELL_VALUE { get { return 800; } }
    public static int HAVE_MODULE_CARD_MAX { get { return 100; } }
    public static int MODULE_CARD_COST { get { return 8000;  } }
    public static int CAN_EQUIP_MODULE_CARD { get { return 3; } }
    public static int CAN_EQUIP_ACTIVE_MODULE_CARD { get { return 10; } }
    public static int SELECTABLE_UPGRADE_MODULE_NUM { get { return 3; } }

    /// <summary>
    /// Returns a weight table whose entries always add up to 100. For 1 through 5 the array length
    /// equals _num. Zero is treated like 1 and gives a single 100. Negative numbers and any number
    /// above 5 take the default branch and get the five-entry table. The tables put the smallest
    /// weight first; for 3 the split is 3, 17 and 80.
    /// </summary>
    public static int[] ModuleCardValueFromSeparateNum(int _num)
    {
        switch (_num)
        {
            case 0:
            case 1:
                return new int[] { 100 };
            case 2:
                return new int[] { 3, 97 };
            case 3:
                return new int[] { 3, 17, 80 };
            case 4:
                return new int[] { 3, 7, 20, 70 };
            case 5:
            default:
                return new int[] { 3, 7, 10, 20, 60 };
        }
    }

    /// <summary>
    /// The region check picks one of two switches that cover the same weapon cases. None and any
    /// unlisted weapon value both fall back to the armor name in the chosen language.
    /// </summary>
    public static string GetWeaponName(WEAPON_TYPE _weaponType)
    {
        if (!GameArchive.I.RegionIsJapan())
        {
            switch (_weaponType)
            {
                case WEAPON_TYPE.None: return "Armor";
                case WEAPON_TYPE.BouncyShot: return "Bouncy Shot";
                case WEAPON_TYPE.Cannon: return "Cannon";
                case WEAPON_TYPE.DubbleShot: return "Double Shot";
                case WEAPON_TYPE.Engine: return "Thruster";
                case WEAPON_TYPE.Laser: return "Laser";
                case WEAPON_TYPE.Mine: return "Timer Bomb";
                case WEAPON_TYPE.MiniFighter: return "Mini Fighter";
                case WEAPON_TYPE.Missile: return "Missile";
                case WEAPON_TYPE.Penetrate: return "Beam Shot";
                case WEAPON_TYPE.ShotGun: return "Shot Gun";
                case WEAPON_TYPE.SingleShot: return "Single Shot";
                case WEAPON_TYPE.Spike: return "Spike Hammer";
                case WEAPON_TYPE.Way3: return "Wide Shot";
                case WEAPON_TYPE.Taser: return "Taser Shot";
                case WEAPON_TYPE.Gatling: return "Gatling";
                case WEAPON_TYPE.Saw: return "Saw";
                default: return "Armor";
            }
        }
        else
        {
            switch (_weaponType)
            {
                case WEAPON_TYPE.None: return "アーマー";
                case WEAPON_TYPE.BouncyShot: return "バウンスショット";
                case WEAPON_TYPE.Cannon: return "キャノン";
                case WEAPON_TYPE.DubbleShot: return "ダブルショット";
                case WEAPON_TYPE.Engine: return "スラスター";
                case WEAPON_TYPE.Laser: return "レーザー";
                case WEAPON_TYPE.Mine: return "マイン";
                case WEAPON_TYPE.MiniFighter: return "ミニファイター";
                case WEAPON_TYPE.Missile: return "ミサイル";
                case WEAPON_TYPE.Penetrate: return "ビームショット";
                case WEAPON_TYPE.ShotGun: return "ショットガン";
                case WEAPON_TYPE.SingleShot: return "シングルショット";
                case WEAPON_TYPE.Spike: return "スパイクハンマー";
                case WEAPON_TYPE.Way3: return "ワイドショット";
                case WEAPON_TYPE.Taser: return "テーザーショット";
                case WEAPON_TYPE.Gatling: return "ガトリング";
                case WEAPON_TYPE.Saw: return "ソウブレード";
                default: return "アーマー";
            }
        }
    }

    /// <summary>
    /// Builds a short display label for a module card effect. Most effects map to a fixed
    /// three-character code. Two effects also read _weaponTypeNo and combine a one-character prefix
    /// with a two-letter weapon code. Some labels are shared (BouncyShot and Penetrate both give
    /// "BS"; SealEnemy and StockEnemy both give "SEM"), so a label cannot be mapped back to a
    /// single effect or weapon.
    /// </summary>
    public static string GetModuleCardName(int _moduleTypeNo, int _weaponTypeNo = 0)
    {
        // The integer is cast without range checks; a number with no matching case skips the
        // switch and reaches the "AWP" return at the end.
        MODULE_CARD_EFFECT type = (MODULE_CARD_EFFECT)_moduleTypeNo;
        switch (type)
        {
            case MODULE_CARD_EFFECT.None: return "AWP";
            case MODULE_CARD_EFFECT.AllWeaponDamageRate: return "AWP"; 
            case MODULE_CARD_EFFECT.WeaponScanerAddRate: return "+WS"; 
            case MODULE_CARD_EFFECT.BombAdd: return "+BM"; 
            case MODULE_CARD_EFFECT.BombRangeAddRate: return "+BR"; 
            case MODULE_CARD_EFFECT.BombTimeAddRate: return "+BT"; 
            case MODULE_CARD_EFFECT.DropCashAddRate: return "+CS"; 
            case MODULE_CARD_EFFECT.ExpGetAddRate: return "EXP"; 
            case MODULE_CARD_EFFECT.OneWeaponDamageRate:
            case MODULE_CARD_EFFECT.AddWeaponToShip:
                {
                    string preStr = string.Empty;
                    // Only the two effects in this case block reach here, so preStr always gets
                    // one of the two prefixes before the weapon code is appended.
                    if (type == MODULE_CARD_EFFECT.OneWeaponDamageRate) preStr = "W";
                    else if (type == MODULE_CARD_EFFECT.AddWeaponToShip) preStr = ".";

                    // Worked example: OneWeaponDamageRate with the Laser weapon number gives "W" +
                    // "LA" = "WLA". AddWeaponToShip with an unknown weapon number takes the
                    // default branch and gives ".AM".
                    switch ((WEAPON_TYPE)_weaponTypeNo)
                    {
                        case WEAPON_TYPE.None:
                        default: preStr += "AM"; break;
                        case WEAPON_TYPE.BouncyShot: preStr += "BS"; break;
                        case WEAPON_TYPE.Cannon: preStr += "CN"; break;
                        case WEAPON_TYPE.DubbleShot: preStr += "DS"; break;
                        case WEAPON_TYPE.Engine: preStr += "TR"; break;
                        case WEAPON_TYPE.Laser: preStr += "LA"; break;
                        case WEAPON_TYPE.Mine: preStr += "MN"; break;
                        case WEAPON_TYPE.MiniFighter: preStr += "MF"; break;
                        case WEAPON_TYPE.Missile: preStr += "MS"; break;
                        case WEAPON_TYPE.Penetrate: preStr += "BS"; break;
                        case WEAPON_TYPE.ShotGun: preStr += "SG"; break;
                        case WEAPON_TYPE.SingleShot: preStr += "SS"; break;
                        case WEAPON_TYPE.Spike: preStr += "SH"; break;
                        case WEAPON_TYPE.Way3: preStr += "WS"; break;
                        case WEAPON_TYPE.Taser: preStr += "TS"; break;
                        case WEAPON_TYPE.Gatling: preStr += "GT"; break;
                        case WEAPON_TYPE.Saw: preStr += "SW"; break;
                    }

                    return preStr;
                }
            case MODULE_CARD_EFFECT.WeaponAddSlot: return "+SL"; 
            case MODULE_CARD_EFFECT.WeaponHpAdd: return "+WH"; 
            case MODULE_CARD_EFFECT.AddDrone: return "+DR"; 
            case MODULE_CARD_EFFECT.AddStockRate: return "+ES"; 
            case MODULE_CARD_EFFECT.CounterEnemy: return "CEM"; 
            case MODULE_CARD_EFFECT.DamageOrBomb: return "AOB"; 
            case MODULE_CARD_EFFECT.DamageOrHp: return "AOD";
            case MODULE_CARD_EFFECT.LifeOrBomb: return "DOA";
            case MODULE_CARD_EFFECT.LowEnemy: return "EM-"; 
            case MODULE_CARD_EFFECT.RaiseEnemy: return "EM+"; 
            case MODULE_CARD_EFFECT.SpeedUpRate: return "+SP"; 
            case MODULE_CARD_EFFECT.NoBlind: return "NBL"; 
            case MODULE_CARD_EFFECT.SealBomb: return "SBM";
            case MODULE_CARD_EFFECT.SealEnemy: return "SEM"; 
            case MODULE_CARD_EFFECT.SendBackEnemy: return "SBE";
            case MODULE_CARD_EFFECT.SendBoss: return "TPB"; 
            case MODULE_CARD_EFFECT.StockEnemy: return "SEM";
            case MODULE_CARD_EFFECT.SpeedDown: return "DSP"; 
            case MODULE_CARD_EFFECT.SpeedUp: return "USP";
            case MODULE_CARD_EFFECT.BreakWeapon: return "DWP"; 
            case MODULE_CARD_EFFECT.RepairWeapon: return "RWP"; 
            case MODULE_CARD_EFFECT.SpawnWeapon: return "SWP"; 
            case MODULE_CARD_EFFECT.Muteki: return "MTK"; 
            case MODULE_CARD_EFFECT.HeavyWeapon: return "HWP"; 
            case MODULE_CARD_EFFECT.WeakWeapon: return "WWP"; 
            case MODULE_CARD_EFFECT.GiftCash: return "GFC"; 
            case MODULE_CARD_EFFECT.StealBomb: return "STB";
            case MODULE_CARD_EFFECT.SendRotater: return "TPE"; 
            case MODULE_CARD_EFFECT.SendMesRival: return "MS1"; 
            case MODULE_CARD_EFFECT.SendMesNice: return "MS2";
            case MODULE_CARD_EFFECT.DropSingleShot: return "DSS"; 
            case MODULE_CARD_EFFECT.RemoveDebuff: return "RDB"; 
            case MODULE_CARD_EFFECT.NegativeColor: return "NTV"; 
            case MODULE_CARD_EFFECT.RemoveStageObj: return "RWL";
            case MODULE_CARD_EFFECT.BeTurret: return "TRT";
            case MODULE_CARD_EFFECT.SpawnAsteroid: return "ARD";
            case MODULE_CARD_EFFECT.IronWalls: return "IWL";
            case MODULE_CARD_EFFECT.AutoBomb: return "ABM";
            case MODULE_CARD_EFFECT.AddScoreRate: return "+SC"; 
            case MODULE_CARD_EFFECT.AddBarrierTime: return "+SD";
        }

        // Unmatched effect numbers get the same label as None and AllWeaponDamageRate.
        return "AWP";
    }

    /// <summary>
    /// The pirate spawn multiplier rises with difficulty, from 0.7 to 1.4. A difficulty not listed
    /// falls through to 0.7, the same as SpaceTrucker.
    /// </summary>
    public static float RATE_SPAWN_PIRATE_IN_MAIN_MODE 
    {
        get 
        {
            switch (GameArchive.I.CurrentDifficulty)
            {
                case DIFFICULTY.SpaceTrucker: return 0.7f;
                case DIFFICULTY.StarFighter: return 1.0f;
                case DIFFICULTY.GaracticAce: return 1.3f;
                case DIFFICULTY.HellsVoyager: return 1.4f;
            }

            return 0.7f;
        }
    }
    /// <summary>
    /// Elites are tested before the switch, so no elite reaches the per-enemy table. They are worth
    /// 1000 in Zone mode and 2000 otherwise. The two bosses double from 20000 to 40000 in Voyage
    /// mode. Any enemy number not listed, including RandomEnemy, gets 100.
    /// </summary>
    public static int GetEnemyValue(EnemyNo _enemyNo)
    {
        if (IsElite(_enemyNo))
        {
            if (GameArchive.I.IsModeZone)
            {
                return 1000;
            }
            return 2000;
        }
        switch (_enemyNo)
        {
            case EnemyNo.Zako: return 100;
            case EnemyNo.ZakoMove: return 150;
            case EnemyNo.ZakoMoveHard: return 200;
            case EnemyNo.ZakoMoveFast: return 175;
            case EnemyNo.Warm: return 225;
            case EnemyNo.Rotater: return 1000;
            case EnemyNo.Rocket: return 225;
            case EnemyNo.ZakoMoveAndStop: return 200;
            case EnemyNo.ZakoFreeMove: return 125;
            case EnemyNo.ComeEscape: return 175;
            case EnemyNo.LineMove: return 150;
            case EnemyNo.MiniRotater: return 350;
            case EnemyNo.BounceSpeeder: return 190;
            case EnemyNo.ZakoAround: return 125;
            case EnemyNo.RocketTargetCenter: return 225;
            case EnemyNo.BossCircle: 
            case EnemyNo.BossSquare:
                if (GameArchive.I.IsModeVoyage)
                {
                    return 40000;
                }
                return 20000;
            case EnemyNo.CoverKiller: return 300;
            case EnemyNo.Pirate: return 10000; 
            case EnemyNo.BugSpawner: return 400;
            case EnemyNo.Tsundere: return 200;
            case EnemyNo.ComeAround: return 140;
            case EnemyNo.ZakoSpawner: return 200;
            case EnemyNo.ZakoFighter: return 100;
            case EnemyNo.ZakoSpawnerMama: return 400;
            case EnemyNo.Dotter: return 150;

            default: return 100;
        }
    }

    /// <summary>
    /// Bosses are exactly BossCircle and BossSquare, the same two values GetRandomBoss can return.
    /// </summary>
    public static bool IsBoss(EnemyNo _no)
    {
        if (_no == EnemyNo.BossCircle || _no == EnemyNo.BossSquare)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// These seven values are exactly the set GetRandomElite picks from. Adding an elite in one
    /// place without the other makes them disagree.
    /// </summary>
    public static bool IsElite(EnemyNo _no)
    {
        switch (_no)
        {
            case EnemyNo.EliteEnemyBar:
            case EnemyNo.EliteEnemyTri:
            case EnemyNo.EliteEnemyCircle:
            case EnemyNo.EliteEnemyHishi:
            case EnemyNo.EliteEnemyOtsu:
            case EnemyNo.EliteEnemyOct:
            case EnemyNo.EliteEnemyHomeBase:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Bosses and elites are rejected first. Then a fixed list of other enemies is also rejected.
    /// Every other enemy number returns true, including any value this switch does not name.
    /// </summary>
    public static bool IsAbleToMutateEnemy(EnemyNo _enemyNo)
    {
        if (IsBoss(_enemyNo))
            return false;
        if (IsElite(_enemyNo))
            return false;

        switch (_enemyNo)
        {
            case EnemyNo.RandomEnemy:
            case EnemyNo.MiniRotater:
            case EnemyNo.ZakoSpawner:
            case EnemyNo.ZakoSpawnerMama:
            case EnemyNo.Rotater:
            case EnemyNo.Pirate:
                return false;
        }

        return true;
    }

    /// <summary>
    /// This differs from IsAbleToMutateEnemy in two ways: ZakoFighter is rejected here, and both
    /// spawner types are allowed. Every unnamed enemy number returns true.
    /// </summary>
    public static bool CanBecomeButton(EnemyNo _enemyNo)
    {
        if (IsBoss(_enemyNo))
            return false;
        if (IsElite(_enemyNo))
            return false;

        switch (_enemyNo)
        {
            case EnemyNo.RandomEnemy:
            case EnemyNo.MiniRotater:
            case EnemyNo.Rotater:
            case EnemyNo.Pirate:
            case EnemyNo.ZakoFighter:
                return false;
        }

        return true;
    }

    public static float INTERVAL_BATTLE_ENMEY_ITEM { get { return 17f; } }
    /// <summary>
    /// The thresholds are tested from highest to lowest, so the first match wins. Each full 100 of
    /// _ratingSa lowers the rate by 0.1, and 400 or more gives the floor of 0.1. Anything below
    /// 100, including negative values, keeps 0.5. Example: 250 passes the 200 test and returns 0.3.
    /// </summary>
    public static float GetEnemyItemNumRate(int _ratingSa)
    {
        float baseRate = 0.5f;
        if (_ratingSa >= 400)
        {
            baseRate = 0.1f;
        }
        else if (_ratingSa >= 300)
        {
            baseRate = 0.2f;
        }
        else if (_ratingSa >= 200)
        {
            baseRate = 0.3f;
        }
        else if (_ratingSa >= 100)
        {
            baseRate = 0.4f;
        }
        return baseRate;
    }
    public static int RANDOM_ENEMY_BUTTON_NUM { get { return 2; } }

    public static float RATE_WINER { get { return 0.25f; } }
    /// <summary>
    /// The winner's gain is 16 plus 4% of how far the opponent's rating is above the winner's. The
    /// cast to int truncates toward zero, and the result is clamped to 1..200. Example: my 1500
    /// against 1600 gives 16 + 4 = 20. My 1600 against 1200 gives 16 - 16 = 0, which the clamp
    /// raises to 1, so a win always gains something.
    /// </summary>
    public static int GetWinnerAddRate(int _myRate, int _otherRate)
    {
        int value = Mathf.Clamp((int)(16 + (_otherRate - _myRate) * 0.04f),1,200);
        return value;
    }
    /// <summary>
    /// The loser's change is -16 minus 4% of how far the loser's rating was above the opponent's,
    /// clamped to -50..-1. Example: my 1600 against 1500 gives -16 - 4 = -20. My 1200 against 1600
    /// gives 0, which the clamp turns into -1, so a loss always costs at least 1 and never more
    /// than 50.
    /// </summary>
    public static int GetLoserAddRate(int _myRate, int _otherRate)
    {
        int value = Mathf.Clamp((int)(-16 - (_myRate - _otherRate) * 0.04f),-50,-1);
        return value;
    }

    public static int WINNER_REWARD_CASH { get { return 1200; } }
    /// <summary>
    /// The Terra values below branch on CurrentTerraDistance. Only Short selects the short course
    /// (goal 600, 4 bonus cash spawns, 800 total, faster enemy interval 0.45). Any other value
    /// selects the long course.
    /// </summary>
    public static float GOAL_DISTANCE_TERRA {
        get {
            if (GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short)
            {
                return 600;
            }

            return 1200;
        } }
    public static int SPAWN_TERRA_BONUS_CASH_NUM
    {
        get
        {
            if (GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short)
            {
                return 4;
            }
            return 6;
        }
    }

    /// <summary>
    /// Unlike the neighbouring Terra values, the time limit is the same on both course lengths.
    /// </summary>
    public static float TIME_UP_TERRA { get { return 240f; } }

    public static int TERRA_BONUS_CASH_SUM
    {
        get
        {
            if (GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short)
            {
                return 800;
            }
            return 1400;
        }
    }
    public static float SPAWN_WEAPON_DISTANCE_TERRA { get { return 14f; } }
    public static float INTERVAL_SPAWN_ASTEROID_TERRA { get { return 4.5f; } }

    public static float INTERVAL_TERRA_SP_ENEMY { get { return 15f; } }

    /// <summary>
    /// Going by the returned values, the long course gets the smaller interval, 0.35, and the short
    /// course 0.45.
    /// </summary>
    public static float INTERVAL_TERRA_ENEMY {
        get
        {
            if (GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short)
            {
                return 0.45f;
            }

            return 0.35f;
        }
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its upper bound, so this draws 0 or 1 with
    /// equal odds. The default arm only repeats the first case.
    /// </summary>
    public static EnemyNo GetRandomBoss()
    {
        switch (Random.Range(0, 2))
        {
            case 0: return EnemyNo.BossCircle;
            case 1: return EnemyNo.BossSquare;

            default: return EnemyNo.BossCircle;
        }
    }

    /// <summary>
    /// The draw is 0 through 6, giving each of the seven elites a one-in-seven chance. The list
    /// must match IsElite.
    /// </summary>
    public static EnemyNo GetRandomElite()
    {
        switch (Random.Range(0, 7))
        {
            case 0: return EnemyNo.EliteEnemyBar;
            case 1: return EnemyNo.EliteEnemyTri;
            case 2: return EnemyNo.EliteEnemyCircle;
            case 3: return EnemyNo.EliteEnemyHishi;
            case 4: return EnemyNo.EliteEnemyOtsu;
            case 5: return EnemyNo.EliteEnemyOct;
            case 6: return EnemyNo.EliteEnemyHomeBase;

            default: return EnemyNo.EliteEnemyBar;
        }
    }

    /// <summary>
    /// The base durability depends on wall type, and unknown types use the Soft value. On
    /// HellsVoyager the base is scaled by 1.5 and truncated: Soft 1500 becomes 2250, Middle 2500
    /// becomes 3750, MostHard 5000 becomes 7500.
    /// </summary>
    public static int GetWallDurability(WALL_DURABILITY _type)
    {
        int baseDur = 0;
        switch (_type)
        {
            case WALL_DURABILITY.Soft: baseDur = 1500; break;
            case WALL_DURABILITY.Middle: baseDur = 2500; break;
            case WALL_DURABILITY.MostHard: baseDur = 5000; break;

            default: baseDur = 1500; break;
        }
        if (GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
        {
            baseDur = (int)(baseDur * 1.5f);
        } 
        return baseDur;
    }
    /// <summary>
    /// The fade shortens as difficulty rises. An unlisted difficulty gets 1.25, the same as
    /// StarFighter.
    /// </summary>
    public static float ENEMY_SPAWN_FADE_TIME { 
        get 
        {
            switch (GameArchive.I.CurrentDifficulty)
            {
                case DIFFICULTY.SpaceTrucker: return 1.5f;
                case DIFFICULTY.StarFighter: return 1.25f;
                case DIFFICULTY.GaracticAce: return 1.15f;
                case DIFFICULTY.HellsVoyager: return 1.1f;
            }

            return 1.25f;
        } 
    }

    /// <summary>
    /// The maximum mutant interval shrinks with difficulty, from 650 to 420. An unlisted difficulty
    /// gets 550, matching StarFighter.
    /// </summary>
    public static int APPEAR_MUTANT_ENEMY_INTERVAL_MAX {
        get
        {
            switch (GameArchive.I.CurrentDifficulty)
            {
                case DIFFICULTY.SpaceTrucker: return 650;
                case DIFFICULTY.StarFighter: return 550;
                case DIFFICULTY.GaracticAce: return 450;
                case DIFFICULTY.HellsVoyager: return 420;
            }

            return 550;
        }
    }
    public static int MUTANT_ENEMY_SCORE_RATE { get { return 4; } }
    public static float ENEMY_MUTANT_SIZE { get { return 2.5f; } }
    public static float MUTANT_ENMEY_DROP_CARD_RATE { get { return 2.0f; } }
    /// <summary>
    /// Elites drop cards at rate 1 in Zone mode and 5 in every other mode. This follows the same
    /// Zone split as the elite value in GetEnemyValue.
    /// </summary>
    public static float ELITE_ENMEY_DROP_CARD_RATE { 
        get
        { 
            if (GameArchive.I.IsModeZone)
            {
                return 1f;
            }
            return 5f;
        }
    }

    public static float RATE_SPEED_PER_ENGINE { get { return 0.1f; } }
    public static float RATE_DROP_MONEY_BATTLE { get { return 25f; } }
    public static float RATE_DROP_MONEY { get { return 33f; } }
    public static int CASH_MAX { get { return 999999; } }
    public static float RateSpawnWeaponKindMin { get { return 3f; } }
    public static int STAGE_WEAPON_MAX { get { return 4;} }
    public static int WeaponsDurability { get { return 3; } } 
    /// <summary>
    /// The Vector4 is converted to Color on each read, so every read yields a new value with the
    /// same components.
    /// </summary>
    public static Color DefaultTextColor { get { return new Vector4(0.2f, 0.2f, 0.2f, 1f); } }
    public static Color DefaultTextColorRed { get { return new Vector4(1f, 0.375f, 0.375f, 1f); } }
    public static float BOMB_DEFAULT_RANGE { get { return 10f; } }
    public static float BOMB_DEFAULT_TIME { get { return 1f; } }

    public static float STAGE_BOMB_DEFAULT_TIME { get { return 1f; } }
    public static float STAGE_BOMB_MAX_RANGE { get { return 15f; } }

    public static float TIME_NODAMAGE_WEAPON { get { return 0.5f; } }
    public static float RATE_GET_NO_UNLOCK_SHIP { get { return 5f; } }


    /// <summary>
    /// Each read rolls a new random offset outside Zone mode, so callers that need a stable
    /// interval must store the result. The modes are tested in order Voyage, Main, Zone. If none
    /// matches, or Main mode runs on an unlisted difficulty, the value stays at 99999 before the
    /// offset is added.
    /// </summary>
    public static float INTERVAL_SPAWN_ELITE 
    {
        get 
        {
            float elite = 99999f;
            if (GameArchive.I.IsModeVoyage)
            {
                elite = 150;
            }
            else if (GameArchive.I.IsModeMain)
            {
                switch (GameArchive.I.CurrentDifficulty)
                {
                    case DIFFICULTY.SpaceTrucker: elite = 210; break;
                    case DIFFICULTY.StarFighter: elite = 190; break;
                    case DIFFICULTY.GaracticAce: elite = 170; break;
                    case DIFFICULTY.HellsVoyager: elite = 150; break;
                }
            }
            else if (GameArchive.I.IsModeZone)
            {
                // The Zone interval falls by 0.3 per point of ZoneScore and is clamped to 4..25.
                // Example: a score of 20 gives 17 - 6 = 11, and a score of 50 would give 2, which
                // the clamp raises to 4. This branch needs MainManager.I to exist.
                elite =  Mathf.Clamp((17f - MainManager.I.ZoneScore * 0.3f), 4f, 25f);
            }



            if (!GameArchive.I.IsModeZone)
            {
                // The integer Random.Range returns -70 through 19. For example, Voyage's 150
                // becomes a value from 80 to 169, and SpaceTrucker's 210 becomes a value from 140
                // to 229.
                elite += Random.Range(-70, 20);
            }
            return elite;
        }
    }
    public static float INTERVAL_VOYAGE_WEAPON { get { return 10; } }
    public static float INTERVAL_VOYAGE_ITEM { get { return 40; } }
    public static float INTERVAL_VOYAGE_EVENT { get { return 45; } }
    public static float INTERVAL_VOYAGE_ENEMY { get { return 0.55f; } }
    public static float INTERVAL_SPAWN_ASTEROID_VOYAGE { get { return 20f; } }
    public static float TIME_DELETE_VOYAGE_WEAPON { get { return 60f; } }
   
    public static int HUMAN_VALUE { get { return 300; } }
    public static int HUMAN_SCORE_VALUE { get { return 8000; } }
    public static int VOYAGE_TREASURE_SCORE { get { return 13000; } }
    public static int VOYAGE_TREASURE_REWARD { get { return 1000; } }
    public static int VOYAGE_BOUNTY_REWARD { get { return 800; } }
    public static float VOYAGE_PIRATE_ESCAPE_TIME { get { return 25; } }
    public static float VOYAGE_NOVA_TIME_MIN { get { return 60; } }
    public static float VOYAGE_NOVA_TIME_MAX { get { return 360; } }
    public static float TIME_NO_DAMAGE { get { return 2f; } }

    public static int TriggerCountShowAd { get { return 4; } }
    public static float TriggerTimerShowAd { get { return 600f; } }
    public static float BULLET_KILL_DISTANCE { get { return 40f; } }
    public static float ASTEROID_KILL_DISTANCE { get { return 80f; } } 
    /// <summary>
    /// The ad bonus is half the cash score, using integer division, clamped to 800..3000. Examples:
    /// the default 0 gives 800, 5000 gives 2500, 2501 gives 1250, and 9000 gives 3000.
    /// </summary>
    public static int GetAdBonus(int _cashScore = 0)
    {
        int value = _cashScore / 2;
        value = Mathf.Clamp(value, 800, 3000);
        return value;
    }
    public static int SINGLE_PENETRATE_RATE { get { return 50; } }
    public static float RATE_APPEAR_STAGE_ITEM {   get { return 33f; } }
    public static int GIFT_VALUE
    {
        get
        {
            // The gift grows by 15 per gift already counted and reaches the 10000 cap at a count
            // of 400 (4000 + 6000). The 4000 lower bound only matters if the saved count is
            // negative.
            return Mathf.Clamp(4000 + (15 * LocalDataMgr.I.m_GameData.m_CountGift), 4000, 10000);
        }
    }
    public static int SELECT_RENTAL_NUM { get { return 3; } }
    public static int NEED_GIFT_TIME { get { return 500; } }

    /// <summary>
    /// Looks up the threshold for the saved ship unlock level, or for the level below it when
    /// _preExp is true. The index is clamped to the table, so level 3 gives 900, or 400 with
    /// _preExp, and level 0 with _preExp reads index 0 and returns 0.
    /// </summary>
    public static int GetNextUnlockExp(bool _preExp = false)
    {
        int value = LocalDataMgr.I.m_GameData.m_ShipUnlockLv;
        if (_preExp)
        {
            value--;
        }
        // The table has 34 entries ending in -1. Any level at or beyond the last index returns -1
        // because of the clamp.
        int[] arrayD = new int[] { 0 , 100, 400, 900, 1535, 2341, 3366, 4666, 6318, 8416, 11081, 14464, 18762, 24219, 31151, 39953, 
            51133, 65331, 83362, 106261, 135344, 172279, 219186, 278759, 354415, 450500, 572527, 727501, 924318, 1174276, 1491722, 1894879, 2406889, -1};
        value = Mathf.Clamp(value, 0, arrayD.Length - 1);
        

        // When the SHIP_TYPE member count differs from the table length, this only logs an error;
        // the clamped lookup still runs and returns a value.
        if (System.Enum.GetValues(typeof(SHIP_TYPE)).Length != arrayD.Length)
        {
            Debug.LogError("UnlockLvUpに必要なCashの配列の定義が足りません");
        }
        int needCash = arrayD[value];
        return needCash;
    }


    /// <summary>
    /// Returns a fresh 3x3 grid on every call, so callers can change it without affecting later
    /// calls. The first index is the row. In every grid here, including the default used for None
    /// and unlisted types, the centre cell [1,1] holds 1. The array allocated on declaration is
    /// always replaced by the switch.
    /// </summary>
    public static int[,] GetWeaponArray(SHIP_TYPE _type)
    {

        int[,] weaponArray = new int[3, 3];
        switch(_type)
        {
            case SHIP_TYPE.None:
            default: weaponArray = new int[,] { { 0, 0, 0 }, { 0, 1, 0 }, { 0, 0, 0 } }; break;
            case SHIP_TYPE.Single: weaponArray = new int[,] { 
                { 1, 0, 1},
                { 0, 1, 0},
                { 0, 0, 0} }; break;
            case SHIP_TYPE.SingleVirtical: weaponArray = new int[,] {
                { 0, 1, 0},
                { 0, 1, 0},
                { 0, 2, 0} }; break;
            case SHIP_TYPE.SingleHorizon: weaponArray = new int[,] {
                    { 0, 4, 0},
                    { 1, 1, 1},
                    { 0, 0, 0} }; break;
            case SHIP_TYPE.Double: weaponArray = new int[,] {
                { 0, 1, 0},
                { 0, 1, 0},
                { 2, 0, 2} }; break;
             case SHIP_TYPE.Bomber:  weaponArray = new int[,]  {
                { 0,  0, 0},
                { 0,  1, 0},
                { 9,  0, 9} }; break;
            case SHIP_TYPE.Defender:  weaponArray = new int[,] {
                { 0, 12, 0},
                { 12, 1, 12 },
                { 0, 12, 0 } }; break;
            case SHIP_TYPE.God:  weaponArray = new int[,] {
                   { 5, 4, 5},
                   { 12,  1, 12},
                   { 10,  3, 10} }; break;
            case SHIP_TYPE.Laser:  weaponArray = new int[,] {
                   { 3, 0, 3},
                   { 0, 1 , 0},
                   { 0, 0, 0} }; break;
            case SHIP_TYPE.Penetrate:  weaponArray = new int[,] {
                   { 5, 0, 5},
                   { 0, 1 , 0},
                   { 0, 1, 0} }; break;
            case SHIP_TYPE.PingPong:  weaponArray = new int[,] {
                { 0, 0, 0},
                { 11, 1 , 11},
                { 0, 1, 0} }; break;
            case SHIP_TYPE.Rapid:  weaponArray = new int[,] {
                   { 4, 0, 4},
                   { 0, 1, 0},
                   { 0, 16, 0} }; break;
            case SHIP_TYPE.Rocketer:  weaponArray = new int[,] {
                   { 0, 1, 0},
                   { 0, 1 , 0},
                   { 10, 0, 10} }; break;
            case SHIP_TYPE.ShotGuner:  weaponArray = new int[,] {
                { 0, 0, 0},
                { 0, 1 , 0},
                { 6, 12, 6}  }; break;
            case SHIP_TYPE.Spiker:  weaponArray = new int[,] {
                   { 8, 0, 0},
                   { 0, 1, 0 },
                   { 0, 0, 8 } }; break;
            case SHIP_TYPE.Wider:  weaponArray = new int[,] {
                   { 0, 0, 0},
                   { 7, 1 , 7 },
                   { 0, 0, 0} }; break;
            case SHIP_TYPE.HappyTrigger:   weaponArray = new int[,] {
                { 1, 0, 1},
                { 1, 1 , 1 },
                { 0, 1, 0} }; break;
            case SHIP_TYPE.Ace:    weaponArray = new int[,] {
               { 10, 0, 10 },
               { 5,  1, 5 },
               { 0, 16, 0} }; break;
            case SHIP_TYPE.Gatekeeper:    weaponArray = new int[,] {
                   { 0,  12, 0},
                   { 8,   1, 8 },
                   { 0,  12, 0}  }; break;
            case SHIP_TYPE.Killer:    weaponArray = new int[,] {
                   { 0, 8, 0},
                   { 9,1 , 9}, 
                   { 6,  0, 6} }; break;
            case SHIP_TYPE.Dice:    weaponArray = new int[,] {
                   { 2, 0, 2},
                   { 0, 1, 0},
                   { 1, 0, 1} }; break;
            case SHIP_TYPE.Senpai:    weaponArray = new int[,] {
                   { 3, 5, 0}, 
                   { 0, 1, 0}, 
                   { 0, 12, 3} }; break;
            case SHIP_TYPE.Hurricane:  weaponArray = new int[,] {
               { 8, 0, 0},
               { 0, 1 , 8},
               { 8, 0, 0}}; break;
            case SHIP_TYPE.Phalanx:  weaponArray = new int[,] {
                   { 12,5,12},
                   { 0, 1 , 0},
                   { 12,5,12} }; break;
            case SHIP_TYPE.Bullet:  weaponArray = new int[,]{
                { 9, 9, 9},
                { 16, 1 , 16},
                { 9, 9, 9} }; break;
            case SHIP_TYPE.BullHorn:  weaponArray = new int[,] {
                   { 1,2,1},
                   { 12,1, 12},
                   { 6,0,6} }; break;
            case SHIP_TYPE.BearClaw:  weaponArray = new int[,] {
                   { 7,0,7},
                   { 3, 1 , 3},
                   { 12, 3, 12} }; break;
            case SHIP_TYPE.Raiden:  weaponArray = new int[,] {
                   { 0,5,0},
                   { 15,1, 15},
                   { 0,  0, 0} }; break;
            case SHIP_TYPE.Storm:  weaponArray = new int[,] {
                   { 15,  0, 15},
                   { 0,   1, 0},
                   { 15,  0, 15} }; break;
            case SHIP_TYPE.RunGun:  weaponArray = new int[,] {
                   { 0,   14, 0},
                   { 0,   1, 0},
                   { 4,   14, 4} }; break;
            case SHIP_TYPE.Dragoon:  weaponArray = new int[,] {
                   { 4,   3, 4},
                   { 14,  1, 14},
                   { 15,  6, 15} }; break;
            case SHIP_TYPE.Yamato:  weaponArray = new int[,] {
                    {12,   14,  12},
                    {14,    1,  14},
                    {2,    12,  2} }; break;
            case SHIP_TYPE.Friends:  weaponArray = new int[,] {
                   { 13,  0, 13},
                   { 0,   1, 0},
                   { 0,   0, 0} }; break;
            case SHIP_TYPE.Factory:  weaponArray = new int[,] {
                   { 7,   13, 7},
                   { 0,   1,  0},
                   {13,   0, 13} }; break;
        }
        return weaponArray;
    }
    /// <summary>
    /// None and any ship type not listed return an empty string. Callers that display the name must
    /// handle that case.
    /// </summary>
    public static string GetShipTypeName(SHIP_TYPE _type)
    {
        string returnValue = string.Empty;

        switch (_type)
        {
            case SHIP_TYPE.None: returnValue = string.Empty; break;
            case SHIP_TYPE.Single: returnValue = "Puppy"; break;
            case SHIP_TYPE.SingleVirtical: returnValue = "Snake"; break;
            case SHIP_TYPE.SingleHorizon: returnValue = "Viper"; break;
            case SHIP_TYPE.Bomber: returnValue = "Demolit"; break;
            case SHIP_TYPE.Defender: returnValue = "Knight's Shiled"; break;
            case SHIP_TYPE.God: returnValue = "Jorker"; break;
            case SHIP_TYPE.HappyTrigger: returnValue = "Trigger"; break;
            case SHIP_TYPE.Laser: returnValue = "The.Line"; break;
            case SHIP_TYPE.Penetrate: returnValue = "Ripping Nuck"; break;
            case SHIP_TYPE.PingPong: returnValue = "PingPong"; break;
            case SHIP_TYPE.Rapid: returnValue = "Falco"; break;
            case SHIP_TYPE.Rocketer: returnValue = "Ranvo"; break;
            case SHIP_TYPE.ShotGuner: returnValue = "Mr.Gang"; break;
            case SHIP_TYPE.Spiker: returnValue = "Hard Puncher"; break;
            case SHIP_TYPE.Wider: returnValue = "Crying Kid"; break;
            case SHIP_TYPE.Double: returnValue = "Path Finder"; break;
            case SHIP_TYPE.Ace: returnValue = "Ace"; break;
            case SHIP_TYPE.Gatekeeper: returnValue = "Gate Keeper"; break;
            case SHIP_TYPE.Killer: returnValue = "Killer.10"; break;
            case SHIP_TYPE.Dice: returnValue = "Dice"; break;
            case SHIP_TYPE.Senpai: returnValue = "Senpai"; break;
            case SHIP_TYPE.Hurricane: returnValue = "Hurricane"; break;
            case SHIP_TYPE.Phalanx: returnValue = "Phalanx"; break;
            case SHIP_TYPE.Bullet: returnValue = "Bullet"; break;
            case SHIP_TYPE.BullHorn: returnValue = "Bull Horn"; break;
            case SHIP_TYPE.BearClaw: returnValue = "Bear Claw"; break;
            case SHIP_TYPE.Friends: returnValue = "Friends"; break;
            case SHIP_TYPE.Factory: returnValue = "Factory"; break;
            case SHIP_TYPE.RunGun: returnValue = "RunGun"; break;
            case SHIP_TYPE.Storm: returnValue = "Storm"; break;
            case SHIP_TYPE.Raiden: returnValue = "Raiden"; break;
            case SHIP_TYPE.Dragoon: returnValue = "Dragoon"; break;
            case SHIP_TYPE.Yamato: returnValue = "Yamato"; break;
        }

        return returnValue;
    }

    /// <summary>
    /// Reads the active support from GameArchive.I on each call, so the title follows whatever
    /// support is set at that moment. The titles are the same in every region, and None or an
    /// unlisted support returns an empty string.
    /// </summary>
    public static string GetRandomSupportLog()
    {
        RANDOM_SUPPORT type = GameArchive.I.CurrentSupport;
        string returnValue = string.Empty;
        switch (type)
        {
            case RANDOM_SUPPORT.None:
            default:
                returnValue = string.Empty;
                break;
            case RANDOM_SUPPORT.AddRateCash:
                returnValue = "Cash Rush";
                break;
            case RANDOM_SUPPORT.AddWeaponPower:
                returnValue = "Deadly Weapon";
                break;
            case RANDOM_SUPPORT.AddNumWeapon:
                returnValue = "Trigger Happy";
                break;
            case RANDOM_SUPPORT.AddNumBomb:
                returnValue = "Bomber";
                break;
            case RANDOM_SUPPORT.AddShipRemain:
                returnValue = "Add Ship";
                break;
            case RANDOM_SUPPORT.LongShield:
                returnValue = "Long Shield";
                break;
            case RANDOM_SUPPORT.Penetrate:
                returnValue = "Penetrate";
                break;
            case RANDOM_SUPPORT.SameWeapon:
                returnValue = "Love One Weapon";
                break;
            case RANDOM_SUPPORT.OverDrive:
                returnValue = "Over Drive";
                break;
            case RANDOM_SUPPORT.SuperDrone:
                returnValue = "Super Drone";
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Like GetRandomSupportLog, this reads the current support each call. It then picks one of two
    /// switches by region, and both cover the same supports. None or an unlisted support returns an
    /// empty string in either language.
    /// </summary>
    public static string GetRandomSupportDetailLog()
    {
        RANDOM_SUPPORT type = GameArchive.I.CurrentSupport;
        string returnValue = string.Empty;
        if (GameArchive.I.RegionIsJapan())
        {
            switch (type)
            {
                case RANDOM_SUPPORT.None:
                default:
                    returnValue = string.Empty;
                    break;
                case RANDOM_SUPPORT.AddRateCash:
                    returnValue = "キャッシュを落とす確率が1.5倍";
                    break;
                case RANDOM_SUPPORT.AddWeaponPower:
                    returnValue = "全ての兵器の攻撃力が125%";
                    break;
                case RANDOM_SUPPORT.AddNumWeapon:
                    returnValue = "兵器発見率に20%加算";
                    break;
                case RANDOM_SUPPORT.AddNumBomb:
                    returnValue = "ボム追加+1";
                    break;
                case RANDOM_SUPPORT.AddShipRemain:
                    returnValue = "残機追加+1";
                    break;
                case RANDOM_SUPPORT.LongShield:
                    returnValue = "復活後のシールドを延長";
                    break;
                case RANDOM_SUPPORT.Penetrate:
                    returnValue = "シングルショットがたまに貫通";
                    break;
                case RANDOM_SUPPORT.SameWeapon:
                    returnValue = "同時に同じ兵器を発見";
                    break;
                case RANDOM_SUPPORT.OverDrive:
                    returnValue = "移動速度が15%Up";
                    break;
                case RANDOM_SUPPORT.SuperDrone:
                    returnValue = "ドローンの能力150%";
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case RANDOM_SUPPORT.None:
                default:
                    returnValue = string.Empty;
                    break;
                case RANDOM_SUPPORT.AddRateCash:
                    returnValue = "1.5 times the rate of dropping the cache";
                    break;
                case RANDOM_SUPPORT.AddWeaponPower:
                    returnValue = "The attack power of all weapons is 125%";
                    break;
                case RANDOM_SUPPORT.AddNumWeapon:
                    returnValue = "Add 20% to weapons discovery rate";
                    break;
                case RANDOM_SUPPORT.AddNumBomb:
                    returnValue = "Add bomb +1";
                    break;
                case RANDOM_SUPPORT.AddShipRemain:
                    returnValue = "Add Ship's life +1";
                    break;
                case RANDOM_SUPPORT.LongShield:
                    returnValue = "Extended shield time after resurrection";
                    break;
                case RANDOM_SUPPORT.Penetrate:
                    returnValue = "Single Shot penetrate sometimes";
                    break;
                case RANDOM_SUPPORT.SameWeapon:
                    returnValue = "Find the same weapon at the same time";
                    break;
                case RANDOM_SUPPORT.OverDrive:
                    returnValue = "Movement speed is 115%";
                    break;
                case RANDOM_SUPPORT.SuperDrone:
                    returnValue = "Drone's ability is 150%";
                    break;
            }
        }

        return returnValue;
    }





    /// <summary>
    /// The price grows with the square of the ship type's integer value. The value is squared,
    /// halved with integer division, then multiplied by 30 and added to 200. Examples: value 0
    /// gives 200, 3 gives 9/2 = 4 and 320, and 10 gives 50 and 1700.
    /// </summary>
    public static int GetShipValue(SHIP_TYPE _type)
    {
        int nowLv = (int)_type;

        nowLv = nowLv * nowLv / 2;
        int valueBase = 200 + nowLv * 30;
        return valueBase;
    }


    /// <summary>
    /// This is a public field rather than a getter, so any code can reassign it, and the new value
    /// is seen by every reader afterwards.
    /// </summary>
    public static float TIME_LONG_TAP_TRIGGER = 0.5f;



    /// <summary>
    /// The weapon enum's integer value indexes m_WeaponSprite, so the sprite array's order must
    /// follow the enum. Out-of-range values are clamped to the first or last sprite. The array must
    /// hold at least one sprite.
    /// </summary>
    public static Sprite LoadWeaponSprite(WEAPON_TYPE _type)
    {
        int typeUint = (int)_type;
        typeUint = Mathf.Clamp(typeUint,0,GameArchive.I.m_WeaponSprite.Length - 1);
        Sprite sp = GameArchive.I.m_WeaponSprite[typeUint];
        return sp;
    }

    /// <summary>
    /// The path is the drone icon folder path followed by the enum member name, so each icon asset
    /// must be named exactly like its DRONE_TYPE member.
    /// </summary>
    public static Sprite LoadDroneSprite(DRONE_TYPE _type)
    {
        Sprite sp;
        string path = ResourcePath.GetPath(ResourcePath.RESOURCE_TYPE.IconDrone) + _type.ToString();
        sp = LoadResource.LoadAt<Sprite>(path);
        return sp;
    }

    /// <summary>
    /// The drone list is built in cumulative tiers: each higher _listNo keeps every earlier drone
    /// and appends more. A negative number returns an empty list. Tier 0 has 2 drones, 1 has 4, 2
    /// has 6, 3 has 8, then one more per tier up to 12 at 7. Numbers above 7 return the full 12.
    /// The entries are the enum values cast to int.
    /// </summary>
    public static List<int> GetDroneTypeArray(int _listNo)
    {
        List<int> listArray = new List<int>();

        if (_listNo >= 0)
        {
            listArray.Add((int)DRONE_TYPE.Shot4Way);
            listArray.Add((int)DRONE_TYPE.Repair);
        }

        if (_listNo >= 1)
        {
            listArray.Add((int)DRONE_TYPE.Mine);
            listArray.Add((int)DRONE_TYPE.Decoy);
        }

        if (_listNo >= 2)
        {
            listArray.Add((int)DRONE_TYPE.ShotGun);
            listArray.Add((int)DRONE_TYPE.Cash);
        }
        
        if (_listNo >= 3)
        {
            listArray.Add((int)DRONE_TYPE.Laser);
            listArray.Add((int)DRONE_TYPE.Spike);
        }
        if (_listNo >= 4)
        {
            listArray.Add((int)DRONE_TYPE.Missile);
        }
        if (_listNo >= 5)
        {
            listArray.Add((int)DRONE_TYPE.Double);
        }
        if (_listNo >= 6)
        {
            listArray.Add((int)DRONE_TYPE.Cannon);
        }
        if (_listNo >= 7)
        {
            listArray.Add((int)DRONE_TYPE.Taser);
        }

        return listArray;
    }
}
