using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Don't Destroy on Load に設置して保持しておきたいデータなどをを保管するクラス
/// </summary>
public class GameArchive : MonoBehaviour
{
    /// <summary>
    /// インスタンス
    /// </summary>
    public static GameArchive I { get; private set; }

    /// <summary>
    /// The serialized 720 is only a starting value: SetResolution overwrites it with 1920 or 1280
    /// before it is ever used to size the screen.
    /// </summary>
    [SerializeField]
    int m_Width = 720; //ゲーム内での基本横幅

    /// <summary>
    /// Stays 0 until Start assigns height divided by width. SetResolution multiplies the width by
    /// it, so a SetResolution or LoadPrefs call made before Start would request a height of 0.
    /// </summary>
    float m_Rate; //画面縦横比率

    /// <summary>
    /// REGION.NONE means "not resolved yet". RegionCode fills this lazily from PlayerPrefs or the
    /// system language, and ResetDontDestroyManager puts it back to NONE so the next read reloads
    /// it.
    /// </summary>
    REGION m_Region;
    public bool m_IsPleaseReview;
    public bool m_IsLogin;
    //ユーザー設定 ここから========
    QUALITY m_CurrentQuality;
    /// <summary>
    /// The Later default only covers the time before LoadPrefs runs. LoadPrefs replaces it with the
    /// stored value, and the NowReviewState setter writes every change back.
    /// </summary>
    REVIEW_STATE m_ReviewPanelState = REVIEW_STATE.Later;
    /// <summary>基本でも乱数を使えるか／リプレイでのみ使えるか</summary>
    RANDOM_SUPPORT m_CurrentSuppport;
    /// <summary>
    /// Restored by LoadPrefs with 0 as the fallback. SetShipType is the only setter here, and it
    /// also persists the value.
    /// </summary>
    SHIP_TYPE m_CurrentShipType;
    [SerializeField]
    string m_PlayerName;
    [SerializeField]
    bool m_FixityStick;
    [SerializeField]
    bool m_Vibrate;
    /// <summary>部屋が鍵付きかどうか</summary>
    [SerializeField]
    bool m_LockedRoom;
    /// <summary>
    /// These four floats hold the raw values LoadPrefs read before it builds the two anchor
    /// vectors. ChangeStickPos updates the anchors and PlayerPrefs directly and leaves these fields
    /// unchanged.
    /// </summary>
    float m_LeftStickXPos;
    float m_LeftStickYPos;
    float m_RightStickXPos;
    float m_RightStickYPos;
    /// <summary>
    /// Selects which pair of equip lists is in use: 1 picks the "01" lists, and 0 (or, in the list
    /// properties, any value other than 1) picks the base lists. SetCardSetNo maps values above 1
    /// to 0.
    /// </summary>
    int m_CurrentCardModuleSetNo;
    /// <summary>
    /// Purchase flags. They are set by PurchaseNoAds and PurchaseDoubleCash, cleared by
    /// ResetPurchase, and restored by LoadPrefs.
    /// </summary>
    bool m_NoAds;
    bool m_DoubleCash;
    /// <summary>
    /// Holds -1 when no palette has been saved yet, because that is LoadPrefs' fallback.
    /// </summary>
    int m_SelectPaletteNo;
    //ユーザー設定 ここまで========

    //グラフィクス設定　ここから========
    public Sprite[] m_WeaponSprite;
    /// <summary>
    /// GetRareColor indexes this array at 0 to 3, so it needs at least four colours assigned in the
    /// inspector.
    /// </summary>
    public Color[] m_CardModuleColorArray;
    //グラフィクス設定　ここまで========

    //データ　ここから========
    public int m_InterAdCount;
    /// <summary>
    /// Consumed by ResetGameTimer, which divides it by the game speed, adds the result to the ad
    /// and gift timers, and then sets it back to 0.
    /// </summary>
    public float m_GamingTimer;
    /// <summary>
    /// Grows on each ResetGameTimer call and is never cleared in this class.
    /// </summary>
    public float m_InterAdTimer;
    //データ　ここまで========

    //リザルト時によく使う　ここから========
    [SerializeField]
    MODE m_CurrentMode;
    [SerializeField]
    STAR_SYSTEM m_CurrentStarSystem = STAR_SYSTEM.Maqula;
    [SerializeField]
    DIFFICULTY m_CurrentDifficulty = DIFFICULTY.StarFighter;
    [SerializeField]
    TERRA_DISTANCE m_CurrentTerraDistance;
    [SerializeField]
    bool m_IsBattle;
    [SerializeField]
    bool m_IsCoop;
    /// <summary>
    /// The view number drives two flags: 0 means normal view, any nonzero value means cockpit, and
    /// 1 also means gyro. ChangeCockpitMode never leaves it at 1, so within this class gyro comes
    /// only from a stored value of 1 read by LoadPrefs.
    /// </summary>
    public int m_ViewNo;
    [SerializeField]
    bool m_IsCockpit;
    [SerializeField]
    bool m_IsGyro;
    public bool IsCoopOk;
    //リザルト時によく使う　ここまで========

    FRAMERATE m_CurrentTargetFps = FRAMERATE.FPS_60;
    /// <summary>
    /// Cycled by ChangeGameSpeed through 1.0, 1.2 and 0.9. ResetGameTimer divides play time by it,
    /// so it must stay nonzero.
    /// </summary>
    float m_CurrentGameSpeed = 1.0f;
    //ユーザー設定　スティック
    public Vector2 m_LeftStickAnchor = new Vector2(300, 350);
    public Vector2 m_RigntStickAnchor = new Vector2(-300, 350);
    float m_Sensitivity = 1.0f; //感度
    float m_StickSizeLeft = 1.0f;
    float m_StickSizeRight = 1.0f;
    //ユーザー設定　ここまで

    //ユーザー設定　カードで有効化になった設定
    bool m_VisibleEffect = true;

    //設定保存キー　同一の値になるとまずいので初期値で指示
    string REVIEW_STATE_KEY = "NOW_REVIEW_STATE";
    /// <summary>
    /// The key text is what connects a setting to the data already saved on the device. Renaming
    /// any of these strings makes LoadPrefs fall back to its default for that setting.
    /// </summary>
    string TARGET_FPS_KEY = "TARGET_FPS";
    string QUALITY_KEY = "QUALITY";
    string m_PrefsKeyLanguageSetting = "LANGUAGE_KEY";
    string RANDOM_SUPPORT_KEY = "RANDOM_SUPPORT";
    string SHIP_TYPE_KEY = "SHIP_TYPE";
    string EFFECT_SETTING = "EFFECT_SETTING";
    string GAME_SPEED_KEY = "GAME_SPEED";
    string PLAYER_NAME_KEY = "PLAYER_NAME_KEY";
    string FIXTY_STICK = "FIXTY_STICK_KEY";
    string SELECT_PALETTE_KEY = "SELECT_PALETTE";
    string LOCK_ROOM_KEY = "LOCKED_ROOM";
    /// <summary>
    /// The leading space is part of these four keys. Saved stick positions are read back only under
    /// exactly this spelling.
    /// </summary>
    string LEFT_STICK_X_KEY = " LEFT_STICK_X";
    string LEFT_STICK_Y_KEY = " LEFT_STICK_Y";
    string RIGHT_STICK_X_KEY = " RIGHT_STICK_X";
    string RIGHT_STICK_Y_KEY = " RIGHT_STICK_Y";
    string NO_ADS_KEY = "NO_ADS";
    string DOUBLE_CASH = "DOUBLE_CASH";
    string CardModuleSetNo = "CARD_MOSULE_SET_NO";
    string COCKPIT_MODE_KEY = "COCKPIT_MODE";
    string SENSITIVITY_KEY = "SENSITIVITY";
    string STICK_SIZE_LEFT_KEY = "STICK_SIZE_LEFT";
    string STICK_SIZE_RIGHT_KEY = "STICK_SIZE_RIGHT";
    string VIBRATE_KEY = "VIBRATE";

    /// <summary>
    /// Starts empty rather than null, so code that loops over it does nothing until entries are
    /// assigned.
    /// </summary>
    public PaletteData[] m_PaletteArray = new PaletteData[0];

    public string m_OnlineVersion = string.Empty;
    public string m_OnlineVersionCoop = string.Empty;

    /// <summary>
    /// These two values are both the speeds ChangeGameSpeed assigns and the bounds it compares
    /// against, so changing either one changes the cycle.
    /// </summary>
    float _slow = 0.9f;
    float _fast = 1.2f;

    private void Awake()
    {
        //シングルトン対策: 最初に生成されたこのインスタンスでなかったら★
        if (I != null)
        {
            //自身のゲームオブジェクトを削除 ★
            Destroy(gameObject);
            return; //★
        }

        I = this;

        //自身のゲームオブジェクトを別シーンに遷移しても削除せずに保持する
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The order matters: m_Rate must be set before LoadPrefs, because LoadPrefs calls
    /// SetResolution, which multiplies by m_Rate.
    /// </summary>
    private void Start()
    {
        //自身の画面縦横比率を計算
        m_Rate = (float)Screen.height / (float)Screen.width;

        DOTween.Init();

        // Settings are read once here. Later changes go through the Change and Set methods, which
        // update both the fields and PlayerPrefs, so a reload is not needed.
        LoadPrefs();
        //セーブデータのロードはオートセーブの仕様上ここでは行わない（ロード中にセーブをするとデータが消失する）

        RankingUtility.Auth();

    }

    /// <summary>
    /// ユーザー設定を端末から呼び出す関数、画面遷移のたびに最新のデータを読み込む必要はないので、ゲームスタート時に１回呼ぶ
    /// </summary>
    public void LoadPrefs()
    {
        //画面設定
        m_CurrentTargetFps = (FRAMERATE)PlayerPrefs.GetInt(TARGET_FPS_KEY, (int)FRAMERATE.FPS_60);
        // Any stored value other than FPS_60 gives 30 frames per second, the same way ChangeFPS
        // toggles between the two.
        if (m_CurrentTargetFps == FRAMERATE.FPS_60)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
        // SetResolution reads the QUALITY key itself, so the quality setting is restored here as a
        // side effect of applying the resolution.
        SetResolution();

        m_ReviewPanelState = (REVIEW_STATE)PlayerPrefs.GetInt(REVIEW_STATE_KEY, (int)REVIEW_STATE.Later);

        //ゲームゲーム
        m_CurrentSuppport = (RANDOM_SUPPORT)PlayerPrefs.GetInt(RANDOM_SUPPORT_KEY, 0);
        m_CurrentShipType = (SHIP_TYPE)PlayerPrefs.GetInt(SHIP_TYPE_KEY, 0);
        // Booleans are stored as ints, and only an exact 1 counts as true. Here a missing key
        // reads as unlocked.
        m_LockedRoom = PlayerPrefs.GetInt(LOCK_ROOM_KEY, 0) == 1;

        //設定
        m_VisibleEffect = PlayerPrefs.GetInt(EFFECT_SETTING, 1) == 1;
        m_CurrentCardModuleSetNo = PlayerPrefs.GetInt(CardModuleSetNo, 0);
        m_CurrentGameSpeed = PlayerPrefs.GetFloat(GAME_SPEED_KEY, 1.0f);
        m_PlayerName = PlayerPrefs.GetString(PLAYER_NAME_KEY, "Player");
        m_FixityStick = PlayerPrefs.GetInt(FIXTY_STICK, 0) == 1;
        // -1 stands for "no palette chosen". SetSelectPalette stores the number exactly as it is
        // given.
        m_SelectPaletteNo = PlayerPrefs.GetInt(SELECT_PALETTE_KEY, -1);

        m_LeftStickXPos = PlayerPrefs.GetFloat(LEFT_STICK_X_KEY, 300.0f);
        m_LeftStickYPos = PlayerPrefs.GetFloat(LEFT_STICK_Y_KEY, 350.0f);
        m_RightStickXPos = PlayerPrefs.GetFloat(RIGHT_STICK_X_KEY, -300.0f);
        m_RightStickYPos = PlayerPrefs.GetFloat(RIGHT_STICK_Y_KEY, 350.0f);
        // The anchors are rebuilt from the four floats. With nothing saved they become (300,350)
        // and (-300,350), the same as the field initializers.
        m_LeftStickAnchor = new Vector2(m_LeftStickXPos, m_LeftStickYPos);
        m_RigntStickAnchor = new Vector2(m_RightStickXPos, m_RightStickYPos);

        // The view number sets both flags. For example, 0 gives neither cockpit nor gyro, 1 gives
        // both, and 2 gives cockpit only.
        m_ViewNo = PlayerPrefs.GetInt(COCKPIT_MODE_KEY, 0);
        m_IsCockpit = m_ViewNo != 0;
        m_IsGyro = m_ViewNo == 1;
        m_Sensitivity = PlayerPrefs.GetFloat(SENSITIVITY_KEY, 1.0f);
        m_StickSizeLeft = PlayerPrefs.GetFloat(STICK_SIZE_LEFT_KEY, 1.0f);
        m_StickSizeRight = PlayerPrefs.GetFloat(STICK_SIZE_RIGHT_KEY, 1.0f);
        m_Vibrate = PlayerPrefs.GetInt(VIBRATE_KEY, 1) == 1;

        // Purchase state comes only from PlayerPrefs, so it is lost if local prefs are cleared.
        m_NoAds = PlayerPrefs.GetInt(NO_ADS_KEY, 0) == 1;
        m_DoubleCash = PlayerPrefs.GetInt(DOUBLE_CASH, 0) == 1;
    }

    /// <summary>
    /// Picks the width from the stored quality and keeps the screen's aspect ratio. For example, on
    /// a 2340×1080 landscape screen m_Rate is about 0.4615, so High requests 1920×886 and Low
    /// requests 1280×590 after truncation.
    /// </summary>
    public void SetResolution()
    {
        //解像度設定
        bool fullscreen = true;
        // Passed to Screen.SetResolution as the preferred refresh rate. It stays 60 regardless of
        // the 30/60 target frame rate setting.
        int frameRate = 60;
        //低スペック端末対応です
        m_CurrentQuality = (QUALITY)PlayerPrefs.GetInt(QUALITY_KEY, (int)QUALITY.High);
        // Any stored quality other than High takes the 1280 branch.
        if (m_CurrentQuality == QUALITY.High)
        {
            m_Width = 1920;
        }
        else
        {
            m_Width = 1280;
        }
        int width = m_Width;
        int height = (int)(m_Width * m_Rate);

        Screen.SetResolution(width, height, fullscreen, frameRate);
    }

    /// <summary>
    /// DontDestroyのシーン変更に必ず必要 シーンが遷移したら次のシーンへ移行する前に呼ぶ
    /// </summary>
    public void ResetDontDestroyManager()
    {
        // Clearing the region makes the next RegionCode read go back to PlayerPrefs instead of
        // using the cached value.
        m_Region = REGION.NONE;
    }

    public void SetStarSystem(STAR_SYSTEM _system) { m_CurrentStarSystem = _system; }
    public void SetDifficulty(DIFFICULTY _diff) { m_CurrentDifficulty = _diff; }
    /// <summary>
    /// Unlike the star system and difficulty setters above it, this one also persists the choice.
    /// </summary>
    public void SetShipType(SHIP_TYPE _type)
    {
        m_CurrentShipType = _type;
        PlayerPrefs.SetInt(SHIP_TYPE_KEY, (int)m_CurrentShipType);
    }

    public void SetMode(MODE _mode)
    {
        m_CurrentMode = _mode;
        // Only Zone has side effects: it clears battle and coop and resets the difficulty. Every
        // other mode just stores the value.
        switch (_mode)
        {
            case MODE.Zone:
                //モードが変わった瞬間１回呼ばれるのでここが無難
                SetBattle(false);
                SetCoop(false);
                SetDifficulty(DIFFICULTY.StarFighter);
                break;
        }
    }

    public void SetTerraDistance(TERRA_DISTANCE _type) { m_CurrentTerraDistance = _type; }

    /// <summary>
    /// Kept in memory only, so it is not restored on the next launch.
    /// </summary>
    public void SetBattle(bool _battle) { m_IsBattle = _battle; }

    /// <summary>固定スティックかのフラグを切り替える感じ</summary>
    public void ChangeFixityStick()
    {
        // The flag is flipped first, and the stored int is then written to match the new value.
        m_FixityStick = !m_FixityStick;
        if (m_FixityStick)
        {
            PlayerPrefs.SetInt(FIXTY_STICK, 1);
        }
        else
        {
            PlayerPrefs.SetInt(FIXTY_STICK, 0);
        }
    }

    public void ChangeVibrate()
    {
        m_Vibrate = !m_Vibrate;
        if (m_Vibrate)
        {
            if (I.IsVibrate)
            {
                MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
            }
            PlayerPrefs.SetInt(VIBRATE_KEY, 1);
        }
        else
        {
            PlayerPrefs.SetInt(VIBRATE_KEY, 0);
        }

    }

    /// <summary>
    /// Updates the anchors and the four PlayerPrefs floats in one call, so the next launch restores
    /// the same positions.
    /// </summary>
    public void ChangeStickPos(float _leftX, float _leftY, float _rightX, float _rightY)
    {
        m_LeftStickAnchor = new Vector2(_leftX, _leftY);
        m_RigntStickAnchor = new Vector2(_rightX, _rightY);

        PlayerPrefs.SetFloat(LEFT_STICK_X_KEY, _leftX);
        PlayerPrefs.SetFloat(LEFT_STICK_Y_KEY, _leftY);
        PlayerPrefs.SetFloat(RIGHT_STICK_X_KEY, _rightX);
        PlayerPrefs.SetFloat(RIGHT_STICK_Y_KEY, _rightY);
    }

    public void ChangeLockRoom(bool _lock)
    {
        // Converts the bool to 1 or 0 to match the int encoding that LoadPrefs checks with == 1.
        int lockValue = 0;
        if (_lock) lockValue = 1;
        m_LockedRoom = _lock;
        PlayerPrefs.SetInt(LOCK_ROOM_KEY, lockValue);
    }

    /// <summary>
    /// 印刷機で使うパレットを変更する関数
    /// </summary>
    /// <param name="_paletteNo"></param>
    public void SetSelectPalette(int _paletteNo)
    {
        // The number is stored without a range check, so callers must pass a valid index or -1.
        m_SelectPaletteNo = _paletteNo;
        PlayerPrefs.SetInt(SELECT_PALETTE_KEY, m_SelectPaletteNo);
    }

    /// <summary>日本語／英語の変更</summary>
    public void ChangeLanguageSetting()
    {
        // Reading RegionCode first resolves NONE to the effective language, so the toggle always
        // flips from what is actually shown. The result is then persisted.
        if (RegionCode == REGION.JAPANESE)
            m_Region = REGION.OTHER;
        else
            m_Region = REGION.JAPANESE;

        SaveLanguageSetting();
    }

    /// <summary>
    /// 表示速度の変更
    /// </summary>
    public void ChangeGameSpeed()
    {
        // Cycles 1.0 → 1.2 → 0.9 → 1.0. A value between the bounds, such as a stored 1.1, goes to
        // 1.2. Anything at or below 0.9 goes to 1.0, and anything at or above 1.2 goes to 0.9.
        if (m_CurrentGameSpeed <= _slow)
        {
            m_CurrentGameSpeed = 1.0f;
        }
        else if (m_CurrentGameSpeed >= _fast)
        {
            m_CurrentGameSpeed = _slow;
        }
        else
        {
            m_CurrentGameSpeed = _fast;
        }

        PlayerPrefs.SetFloat(GAME_SPEED_KEY, m_CurrentGameSpeed);
    }

    /// <summary>
    /// 言語設定の保存
    /// </summary>
    public void SaveLanguageSetting()
    {
        // The region is stored as its enum int. RegionCode treats a stored value of 0 or less as
        // "not saved".
        PlayerPrefs.SetInt(m_PrefsKeyLanguageSetting, (int)m_Region);
    }

    /// <summary>
    /// Adds the amount, which may be negative, and clamps the total to between 0 and CASH_MAX
    /// before saving GameData. For example, 50 cash plus -80 becomes 0, not -30.
    /// </summary>
    public void GetLostCash(int _Value)
    {
        LocalDataMgr.I.m_GameData.m_Cash += _Value;
        LocalDataMgr.I.m_GameData.m_Cash = Mathf.Clamp(LocalDataMgr.I.m_GameData.m_Cash, 0, CommonDefine.CASH_MAX);
        LocalDataMgr.I.Save(LOCAL_DATA.GameData);
    }

    #region UserSetting

    //フレームレートの変更
    public void ChangeFPS()
    {
        // Toggles between 60 and 30 and applies the frame rate at once, then persists the new
        // choice.
        if (m_CurrentTargetFps == FRAMERATE.FPS_60)
        {
            Application.targetFrameRate = 30;
            m_CurrentTargetFps = FRAMERATE.FPS_30;
        }
        else
        {
            Application.targetFrameRate = 60;
            m_CurrentTargetFps = FRAMERATE.FPS_60;
        }
        PlayerPrefs.SetInt(TARGET_FPS_KEY, (int)m_CurrentTargetFps);
    }

    //高画質と低画質の変更
    public void ChangeQuality()
    {
        // Only the stored value changes here. The screen resolution follows it the next time
        // SetResolution runs, for example through LoadPrefs.
        if (m_CurrentQuality == QUALITY.High)
        {
            m_CurrentQuality = QUALITY.Low;
        }
        else
        {
            m_CurrentQuality = QUALITY.High;
        }
        PlayerPrefs.SetInt(QUALITY_KEY, (int)m_CurrentQuality);
    }

    //ディゾルブエフェクトなどを表示するかどうか
    public void ChangeEffectSetting()
    {
        // Flips the flag and stores 1 or 0. Callers read the new state through VisibleEffect.
        m_VisibleEffect = !m_VisibleEffect;
        if (m_VisibleEffect)
        {
            PlayerPrefs.SetInt(EFFECT_SETTING, 1);
        }
        else
        {
            PlayerPrefs.SetInt(EFFECT_SETTING, 0);
        }
    }

    /// <summary>
    /// Calling this without an argument resets the sensitivity to 1.0 and persists it.
    /// </summary>
    public void ChangeSensitivity(float _value = 1.0f)
    {
        m_Sensitivity = _value;
        PlayerPrefs.SetFloat(SENSITIVITY_KEY, m_Sensitivity);
    }

    public void ChangeStickSize(int _leftOrRight, float _value)
    {
        // 0 and every unmatched value set the left stick. Only 1 sets the right stick.
        switch (_leftOrRight)
        {
            case 0:
            default:
                m_StickSizeLeft = _value;
                PlayerPrefs.SetFloat(STICK_SIZE_LEFT_KEY, m_StickSizeLeft);
                break;

            case 1:
                m_StickSizeRight = _value;
                PlayerPrefs.SetFloat(STICK_SIZE_RIGHT_KEY, m_StickSizeRight);
                break;
        }

    }
    #endregion

    public void ChangedPlayerName(string _name)
    {
        m_PlayerName = _name;
        // The name is stored exactly as given. LoadPrefs falls back to "Player" only when the key
        // is missing.
        PlayerPrefs.SetString(PLAYER_NAME_KEY, _name);
    }

    /// <summary>
    /// ゲームに乱数を使う設定を保存
    /// </summary>
    /// <param name="_no"></param>
    public void SetRandomSupport(int _no)
    {
        // The int is cast to the enum and saved without a range check.
        m_CurrentSuppport = (RANDOM_SUPPORT)_no;
        PlayerPrefs.SetInt(RANDOM_SUPPORT_KEY, _no);
    }

    /// <summary>協力プレイかどうか／ゲットメソッドで状況を返す方が無難</summary>
    public void SetCoop(bool _isCoop)
    {
        // Memory only. SetMode(MODE.Zone) also clears this flag.
        m_IsCoop = _isCoop;
    }

    /// <summary>
    /// Advances the view: 0 goes to 1, which is then bumped to 2; 2 goes to 3, which wraps to 0; a
    /// stored 1 goes to 2. The cockpit and gyro flags are then recomputed with the same rules
    /// LoadPrefs uses.
    /// </summary>
    public void ChangeCockpitMode()
    {
        m_ViewNo++;
        if (m_ViewNo >= 3)
        {
            m_ViewNo = 0;
        }
        if (m_ViewNo == 1)
        {
            m_ViewNo = 2;
        }
        PlayerPrefs.SetInt(COCKPIT_MODE_KEY, m_ViewNo);
        m_IsCockpit = m_ViewNo != 0;
        m_IsGyro = m_ViewNo == 1;
    }

    public void PurchaseNoAds()
    {
        // The message language follows RegionCode, which may trigger the lazy region lookup on
        // first use.
        if (RegionIsJapan())
        {
            CommonDialog.I.AddText("ゲーム内から広告が除去されました。", 3.0f);
        }
        else
        {
            CommonDialog.I.AddText("All Ads were removed from game.", 3.0f);
        }

        m_NoAds = true;
        PlayerPrefs.SetInt(NO_ADS_KEY, 1);

    }

    /// <summary>
    /// Shows a region-specific message first, then records the purchase in the field and in
    /// PlayerPrefs.
    /// </summary>
    public void PurchaseDoubleCash()
    {
        if (RegionIsJapan())
        {
            CommonDialog.I.AddText("今後リザルトでの獲得キャシュが倍になります", 3.0f);
        }
        else
        {
            CommonDialog.I.AddText("You can get double cash in result from now.", 3.0f);
        }

        m_DoubleCash = true;
        PlayerPrefs.SetInt(DOUBLE_CASH, 1);
    }

    /// <summary>
    /// この関数が機能しなくなる時はiOSのみです。
    /// </summary>
    public void ResetPurchase()
    {
        // Clears both purchases in memory and in PlayerPrefs, so the ads and cash bonus return
        // until the next purchase.
        m_NoAds = false;
        m_DoubleCash = false;
        PlayerPrefs.SetInt(NO_ADS_KEY, 0);
        PlayerPrefs.SetInt(DOUBLE_CASH, 0);
    }

    public void SetCardSetNo(int _no)
    {
        // Any value above 1 becomes 0, so 2 selects the base set. Negative values are stored
        // unchanged.
        if (_no > 1)
        {
            _no = 0;
        }
        m_CurrentCardModuleSetNo = _no;
        PlayerPrefs.SetInt(CardModuleSetNo, _no);
    }

    public void AddDeliveryWeapon(int _weaponNo)
    {
        // Only adds the entry to the list. It is written to disk when some later Save of GameData
        // runs, such as the one in ResetDeliveryWeapon.
        LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Add(_weaponNo);
    }

    public void ResetDeliveryWeapon()
    {
        LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Clear();
        LocalDataMgr.I.Save(LOCAL_DATA.GameData);
    }


    /// <summary>
    /// For example, 120 seconds of play at speed 1.2 counts as 100. That amount is added to the ad
    /// timer and, while no gift is held, to the gift timer. Once the gift timer exceeds
    /// NEED_GIFT_TIME, the gift is granted and the gift timer restarts from 0.
    /// </summary>
    public void ResetGameTimer()
    {
        float adTimer = I.m_GamingTimer / m_CurrentGameSpeed;
        m_InterAdTimer += adTimer;
        if (!LocalDataMgr.I.m_GameData.m_HaveGift)
        {
            LocalDataMgr.I.m_GameData.m_GiftTimer += (int)adTimer;
            if (LocalDataMgr.I.m_GameData.m_GiftTimer > CommonDefine.NEED_GIFT_TIME)
            {
                LocalDataMgr.I.m_GameData.m_HaveGift = true;
                LocalDataMgr.I.m_GameData.m_GiftTimer = 0;
            }
            // GameData is saved only in the no-gift branch. While a gift is held, only the
            // in-memory ad timer grows.
            LocalDataMgr.I.Save(LOCAL_DATA.GameData);
        }

        // Resetting here means each call counts only the play time accumulated since the previous
        // call.
        m_GamingTimer = 0;
    }


    #region Property
    //日本語／英語の取得
    public REGION RegionCode
    {
        // Resolves lazily and caches the result. If PlayerPrefs holds no positive value, the
        // system language decides between JAPANESE and OTHER, and that choice is saved at once so
        // later launches keep it.
        get
        {
            //音声の切り替えを表すフラグが初期値だったら
            if (m_Region == REGION.NONE)
            {
                int regionNo = PlayerPrefs.GetInt(m_PrefsKeyLanguageSetting, -1);
                //保存されていなかったら
                if (regionNo <= 0)
                {
                    bool isJapanese = Application.systemLanguage == SystemLanguage.Japanese;

                    //日本語か判定
                    if (isJapanese)
                        m_Region = REGION.JAPANESE;
                    else
                        m_Region = REGION.OTHER;

                    SaveLanguageSetting();
                }
                else
                {
                    m_Region = (REGION)regionNo;
                }
            }

            return m_Region;
        }
    }

    /// <summary>
    /// 選択したディフィカルティを返す
    /// </summary>
    public DIFFICULTY CurrentDifficulty
    {
        get { return m_CurrentDifficulty; }
    }

    /// <summary>
    /// 選択したシップタイプを返す
    /// </summary>
    public SHIP_TYPE CurrentShipType
    {
        get { return m_CurrentShipType; }
    }

    public REVIEW_STATE NowReviewState
    {
        // The setter writes through to PlayerPrefs, so any assignment survives a restart.
        get { return m_ReviewPanelState; }
        set
        {
            m_ReviewPanelState = value;
            PlayerPrefs.SetInt(REVIEW_STATE_KEY, (int)value);
        }
    }

    public bool VisibleEffect
    {
        get { return m_VisibleEffect; }
    }

    public string PlayerName
    {
        get { return m_PlayerName; }
    }

    /// <summary>
    /// 日本向けのリージョンかどうか？返す
    /// </summary>
    /// <returns></returns>
    public bool RegionIsJapan()
    {
        // Goes through RegionCode, so the first call may read PlayerPrefs or the system language.
        if (RegionCode == REGION.JAPANESE)
            return true;

        return false;
    }

    public FRAMERATE CurrentTargetFps { get { return m_CurrentTargetFps; } }

    public QUALITY CurrentQuality { get { return m_CurrentQuality; } }

    public bool IsBattle { get { return m_IsBattle; } }

    public STAR_SYSTEM CurrentStarSystem { get { return m_CurrentStarSystem; } }

    /// <summary>現在選択したサポート有無</summary>
    public RANDOM_SUPPORT CurrentSupport { get { return m_CurrentSuppport; } }

    /// <summary>遊ぶ機能を返します</summary>
    public MODE CurrentMode { get { return m_CurrentMode; } }

    /// <summary>メインモードかどうかを返します</summary>
    public bool IsModeMain
    {
        get { return m_CurrentMode == MODE.Main; }
    }

    /// <summary>ゾーンモードかどうかを返します</summary>
    public bool IsModeZone
    {
        get { return m_CurrentMode == MODE.Zone; }
    }



    /// <summary>ボヤージュモードかどうかを返します</summary>
    public bool IsModeVoyage
    {
        get { return m_CurrentMode == MODE.Voyage; }
    }

    public int CurrentSelectPalatte { get { return m_SelectPaletteNo; } }

    public bool IsModeTowardsTerra
    {
        get { return m_CurrentMode == MODE.TowardsTerra; }
    }

    public TERRA_DISTANCE CurrentTerraDistance { get { return m_CurrentTerraDistance; } }

    //現在のゲームの速度倍率を返す
    public float CurrentGameSpeedSetting { get { return m_CurrentGameSpeed; } }

    public bool FixedStick { get { return m_FixityStick; } }
    public float Sensitivity { get { return m_Sensitivity; } }

    /// <summary>ラウンジに基本部屋を勝手に作られた時これがFalseだと糞ゲーになるから回避を推奨</summary>
    public bool LockRoom { get { return m_LockedRoom; } }

    /// <summary>協力するかどうかの返す/シーン遷移以外では滅多に使用しない</summary>
    public bool IsCoop { get { return m_IsCoop; } }

    //ユーザー設定で画面内に座席を設定するかしないかのフラグを返す
    public bool IsCockpit
    {
        get { return m_IsCockpit; }
    }

    public bool IsGyro
    {
        get { return m_IsGyro; }
    }

    public bool IsNoAds { get { return m_NoAds; } }
    public bool IsDoubleCash { get { return m_DoubleCash; } }

    public float StickSizeLeft { get { return m_StickSizeLeft; } }
    public float StickSizeRight { get { return m_StickSizeRight; } }

    /// <summary>
    /// Exposes the raw set number. The two list properties below compare it against 1.
    /// </summary>
    public int currentCardSetNo { get { return m_CurrentCardModuleSetNo; } }

    public bool IsVibrate { get { return m_Vibrate; } }

    public List<int> currentCardSetListPassive
    {
        get
        {
            // Returns the list object held by LocalDataMgr, so changes made through it reach disk
            // on the next ModuleCardData save.
            return m_CurrentCardModuleSetNo == 1 ? LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01 : LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList;
        }
    }

    public List<int> currentCardSetListActive
    {
        get
        {
            // Same selection as the passive list: set 1 picks the "01" list, and any other value
            // picks the base list.
            return m_CurrentCardModuleSetNo == 1 ? LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01 : LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList;
        }
    }

    #endregion
    /// <summary>
    /// UpgradeLvを返す
    /// </summary>
    /// <param name="_upgradeType"></param>
    /// <param name="_weaponType"></param>
    /// <param name="_weaponElementNo"></param>
    /// <param name="_upgradeShipType"></param>
    /// <param name="_upgradeBombType"></param>
    /// <returns></returns>
    public int GetUpgradeLv(UPGRADE _upgradeType, WEAPON_TYPE _weaponType, int _weaponElementNo,
        UPGRADE_SHIP _upgradeShipType = UPGRADE_SHIP.None, UPGRADE_BOMB _upgradeBombType = UPGRADE_BOMB.None)
    {
        // Stays 0 whenever any switch falls to its default branch after logging the error.
        int result = 0;
        // Which argument matters depends on the category. Ship uses _upgradeShipType, Bomb uses
        // _upgradeBombType, Weapon uses _weaponType together with _weaponElementNo, and Drone uses
        // only _weaponElementNo.
        switch (_upgradeType)
        {
            case UPGRADE.Ship:
                switch (_upgradeShipType)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case UPGRADE_SHIP.Remain:
                        result = LocalDataMgr.I.m_UpgradeData.RemainLv;
                        break;
                    case UPGRADE_SHIP.WeaponScaner:
                        result = LocalDataMgr.I.m_UpgradeData.WeaponScanerLv;
                        break;
                    case UPGRADE_SHIP.Size:
                        result = LocalDataMgr.I.m_UpgradeData.ShipSizeLv;
                        break;
                }
                break;

            case UPGRADE.Weapon:
                // The new object is the fallback for an unmatched weapon type. The level is then
                // read from it instead of from saved data.
                UpgradeWeaponData _upgradeWeaponData = new UpgradeWeaponData();
                switch (_weaponType)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case WEAPON_TYPE.SingleShot:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_SingleShotData;
                        break;
                    case WEAPON_TYPE.DubbleShot:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_DoubleShotData;
                        break;
                    case WEAPON_TYPE.Way3:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Way3Data;
                        break;
                    case WEAPON_TYPE.Penetrate:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_PenetrateData;
                        break;
                    case WEAPON_TYPE.Laser:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_LaserData;
                        break;
                    case WEAPON_TYPE.ShotGun:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ShotGunData;
                        break;
                    case WEAPON_TYPE.Mine:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MineData;
                        break;
                    case WEAPON_TYPE.Spike:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_SpikeData;
                        break;
                    case WEAPON_TYPE.Engine:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ThrusterData;
                        break;
                    case WEAPON_TYPE.Missile:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MissileData;
                        break;
                    case WEAPON_TYPE.BouncyShot:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_BouncyShotData;
                        break;
                    case WEAPON_TYPE.Armor:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ArmorData;
                        break;
                    case WEAPON_TYPE.MiniFighter:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MiniFighter;
                        break;
                    case WEAPON_TYPE.Cannon:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Cannon;
                        break;
                    case WEAPON_TYPE.Taser:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Taser;
                        break;
                    case WEAPON_TYPE.Gatling:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Gatling;
                        break;
                    case WEAPON_TYPE.Saw:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Saw;
                        break;

                }

                // Element 0 is the appearance rate level, and elements 1 and 2 are the two value
                // levels of the selected weapon.
                switch (_weaponElementNo)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case 0:
                        result = _upgradeWeaponData.AppearanceRateLv;
                        break;
                    case 1:
                        result = _upgradeWeaponData.Value01Lv;
                        break;
                    case 2:
                        result = _upgradeWeaponData.Value02Lv;
                        break;
                }

                break;
            case UPGRADE.Bomb:
                switch (_upgradeBombType)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case UPGRADE_BOMB.Num:
                        result = LocalDataMgr.I.m_UpgradeData.BombDamageLv;
                        break;
                    case UPGRADE_BOMB.Range:
                        result = LocalDataMgr.I.m_UpgradeData.BombRangeLv;
                        break;
                    case UPGRADE_BOMB.Time:
                        result = LocalDataMgr.I.m_UpgradeData.BombTimeLv;
                        break;
                }

                break;

            case UPGRADE.Drone:
                // For drones, the element number chooses between type, effect and slot.
                switch (_weaponElementNo)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case 0:
                        result = LocalDataMgr.I.m_UpgradeData.DroneType;
                        break;
                    case 1:
                        result = LocalDataMgr.I.m_UpgradeData.DroneEffect;
                        break;
                    case 2:
                        result = LocalDataMgr.I.m_UpgradeData.DroneSlot;
                        break;

                }

                break;
        }
        return result;
    }

    /// <summary>
    /// UpgradeLvを上げる
    /// </summary>
    /// <param name="_upgradeType"></param>
    /// <param name="_weaponType"></param>
    /// <param name="_weaponElementNo"></param>
    /// <param name="_upgradeShipType"></param>
    /// <param name="_upgradeBombType"></param>
    public void UpgradeLv(UPGRADE _upgradeType, WEAPON_TYPE _weaponType, int _weaponElementNo,
    UPGRADE_SHIP _upgradeShipType = UPGRADE_SHIP.None, UPGRADE_BOMB _upgradeBombType = UPGRADE_BOMB.None)
    {
        // Follows the same routing as GetUpgradeLv, but raises the chosen level by one. There is
        // no upper limit check here.
        switch (_upgradeType)
        {
            case UPGRADE.Ship:
                switch (_upgradeShipType)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case UPGRADE_SHIP.Remain:
                        LocalDataMgr.I.m_UpgradeData.RemainLv++;
                        break;
                    case UPGRADE_SHIP.WeaponScaner:
                        LocalDataMgr.I.m_UpgradeData.WeaponScanerLv++;
                        break;
                    case UPGRADE_SHIP.Size:
                        LocalDataMgr.I.m_UpgradeData.ShipSizeLv++;
                        break;
                }
                break;

            case UPGRADE.Weapon:
                UpgradeWeaponData _upgradeWeaponData = new UpgradeWeaponData();
                switch (_weaponType)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case WEAPON_TYPE.SingleShot:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_SingleShotData;
                        break;
                    case WEAPON_TYPE.DubbleShot:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_DoubleShotData;
                        break;
                    case WEAPON_TYPE.Way3:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Way3Data;
                        break;
                    case WEAPON_TYPE.Penetrate:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_PenetrateData;
                        break;
                    case WEAPON_TYPE.Laser:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_LaserData;
                        break;
                    case WEAPON_TYPE.ShotGun:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ShotGunData;
                        break;
                    case WEAPON_TYPE.Mine:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MineData;
                        break;
                    case WEAPON_TYPE.Spike:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_SpikeData;
                        break;
                    case WEAPON_TYPE.Engine:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ThrusterData;
                        break;
                    case WEAPON_TYPE.Missile:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MissileData;
                        break;
                    case WEAPON_TYPE.BouncyShot:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_BouncyShotData;
                        break;
                    case WEAPON_TYPE.Armor:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ArmorData;
                        break;
                    case WEAPON_TYPE.MiniFighter:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MiniFighter;
                        break;
                    case WEAPON_TYPE.Cannon:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Cannon;
                        break;
                    case WEAPON_TYPE.Taser:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Taser;
                        break;
                    case WEAPON_TYPE.Gatling:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Gatling;
                        break;
                    case WEAPON_TYPE.Saw:
                        _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Saw;
                        break;
                }

                // Element numbers mean the same here as in GetUpgradeLv, so a read and an
                // increment with the same arguments refer to the same level.
                switch (_weaponElementNo)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case 0:
                        _upgradeWeaponData.AppearanceRateLv++;
                        break;
                    case 1:
                        _upgradeWeaponData.Value01Lv++;
                        break;
                    case 2:
                        _upgradeWeaponData.Value02Lv++;
                        break;
                }
                break;
            case UPGRADE.Bomb:
                switch (_upgradeBombType)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case UPGRADE_BOMB.Num:
                        LocalDataMgr.I.m_UpgradeData.BombDamageLv++;
                        break;
                    case UPGRADE_BOMB.Range:
                        LocalDataMgr.I.m_UpgradeData.BombRangeLv++;
                        break;
                    case UPGRADE_BOMB.Time:
                        LocalDataMgr.I.m_UpgradeData.BombTimeLv++;
                        break;
                }

                break;

            case UPGRADE.Drone:
                switch (_weaponElementNo)
                {
                    default:
                        Debug.LogError("存在しないLvです");
                        break;
                    case 0:
                        LocalDataMgr.I.m_UpgradeData.DroneType++;
                        break;
                    case 1:
                        LocalDataMgr.I.m_UpgradeData.DroneEffect++;
                        break;
                    case 2:
                        LocalDataMgr.I.m_UpgradeData.DroneSlot++;
                        break;
                }

                break;
        }

        // UpgradeData is saved after every call, including calls where no branch matched.
        LocalDataMgr.I.Save(LOCAL_DATA.UpgradeData);

    }

    /// <summary>
    /// Resets only the appearance rate level of the chosen weapon. Value01Lv and Value02Lv keep
    /// their levels.
    /// </summary>
    public void ResetWedaponLv(WEAPON_TYPE _weaponType)
    {
        UpgradeWeaponData _upgradeWeaponData = new UpgradeWeaponData();
        switch (_weaponType)
        {
            default:
                Debug.LogError("存在しないLvです");
                break;
            case WEAPON_TYPE.SingleShot:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_SingleShotData;
                break;
            case WEAPON_TYPE.DubbleShot:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_DoubleShotData;
                break;
            case WEAPON_TYPE.Way3:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Way3Data;
                break;
            case WEAPON_TYPE.Penetrate:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_PenetrateData;
                break;
            case WEAPON_TYPE.Laser:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_LaserData;
                break;
            case WEAPON_TYPE.ShotGun:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ShotGunData;
                break;
            case WEAPON_TYPE.Mine:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MineData;
                break;
            case WEAPON_TYPE.Spike:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_SpikeData;
                break;
            case WEAPON_TYPE.Engine:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ThrusterData;
                break;
            case WEAPON_TYPE.Missile:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MissileData;
                break;
            case WEAPON_TYPE.BouncyShot:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_BouncyShotData;
                break;
            case WEAPON_TYPE.Armor:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_ArmorData;
                break;
            case WEAPON_TYPE.MiniFighter:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_MiniFighter;
                break;
            case WEAPON_TYPE.Cannon:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Cannon;
                break;
            case WEAPON_TYPE.Taser:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Taser;
                break;
            case WEAPON_TYPE.Gatling:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Gatling;
                break;
            case WEAPON_TYPE.Saw:
                _upgradeWeaponData = LocalDataMgr.I.m_UpgradeData.m_Saw;
                break;
        }
        _upgradeWeaponData.AppearanceRateLv = 0;
        LocalDataMgr.I.Save(LOCAL_DATA.UpgradeData);
    }

    public ModuleCard GetModuleCard(int _listNo)
    {
        // A linear scan by ListId that returns the first match, or null when no owned card has
        // that id.
        for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count; i++)
        {
            if (LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ListId == _listNo)
            {
                return LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i];
            }
        }
        return null;
    }

    /// <summary>
    /// モジュールカードの生成
    /// </summary>
    public ModuleCard GenerateModuleCard()
    {
        // A sum of 0 means the weight table has not been built yet. It is built once from every
        // MODULE_CARD_EFFECT index and then reused by later calls.
        if (m_CardRateSum == 0)
        {
            //レートの計算をしてみる
            int rangeCnt = System.Enum.GetValues(typeof(MODULE_CARD_EFFECT)).Length;
            m_CardRateArray = new float[rangeCnt];
            for (int i = 0; i < rangeCnt; i++)
            {
                float _ratePoint = ModuleCardMaster.I.GetModuleParam(i).FindRatePoint;
                m_CardRateSum += _ratePoint;
                m_CardRateArray[i] = _ratePoint;
            }
        }

        ModuleCard _newCard = new ModuleCard();
        // The id counter lives in the saved card data and is saved with the new card, so ids keep
        // increasing across sessions.
        LocalDataMgr.I.m_ModuleCardData.LastListId++;
        _newCard.ListId = LocalDataMgr.I.m_ModuleCardData.LastListId;

        #region 丸写し
        //以下のコードはRateTestScriptのGetModuleCardEffect関数から引用
        int effectNo = 1;

        // A weighted draw. For example, with weights 0, 2 and 3 at indexes 0 to 2 the sum is 5: a
        // draw of 1.5 reaches the running total 2 and picks type 1, while 4 reaches 5 and picks
        // type 2. The loop starts at index 1, so type 0 is never picked, and a draw past the last
        // running total keeps 1.
        float _effectRandam = UnityEngine.Random.Range(0, m_CardRateSum);
        float _sum = 0;

        for (int i = 1; i < m_CardRateArray.Length; i++)
        {
            _sum += m_CardRateArray[i];
            if (_effectRandam <= _sum)
            {
                effectNo = i;
                break;
            }
        }
        _newCard.ModuleCardTypeNo = effectNo;

        // Cards whose effect is not tied to a weapon keep weaponNo 0.
        int weaponNo = 0;
        //武器を選ばないモジュールは武器を-1
        if (effectNo == (int)MODULE_CARD_EFFECT.OneWeaponDamageRate || effectNo == (int)MODULE_CARD_EFFECT.AddWeaponToShip)
        {
            int cnt = System.Enum.GetValues(typeof(WEAPON_TYPE)).Length;
            do
            {
                // The int version of Random.Range excludes its upper bound, so this draws 1 to
                // count-1. It redraws until the result is not MiniFighter, Engine or Armor.
                weaponNo = UnityEngine.Random.Range(1, cnt);
            } while (weaponNo == (int)WEAPON_TYPE.MiniFighter || weaponNo == (int)WEAPON_TYPE.Engine || weaponNo == (int)WEAPON_TYPE.Armor);//でーたが設定されてないものを除外
        }

        _newCard.WeaponNo = weaponNo;

        ModuleParam param = ModuleCardMaster.I.GetModuleParam(_newCard.ModuleCardTypeNo);
        int minValue = param.MinEffectValue;
        int maxValue = param.MaxEffectValue;

        // This is the count of integers in [min, max]. For example, min 5 and max 5 give 1, so the
        // card simply gets 5.
        int rangeValue = maxValue - minValue + 1;
        //１種類しか無かったらそれしか選べないので
        if (rangeValue <= 1)
        {
            _newCard.ModuleCardEffectValue = maxValue;
        }
        else
        {
            // The grade array holds percent weights that are compared against a draw from 0 to
            // 100. The grade is the first index whose running total reaches the draw, and it stays
            // 0 if none does.
            int[] _gradeRateArray = CommonDefine.ModuleCardValueFromSeparateNum(rangeValue);

            int rangeSum = 0;
            int grade = 0;
            float _gradeRandom = UnityEngine.Random.Range(0f, 100f);
            for (int i = 0; i < _gradeRateArray.Length; i++)
            {
                rangeSum += _gradeRateArray[i];
                if (_gradeRandom <= rangeSum)
                {
                    grade = i;
                    break;
                }
            }

            // Integer division splits the range into equal slices, with grade 0 taking the top
            // slice. For example, min 1, max 10 and three grades give slices of 3: grade 0 gives
            // 8–10, grade 1 gives 5–7, and the last grade takes everything left, 1–4.
            int rangePiece = (maxValue - minValue + 1) / _gradeRateArray.Length;

            if (grade >= (_gradeRateArray.Length - 1))
            {
                _newCard.ModuleCardEffectValue = UnityEngine.Random.Range(minValue, maxValue - rangePiece * grade + 1);
            }
            else
            {
                _newCard.ModuleCardEffectValue = maxValue - rangePiece * grade - UnityEngine.Random.Range(0, rangePiece);
            }

            //誤差対策
            _newCard.ModuleCardEffectValue = Mathf.Clamp(_newCard.ModuleCardEffectValue, minValue, maxValue);


        }

        #endregion

        //新規フラグを建てる
        _newCard.IsNew = true;

        // The card is added and the list re-sorted before saving, so indexes into m_HaveModuleCard
        // shift after each generation. Callers should keep ListId, not a position.
        LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Add(_newCard);

        LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Sort(ModuleCard.CompareAsc);

        LocalDataMgr.I.Save(LOCAL_DATA.ModuleCardData);


        return _newCard;
    }
    /// <summary>
    /// Clears the new flag on every card with that id and saves once per match. Nothing is saved
    /// when there is no match.
    /// </summary>
    public void DelNewCard(int _listNo)
    {
        for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count; i++)
        {
            if (_listNo == LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ListId)
            {
                LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].IsNew = false;
                LocalDataMgr.I.Save(LOCAL_DATA.ModuleCardData);
            }
        }
    }

    /// <summary>
    /// The weight cache for GenerateModuleCard. It lives only on this instance and is built on
    /// first use.
    /// </summary>
    float m_CardRateSum;
    float[] m_CardRateArray;

    /// <summary>
    /// Set 0 or 1 picks the matching saved list. Any other set number targets a fresh local list,
    /// so the change never reaches saved data. Adding is refused once the list holds
    /// CAN_EQUIP_MODULE_CARD ids, and removing takes out the first occurrence.
    /// </summary>
    public void SetModuleCard(int _listNo, bool _set = true)
    {
        List<int> _currentList = new List<int>();
        if (I.m_CurrentCardModuleSetNo == 0)
        {
            _currentList = LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList;
        }
        else if (I.m_CurrentCardModuleSetNo == 1)
        {
            _currentList = LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01;
        }
        if (_set)
        {
            if (_currentList.Count >= CommonDefine.CAN_EQUIP_MODULE_CARD)
            {
                Debug.LogError("装備枠が足りません");
                return;
            }
            _currentList.Add(_listNo);
        }
        else
        {
            _currentList.Remove(_listNo);
        }

        LocalDataMgr.I.Save(LOCAL_DATA.ModuleCardData);

    }

    /// <summary>
    /// Mirrors SetModuleCard, but for the active lists, with the CAN_EQUIP_ACTIVE_MODULE_CARD
    /// limit.
    /// </summary>
    public void SetActiveModuleCard(int _listNo, bool _set = true)
    {
        List<int> _currentList = new List<int>();
        if (I.m_CurrentCardModuleSetNo == 0)
        {
            _currentList = LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList;
        }
        else if (I.m_CurrentCardModuleSetNo == 1)
        {
            _currentList = LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01;
        }
        if (_set)
        {
            if (_currentList.Count >= CommonDefine.CAN_EQUIP_ACTIVE_MODULE_CARD)
            {
                Debug.LogError("装備枠が足りません");
                return;
            }
            _currentList.Add(_listNo);
        }
        else
        {
            _currentList.Remove(_listNo);
        }

        LocalDataMgr.I.Save(LOCAL_DATA.ModuleCardData);

    }

    /// <summary>
    /// Removes the card from the owned list and from all four equip lists regardless of which set
    /// is selected, so no set keeps a reference to it. GetLostCash then credits the sell value and
    /// saves GameData before the card data is saved.
    /// </summary>
    public void SellCard(int _listNo)
    {
        for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count; i++)
        {
            if (_listNo == LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ListId)
            {
                LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.RemoveAt(i);
            }
        }
        if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.Contains(_listNo))
        {
            LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.Remove(_listNo);
        }

        if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Contains(_listNo))
        {
            LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Remove(_listNo);
        }

        if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01.Contains(_listNo))
        {
            LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01.Remove(_listNo);
        }

        if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01.Contains(_listNo))
        {
            LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01.Remove(_listNo);
        }

        I.GetLostCash(CommonDefine.MODULE_CARD_SELL_VALUE);

        LocalDataMgr.I.Save(LOCAL_DATA.ModuleCardData);
    }

    /// <summary>
    /// A lower find rate means a rarer card. Rates up to 1 use colour 0, up to 3 use colour 1, up
    /// to 10 use colour 2, and anything higher uses colour 3. For example, a rate of 5 gives colour
    /// 2.
    /// </summary>
    public Color GetRareColor(int _moduleCardTypeNo)
    {
        Color _rareColor = Color.white;
        ModuleParam param = ModuleCardMaster.I.GetModuleParam(_moduleCardTypeNo);
        if (param.FindRatePoint <= 1)
        {
            _rareColor = m_CardModuleColorArray[0];
        }
        else if (param.FindRatePoint <= 3)
        {
            _rareColor = m_CardModuleColorArray[1];

        }
        else if (param.FindRatePoint <= 10)
        {
            _rareColor = m_CardModuleColorArray[2];

        }
        else
        {
            _rareColor = m_CardModuleColorArray[3];
        }
        return _rareColor;
    }

}
