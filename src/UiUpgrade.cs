/*
 * Runs the dock's upgrade panel: opening a weapon at level 0 shows an unlock offer, and any other
 * target shows its matching upgrade setter. Each public handler checks the state first. None means
 * closed, Wait means open and taking input, and ResetAndLock means the reset confirmation is open
 * over the panel. Levels and cash go through GameArchive, while the upgrade count and total spend
 * go to LocalDataMgr game data, which is saved and used to re-check unlocks and report achievement
 * progress. Closing fades the dock panel back in and returns DockFlow to Wait.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Pairs a weapon type with the setter object that builds its upgrade buttons.
/// </summary>
[System.Serializable]
public class UpgradeWeaponUiData
{
    public WEAPON_TYPE m_type;
    public UpgradeWeaponSetter m_UpgradeWeaponSetter;
}
/// <summary>
/// Per-weapon texts. m_Unlock and m_Detail are indexed by region, 0 for Japan and 1 otherwise, and
/// the array holding these is indexed by the WEAPON_TYPE value, not by _type.
/// </summary>
[System.Serializable]
public class UnlockTexts
{
    public WEAPON_TYPE _type;
    public Sprite m_Icon;
    public string[] m_Unlock;
    [Multiline]
    public string[] m_Detail;
}



public class UiUpgrade : StateObjectBase<UiUpgrade, UiUpgrade.State>
{

    public enum State
    {
        None,
        Wait,
        ResetAndLock
    }


    [SerializeField]
    Transform m_AllMainPanel;
    [SerializeField]
    Image m_CancelImage;

    //エレメント
    [SerializeField]
    UpgradeWeaponUiData m_UpgradeShipSetter;
    [SerializeField]
    UpgradeWeaponUiData m_UpgradeBombSetter;
    [SerializeField]
    UpgradeWeaponUiData m_UpgradeDroneSetter;
    /// <summary>
    /// Indexed by (int)WEAPON_TYPE when a weapon is opened; the loops skip entries that have no
    /// setter.
    /// </summary>
    [SerializeField]
    UpgradeWeaponUiData[] m_UpgradeWeaponUiSetter;

    //解除出来る武器
    [SerializeField]
    UnlockTexts[] m_UnlockTextsCache;

    [SerializeField]
    Transform m_UnlockPanelTranf;

    [SerializeField]
    Image m_WeaponIcon;
    [SerializeField]
    Text m_UnlockText;
    [SerializeField]
    Text m_DetailText;
    [SerializeField]
    Text m_UnlockCostText;

    WEAPON_TYPE m_CurrentUnlock;

    /// <summary>
    /// Overwritten from UpgradeMaster each time an unlock offer is opened; PushUnlock charges this
    /// value.
    /// </summary>
    int m_UnlockCost = 500;

    /// <summary>
    /// Set by RcvOpenUpgrade and read again on close to choose which panel to hide.
    /// </summary>
    bool m_IsUnlock;


    //改造確認
    [SerializeField]
    DockObjTerra m_TerraUnlockCheck;
    [SerializeField]
    UnlockZone m_ZoneUnlockCheck;


    [SerializeField]
    Transform m_ResetlockPanelTranf;

    [SerializeField]
    Image m_ResaetWeaponIcon;

    /// <summary>
    /// Weapon chosen in PushResetAndLock and reset later by PushDicideReset.
    /// </summary>
    WEAPON_TYPE m_SelectingWeapon;


    public static UiUpgrade I{ get; private set; }

    void Awake()
    {
        if( I != null ){
            Destroy( gameObject );
            return;
        }
        I = this;
    }	


    void Start()
    {
        stateList.Add( new StateUpgradeNone(this) );
        stateList.Add( new StateUpgradeWait(this) );
        stateList.Add( new StateUpgradeResetLock(this) );

        stateMachine = new StateMachine<UiUpgrade>();

        SetAllSetter();

        ChangeState( State.None );
    }

    /// <summary>
    /// Refreshes every setter; called from Start and after a reset so the shown levels match
    /// GameArchive.
    /// </summary>
    public void SetAllSetter(){
        m_UpgradeShipSetter.m_UpgradeWeaponSetter.SetUpgrade();
        m_UpgradeBombSetter.m_UpgradeWeaponSetter.SetUpgrade();
        m_UpgradeDroneSetter.m_UpgradeWeaponSetter.SetUpgrade();

        for( int i=0; i< m_UpgradeWeaponUiSetter.Length; ++i ){
            // Unity's object truth test skips entries with no setter assigned.
            if( m_UpgradeWeaponUiSetter[i].m_UpgradeWeaponSetter ){
                m_UpgradeWeaponUiSetter[i].m_UpgradeWeaponSetter.SetUpgrade();
            }
        }
    }


    public void RcvOpenUpgrade( UPGRADE _upgradeType, WEAPON_TYPE _weaponType )
    {
        // Opens only from the closed state.
        if( !IsCurrentState(State.None) ){
            return;
        }

        SoundMgr.I.PlaySe( SeType.OpenPanel, 1f, 1f, 0f );

        //解除すべきか
        m_IsUnlock = false;
        if( _upgradeType == UPGRADE.Weapon ){
            // None and SingleShot never lead to the unlock offer.
            if( _weaponType == WEAPON_TYPE.None || _weaponType == WEAPON_TYPE.SingleShot )
            {
                //下位個エレメントなので、とくに操作不要
            }else{
                //その武器を購入済みか
                int weaponLv = GameArchive.I.GetUpgradeLv( _upgradeType, _weaponType, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.None );
                if( weaponLv == 0 ){
                    m_IsUnlock = true;
                    m_CurrentUnlock = _weaponType;

                    // Level 0 means not owned yet, so the price asked is that of level 1.
                    m_UnlockCost = UpgradeMaster.I.GetCost( weaponLv+1, _upgradeType, _weaponType, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.None );


                }
            }
        }


        if( m_IsUnlock ){

            //テキスト適応
            int regionNo = 0;
            // Region index: 0 for Japan, 1 for every other region.
            if( !GameArchive.I.RegionIsJapan() ){
                regionNo = 1;
            }
            m_UnlockText.text = m_UnlockTextsCache[(int)m_CurrentUnlock].m_Unlock[regionNo];
            m_DetailText.text = m_UnlockTextsCache[(int)m_CurrentUnlock].m_Detail[regionNo];

            m_WeaponIcon.sprite = m_UnlockTextsCache[(int)m_CurrentUnlock].m_Icon;

            m_UnlockCostText.text = m_UnlockCost.ToString();
            // Red only when the cost exceeds cash; cash equal to the cost can pay.
            if( m_UnlockCost > LocalDataMgr.I.m_GameData.m_Cash ){
                m_UnlockCostText.color = CommonDefine.DefaultTextColorRed;
            }else{
                m_UnlockCostText.color = CommonDefine.DefaultTextColor;
            }


            m_UnlockPanelTranf.localScale = Vector3.one;
            DockFlow.I.m_DockPanelFade.FadeOut( 0.8f, ()=>{
                m_CancelImage.enabled = true;
                ChangeState( State.Wait );
            }, 0.5f );

            // The unlock offer replaces the normal panel, so the setter setup below is skipped.
            return;
        }



        //ボタン切り替えセットアップ
        m_UpgradeShipSetter.m_UpgradeWeaponSetter.gameObject.SetActive(false);
        m_UpgradeBombSetter.m_UpgradeWeaponSetter.gameObject.SetActive(false);
        m_UpgradeDroneSetter.m_UpgradeWeaponSetter.gameObject.SetActive(false);
        for( int i=0; i< m_UpgradeWeaponUiSetter.Length; ++i ){
            if( m_UpgradeWeaponUiSetter[i].m_UpgradeWeaponSetter ){
                m_UpgradeWeaponUiSetter[i].m_UpgradeWeaponSetter.gameObject.SetActive(false);
            }
        }

        // All setters were hidden just above and exactly one is shown here, so a setter from an
        // earlier opening does not stay visible.
        switch( _upgradeType ){
        case UPGRADE.Ship:
            m_UpgradeShipSetter.m_UpgradeWeaponSetter.gameObject.SetActive(true);
            break;
        case UPGRADE.Bomb:
            m_UpgradeBombSetter.m_UpgradeWeaponSetter.gameObject.SetActive(true);
            break;
        case UPGRADE.Drone:
            m_UpgradeDroneSetter.m_UpgradeWeaponSetter.gameObject.SetActive(true);
            break;
        case UPGRADE.Weapon:
            // Weapon None or an unknown upgrade type hands control back to DockFlow without
            // opening; the state stays None, so the panel can be opened again.
            if( _weaponType == WEAPON_TYPE.None ){
                DockFlow.I.ChangeState( DockFlow.State.Wait );
                return;
            }
            // Indexed by enum value; for example, a weapon type whose value is 3 shows
            // m_UpgradeWeaponUiSetter[3].
            m_UpgradeWeaponUiSetter[(int)_weaponType].m_UpgradeWeaponSetter.gameObject.SetActive(true);
            break;
        default:
            DockFlow.I.ChangeState( DockFlow.State.Wait );
            return;
        }

        m_AllMainPanel.localScale = Vector3.one;
        DockFlow.I.m_DockPanelFade.FadeOut( 0.8f, ()=>{
            m_CancelImage.enabled = true;
            ChangeState( State.Wait );
        }, 0.5f );
    }

    public void CloseAllUpgrade()
    {
        // While the reset confirmation is open, cancel closes only that dialog and stays in Wait.
        if( IsCurrentState(State.ResetAndLock) ){
            SoundMgr.I.PlaySe( SeType.Button_Cancel, 1f, 1f, 0f );

            ChangeState( State.Wait );
            // SetUpdate(true) makes the tween run independent of Time.timeScale.
            m_ResetlockPanelTranf.DOScale( 0f, 0.3f ).SetUpdate(true);
            return;
        }

        if( !IsCurrentState(State.Wait) ){
            return;
        }

        // None is set before the fade so input during the fade-in is ignored.
        ChangeState( State.None );

        SoundMgr.I.PlaySe( SeType.Button_Cancel, 1f, 1f, 0f );

        m_CancelImage.enabled = false;

        DockFlow.I.m_DockPanelFade.FadeIn( 0.3f, ()=>{

            // m_IsUnlock from the last opening decides which panel was shown and now has to be
            // hidden.
            if( m_IsUnlock ){
                m_UnlockPanelTranf.localScale = Vector3.zero;
                DockFlow.I.ChangeState( DockFlow.State.Wait );
            }else{
                m_AllMainPanel.localScale = Vector3.zero;
                DockFlow.I.ChangeState( DockFlow.State.Wait );
            }
        });
    }



    public void PushResetAndLock( WEAPON_TYPE _type )
    {
        if( !IsCurrentState(State.Wait) ){
            return;
        }

        SoundMgr.I.PlaySe( SeType.OpenPanel, 1f, 1f, 0f );

        m_SelectingWeapon = _type;

        // ResetAndLock blocks every Wait-only handler and the Escape check until it is dismissed.
        ChangeState( State.ResetAndLock );

        m_ResaetWeaponIcon.sprite = CommonDefine.LoadWeaponSprite( _type );

        m_ResetlockPanelTranf.DOScale( 1f, 0.3f ).SetUpdate(true);
    }

    public void PushDicideReset()
    {
        if( !IsCurrentState(State.ResetAndLock) ){
            return;
        }

        GameArchive.I.ResetWedaponLv( m_SelectingWeapon );

        SoundMgr.I.PlaySe( SeType.SetWeaponMech, 1f, 1f, 0f );

        // Back to Wait first, because CloseAllUpgrade in ResetAndLock would close only the dialog;
        // from Wait it closes the whole panel.
        ChangeState( State.Wait );
        // Setters are refreshed so the reset weapon's levels show their new values.
        I.SetAllSetter();
        m_ResetlockPanelTranf.DOScale( 0f, 0.3f ).SetUpdate(true);
        CloseAllUpgrade();
    }

    public void ShowDetail( WEAPON_TYPE _type )
    {
        if( !IsCurrentState(State.Wait) ){
            return;
        }

        string mes = string.Empty;
        if( GameArchive.I.RegionIsJapan() ){
            // Index 0 holds the Japan text and index 1 the text for other regions.
            mes = m_UnlockTextsCache[(int)_type].m_Detail[0];
        }else{
            mes = m_UnlockTextsCache[(int)_type].m_Detail[1];
        }
        CommonDialog.I.AddText( mes, 4f );
    }



    public void PushUnlock()
    {
        if( !IsCurrentState(State.Wait) ){
            return;
        }

        // Strictly less cash than the cost refuses; equal cash pays.
        if( LocalDataMgr.I.m_GameData.m_Cash < m_UnlockCost ){
            SoundMgr.I.PlaySe( SeType.Button_NoAct, 1f, 1f, 0f );
            return;
        }

        // None is required here because RcvOpenUpgrade only runs from None.
        ChangeState( State.None );

        SoundMgr.I.PlaySe( SeType.BuyUpgrade, 1f, 1f, 0f );

        GameArchive.I.UpgradeLv( UPGRADE.Weapon, m_CurrentUnlock, 0, UPGRADE_SHIP.None, UPGRADE_BOMB.None );
        GameArchive.I.GetLostCash( -m_UnlockCost );
        DockFlow.I.UpdateCashText();

        m_UnlockPanelTranf.localScale = Vector3.zero;
        DockFlow.I.m_DockPanelFade.DirectRange = 1f;


        // Reopens for the same weapon; when the level read there is no longer 0, this shows the
        // weapon's upgrade setter instead of the offer.
        RcvOpenUpgrade( UPGRADE.Weapon, m_CurrentUnlock );
    }



    public void RcvUpGrade( UPGRADE _upgradeType, WEAPON_TYPE _weaponType, int _weaponElementNo, UPGRADE_SHIP _upgradeShipType, UPGRADE_BOMB _upgradeBombType )
    {
        // Upgrades are accepted only while the panel is open.
        if( !IsCurrentState(State.Wait) ){
            return;
        }

        int lv = 0;
        int maxLv = 0;
        int cost = 0;
        bool canUp = true;

        lv = GameArchive.I.GetUpgradeLv( _upgradeType, _weaponType, _weaponElementNo, _upgradeShipType, _upgradeBombType );


        //最大レベル
        maxLv = UpgradeMaster.I.GetMaxLv( _upgradeType, _weaponType, _weaponElementNo, _upgradeShipType, _upgradeBombType ); 

        // At max level no cost is looked up and the purchase fails. Example: level 2 of max 5 asks
        // the cost of level 3, while level 5 of max 5 is refused.
        if( lv >= maxLv )
        {
            canUp = false;
        }else{
            //レベル0の時は商品１を指しているので
            cost = UpgradeMaster.I.GetCost( lv+1, _upgradeType, _weaponType, _weaponElementNo, _upgradeShipType, _upgradeBombType );


            //お金が足りなければ買えないですよ
            if( LocalDataMgr.I.m_GameData.m_Cash < cost )
            {
                // Too little cash refuses as well; equal cash pays.
                canUp = false;
            }
        }


        if( canUp)
        {
            SoundMgr.I.PlaySe( SeType.BuyUpgrade, 1f, 1f, 0f );

            //パワーアップ
            GameArchive.I.UpgradeLv( _upgradeType, _weaponType, _weaponElementNo, _upgradeShipType, _upgradeBombType );


            GameArchive.I.GetLostCash( -cost );


            //提督改造回数カウント
            LocalDataMgr.I.m_GameData.m_UpgradeNum++;
            // The count is raised before these checks, so the purchase that reaches a threshold
            // unlocks it at once, for example the 30th for the zone.
            m_TerraUnlockCheck.Check();
            m_ZoneUnlockCheck.Check();

            //ロスト費用計算
            LocalDataMgr.I.m_GameData.m_SumUpgradeCost += cost;
            // Saved after both the count and the running total are updated.
            LocalDataMgr.I.Save( LOCAL_DATA.GameData );
            

            DockFlow.I.UpdateCashText();

            // Spending cash can change whether a battle can start, so that check is run again.
            UiDuelPrepare.I.CheckCanBattle();

            //実績の進捗報告
            float rate = LocalDataMgr.I.m_GameData.m_UpgradeNum / 100f;
            // The rate is the upgrade count over 100; for example, 45 upgrades report 0.45.
            RankingUtility.ReportProgress(ACHIEVEMENT.ModifyWeapon100time, rate, null);

        }else{
            SoundMgr.I.PlaySe( SeType.Button_NoAct, 1f, 1f, 0f );
        }
    }

    public class StateUpgradeNone : State<UiUpgrade>
    {
        public StateUpgradeNone( UiUpgrade owner )
            :base(owner)
        {
        }

        public override void Enter(){
        }


        public override void Execute(){
        }

        public override void Exit(){
        }
    }
    public class StateUpgradeWait : State<UiUpgrade>
    {
        public StateUpgradeWait( UiUpgrade owner )
            :base(owner)
        {
        }

        public override void Enter(){
        }


        public override void Execute(){

            // Escape in Wait acts like cancel and closes the panel.
            if( Input.GetKeyDown(KeyCode.Escape) ){
                Owner.CloseAllUpgrade();
            }
        }

        public override void Exit(){
        }
    }
    public class StateUpgradeResetLock : State<UiUpgrade>
    {
        public StateUpgradeResetLock( UiUpgrade owner )
            :base(owner)
        {
        }

        public override void Enter(){
        }


        /// <summary>
        /// There is no Escape check here, so the reset dialog closes only through CloseAllUpgrade
        /// or PushDicideReset.
        /// </summary>
        public override void Execute(){
        }

        public override void Exit(){
        }
    }
}
