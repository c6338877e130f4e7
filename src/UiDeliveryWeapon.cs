/*
 * Runs the delivery-weapon panel, where the player adds random weapons to a capped list kept in
 * LocalDataMgr's game data. OpenPanel refreshes the price, the ad-related buttons, the icons and
 * the count, then moves None to Wait after the dock fade. Buying spends cash and adds one weapon,
 * and watching a reward ad fills every free slot, or fills them at once when ads are turned off.
 * FuncGetWeapon is the shared path that adds the weapons, saves, refreshes the display and returns
 * to Wait. Watching is held while the ad plays so the Wait-guarded buttons do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-instance panel controller reached through I, built on the same StateObjectBase machinery
/// as the other panels.
/// </summary>
public class UiDeliveryWeapon : StateObjectBase<UiDeliveryWeapon, UiDeliveryWeapon.State>
{
    public enum State
    {
        None,
        Wait,
        Watching,
    }

    public static UiDeliveryWeapon I { get; private set; }

    [SerializeField]
    private Transform m_MainPanel;

    [SerializeField]
    private Image m_CancelImage;

    [SerializeField]
    private Image m_WatchButtonImage;

    [SerializeField]
    private Sprite m_FreeWatchSprite;

    [SerializeField]
    private GameObject m_BuyButtonObj;

    [SerializeField]
    private GameObject m_NoAdsTextObj;

    [SerializeField]
    private GameObject m_AdsTextObj;

    [SerializeField]
    private Transform m_WeaponIconParent;

    [SerializeField]
    private Text m_ValueText;

    [SerializeField]
    private Text m_CountText;

    /// <summary>
    /// Filled once in Start from the icon parent; each entry shows one slot of the delivery list.
    /// </summary>
    private Image[] m_WeaponIconArray;

    /// <summary>
    /// Set by the ad's reward callback and read after the ad closes to decide whether to grant the
    /// weapons.
    /// </summary>
    private bool m_GetReawrd;
    /// <summary>
    /// Price of one weapon; UpdateValueText replaces this starting value with CommonDefine's price
    /// before any purchase can happen.
    /// </summary>
    private int m_Value = 200;

    private void Awake()
    {
        if (I != null)
        {
            Destroy(this.gameObject);
            return;
        }

        I = this;
    }

    // Use this for initialization
    void Start()
    {
        stateList.Add(new StateDeliveryNone(this));
        stateList.Add(new StateDeliveryWait(this));
        stateList.Add(new StateDeliveryWatching(this));

        stateMachine = new StateMachine<UiDeliveryWeapon>();

        // GetComponentsInChildren also returns an Image on the parent itself and, by default,
        // skips inactive children, so the icons must be active when Start runs to be collected.
        m_WeaponIconArray = m_WeaponIconParent.GetComponentsInChildren<Image>();

        ChangeState(State.None);
    }

    /// <summary>
    /// Allowed only from None; the price, ad buttons, icons and count are all refreshed before the
    /// panel is shown.
    /// </summary>
    public void OpenPanel()
    {
        if (IsCurrentState(State.None) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.OpenPanel);

        UpdateValueText();
        CheckAds();
        UpdateDeliveryWeaponsIcon();
        UpdateDeliveryWeaponCount();

        m_MainPanel.localScale = Vector3.one;

        // The cancel image and the Wait state are enabled only after the 0.8 second fade, so taps
        // during the fade are ignored.
        DockFlow.I.m_DockPanelFade.FadeOut(0.8f, () =>
                {
                    m_CancelImage.raycastTarget = true;
                    m_CancelImage.enabled = true;

                    ChangeState(State.Wait);
                });
    }

    /// <summary>
    /// Only switches to the no-ads layout and never switches back, since nothing happens when
    /// IsNoAds is false.
    /// </summary>
    private void CheckAds()
    {
        if (GameArchive.I.IsNoAds)
        {
            m_BuyButtonObj.SetActive(false);
            m_NoAdsTextObj.SetActive(true);
            m_AdsTextObj.SetActive(false);
            m_WatchButtonImage.sprite = m_FreeWatchSprite;
        }
    }

    /// <summary>
    /// Shows "Sold" in red when the list is full; otherwise shows the price, red when it is above
    /// the current cash, for example a price of 200 against 150 cash.
    /// </summary>
    public void UpdateValueText()
    {
        m_Value = CommonDefine.DeliveryWeaponsValue();

        if (LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count >= CommonDefine.DELIVERY_WEAPON_MAX)
        {
            m_ValueText.text = "Sold";
            m_ValueText.color = CommonDefine.DefaultTextColorRed;
        }
        else
        {
            m_ValueText.text = "x " + m_Value.ToString();

            if (m_Value > LocalDataMgr.I.m_GameData.m_Cash)
            {
                m_ValueText.color = CommonDefine.DefaultTextColorRed;
            }
            else
            {
                m_ValueText.color = CommonDefine.DefaultTextColor;
            }

        }
    }

    /// <summary>
    /// Icon i shows weapon i; icons past the list's length are hidden, and entries past the icon
    /// count are not shown.
    /// </summary>
    public void UpdateDeliveryWeaponsIcon()
    {
        var weaopnsList = LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList;

        for (int i = 0; i < m_WeaponIconArray.Length; i++)
        {
            if (i < weaopnsList.Count)
            {
                var sprite = CommonDefine.LoadWeaponSprite((WEAPON_TYPE)weaopnsList[i]);
                m_WeaponIconArray[i].sprite = sprite;

                m_WeaponIconArray[i].gameObject.SetActive(true);
            }
            else
            {
                m_WeaponIconArray[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the list length over the maximum, for example 2 / 5 if the cap were 5.
    /// </summary>
    public void UpdateDeliveryWeaponCount()
    {
        var cur = LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count;
        var max = CommonDefine.DELIVERY_WEAPON_MAX;

        m_CountText.text = cur + " / " + max;
    }

    /// <summary>
    /// Cash is checked before the capacity check, and either failure plays the no-action sound and
    /// changes nothing.
    /// </summary>
    public void BuyDeliveryWeapon()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        if (m_Value > LocalDataMgr.I.m_GameData.m_Cash)
        {
            SoundMgr.I.PlaySe(SeType.Button_NoAct);
            return;
        }

        if (LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count >= CommonDefine.DELIVERY_WEAPON_MAX)
        {
            SoundMgr.I.PlaySe(SeType.Button_NoAct);
            return;
        }

        // The price is spent by passing it negated to GetLostCash, the cash label is refreshed,
        // and then exactly one weapon is granted.
        GameArchive.I.GetLostCash(-m_Value);
        DockFlow.I.UpdateCashText();
        FuncGetWeapon(1);
    }

    /// <summary>
    /// The state returns to None first, so the Wait guard rejects a second close, Escape or
    /// purchase during the 0.5 second fade.
    /// </summary>
    public void ClosePanel()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        // ステートを戻す
        ChangeState(UiDeliveryWeapon.State.None);

        SoundMgr.I.PlaySe(SeType.Button_Cancel);

        m_CancelImage.raycastTarget = false;
        m_CancelImage.enabled = false;

        DockFlow.I.m_DockPanelFade.FadeIn(0.5f, () =>
                {
                    // パネルを非表示にする
                    m_MainPanel.localScale = Vector3.zero;

                    DockFlow.I.ChangeState(DockFlow.State.Wait);
                });
    }

    /// <summary>
    /// Refused when the list is full; otherwise the state moves to Watching before any grant, so
    /// nothing else reacts while the ad plays.
    /// </summary>
    public void PushWatch()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        if (LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count >= CommonDefine.DELIVERY_WEAPON_MAX)
        {
            SoundMgr.I.PlaySe(SeType.Button_NoAct);
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
        ChangeState(UiDeliveryWeapon.State.Watching);

        if (GameArchive.I.IsNoAds)
        {
            // Grants enough weapons to fill the list, for example 3 when two of five slots are
            // used.
            int freeSlotNum = CommonDefine.DELIVERY_WEAPON_MAX - LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count;

            FuncGetWeapon(freeSlotNum);
        }
        else
        {
            // Two callbacks: RcvGetReaward marks the reward as earned, and the end handler decides
            // the result after the ad closes. The flag is cleared first, so only this ad's reward
            // counts.
            m_GetReawrd = false;
            AdMobReward.I.SetEndRewardedHandler(CallBackReward);

            AdMobReward.I.Show(RcvGetReaward);
        }
    }

    /// <summary>
    /// Passed to AdMobReward.Show as the reward callback; it only records that the reward was
    /// earned.
    /// </summary>
    public void RcvGetReaward()
    {
        m_GetReawrd = true;
    }

    /// <summary>
    /// Runs one frame after the ad's end handler. If the reward was earned, all free slots are
    /// filled; otherwise a region-specific message is shown for 3 seconds and the panel returns to
    /// Wait with nothing granted.
    /// </summary>
    public void AfterWatchedVideo()
    {
        if (m_GetReawrd)
        {
            int freeSlotNum = CommonDefine.DELIVERY_WEAPON_MAX - LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.Count;

            FuncGetWeapon(freeSlotNum);
        }
        else
        {
            string message = string.Empty;

            if (GameArchive.I.RegionCode == REGION.JAPANESE)
            {
                message = "報酬を受け取れませんでした。";
            }
            else
            {
                message = "Could not receive the rewards.";
            }
            CommonDialog.I.AddText(message, 3f);

            ChangeState(State.Wait);
        }
    }

    /// <summary>
    /// Registered as the ad's end handler; it defers the real work to a coroutine.
    /// </summary>
    public void CallBackReward()
    {
        StartCoroutine(DelayAfterReward());
    }

    private System.Collections.IEnumerator DelayAfterReward()
    {
        // yield return null resumes on the next frame inside Unity's update loop, and only then
        // does AfterWatchedVideo change the UI and the state.
        yield return null;
        AfterWatchedVideo();
    }

    /// <summary>
    /// Adds _num random weapons, saves the game data once, redraws the count, icons and price, then
    /// returns to Wait; a _num of 0 still plays the sound, saves and returns to Wait.
    /// </summary>
    private void FuncGetWeapon(int _num)
    {
        SoundMgr.I.PlaySe(SeType.BuyUpgrade);

        var enumList = (WEAPON_TYPE[])System.Enum.GetValues(typeof(WEAPON_TYPE));

        for (int i = 0; i < _num; i++)
        {
            // The int Random.Range excludes its maximum, so rand runs from 1 to Length minus 1 and
            // 0 is never drawn; with three WEAPON_TYPE values it is 1 or 2.
            int rand = Random.Range(1, enumList.Length);
            GameArchive.I.AddDeliveryWeapon(rand);
        }

        LocalDataMgr.I.Save(LOCAL_DATA.GameData);
        UpdateDeliveryWeaponCount();
        UpdateDeliveryWeaponsIcon();
        UpdateValueText();
        ChangeState(State.Wait);
    }

    // --------------------------パネルのステート ----------------------------

    public class StateDeliveryNone : State<UiDeliveryWeapon>
    {
        public StateDeliveryNone(UiDeliveryWeapon owner) : base(owner)
        {
        }

        public override void Enter()
        {

        }

        public override void Execute()
        {

        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Wait is the only state that polls for input.
    /// </summary>
    public class StateDeliveryWait : State<UiDeliveryWeapon>
    {
        public StateDeliveryWait(UiDeliveryWeapon owner) : base(owner)
        {
        }

        public override void Enter()
        {
        }

        /// <summary>
        /// Escape closes the panel each frame it is pressed while in Wait.
        /// </summary>
        public override void Execute()
        {

            // エスケープキーの入力検知
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Owner.ClosePanel();
            }
        }

        public override void Exit()
        {
        }
    }

    /// <summary>
    /// Held from PushWatch until FuncGetWeapon or AfterWatchedVideo returns to Wait, so every
    /// Wait-guarded handler ignores input in the meantime.
    /// </summary>
    public class StateDeliveryWatching : State<UiDeliveryWeapon>
    {
        public StateDeliveryWatching(UiDeliveryWeapon owner) : base(owner)
        {
        }

        public override void Enter()
        {
        }

        public override void Execute()
        {

        }

        public override void Exit()
        {
        }
    }
}
