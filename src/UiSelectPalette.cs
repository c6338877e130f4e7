/*
 * Builds and runs the dock's palette picker: one button per owned palette, a ring marking the
 * selected one, and a buy button that grants a random unowned palette for cash. Start registers
 * the two states and builds the buttons. OpenPanel fades the dock panel out and enters Wait only
 * when that fade finishes, and the buy, pick and Escape handlers do nothing outside Wait. Buying
 * adds the palette to the owned list in local data, saves it, and calls SetSelectPalette again,
 * which clones buttons only for entries beyond those already present. Picking a palette updates
 * GameArchive and the saved game data, then tells DockFlow to recolor the dock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiSelectPalette : StateObjectBase<UiSelectPalette, UiSelectPalette.State>
{
    public enum State
    {
        None,
        Wait
    }


    [SerializeField]
    Transform m_MainPanel;
    [SerializeField]
    Image m_CancelImage;

    [SerializeField]
    Text m_CostText;

    [SerializeField]
    Transform m_PaletteButtonParent;

    [SerializeField]
    GameObject m_PaletteButtonBase;

    [SerializeField]
    GameObject m_BuyButtonObj;

    [SerializeField]
    Transform m_CurrentSign;

    [SerializeField]
    Transform m_DefaultButtonTransf;

    [SerializeField]
    RectTransform m_ContentsRect;


    /// <summary>
    /// Price of one random palette, read in SetSelectPalette; both the buy check and the red or
    /// normal cost text color compare cash against it.
    /// </summary>
    int m_Cost;




    public static UiSelectPalette I{ get; private set; }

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
        // States are added in the same order as the State enum values.
        stateList.Add( new StatePaletteNone(this) );
        stateList.Add( new StatePaletteWait(this) );

        stateMachine = new StateMachine<UiSelectPalette>();

        // Buttons are built here, before the first state change, so the list is filled before the
        // panel is ever opened.
        SetSelectPalette();

        ChangeState( State.None );
    }



    public class StatePaletteNone : State<UiSelectPalette>
    {
        public StatePaletteNone( UiSelectPalette owner )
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
    public class StatePaletteWait : State<UiSelectPalette>
    {
        public StatePaletteWait( UiSelectPalette owner )
            :base(owner)
        {
        }

        public override void Enter(){
        }

        /// <summary>
        /// While Wait is current, each Execute checks Escape so the back key closes the panel.
        /// </summary>
        public override void Execute(){

            if( Input.GetKeyDown(KeyCode.Escape) ){
                Owner.ClosePanel();
            }
        }

        public override void Exit(){
        }

    }




    public void OpenPanel()
    {
        // Ignored unless the panel is closed, so a second open request during the fade or while
        // open does nothing.
        if( !IsCurrentState(State.None) ){
            return;
        }

        SoundMgr.I.PlaySe( SeType.OpenPanel, 1f, 1f, 0f );

        // Puts the scrolled contents back at their origin; it is set again once the fade ends.
        m_ContentsRect.anchoredPosition = Vector2.zero;

        m_MainPanel.localScale = Vector3.one;
        DockFlow.I.m_DockPanelFade.FadeOut( 0.8f, ()=>{
            m_ContentsRect.anchoredPosition = Vector2.zero;

            m_CancelImage.raycastTarget = true;
            m_CancelImage.enabled = true;

            // Wait is entered only after the fade, so buy and pick presses during the 0.8 fade are
            // ignored.
            ChangeState( State.Wait );
        }, 0.5f );
    }

    public void ClosePanel()
    {
        if( !IsCurrentState(State.Wait) ){
            return;
        }

        // Leaving Wait first makes a second Escape or cancel press during the fade-in return
        // early.
        ChangeState( State.None );

        SoundMgr.I.PlaySe( SeType.Button_Cancel, 1f, 1f, 0f );

        m_CancelImage.raycastTarget = false;
        m_CancelImage.enabled = false;

        DockFlow.I.m_DockPanelFade.FadeIn( 0.5f, ()=>
            {
                // Zero scale hides the panel without deactivating it; OpenPanel restores scale
                // one.
                m_MainPanel.localScale = Vector3.zero;
                DockFlow.I.ChangeState( DockFlow.State.Wait );
            });
    }


    private void SetSelectPalette()
    {
        m_Cost = CommonDefine.GetCostBuyPalette();
        // For example, a cost of 300 shows as "x 300".
        m_CostText.text = "x "+m_Cost;
        ChangeCostTextColor();

        //ペイント生成
        int buyCount = m_PaletteButtonParent.childCount -2;

        //既に購入済みのもの
        if( buyCount >= GameArchive.I.m_PaletteArray.Length){
            // Hides the buy button when buyCount already reaches the number of palettes, before
            // any cloning.
            m_BuyButtonObj.SetActive( false );
        }


        // buyCount is the child count minus two. Owned entries with an index up to buyCount reuse
        // existing buttons, and only entry 0 is refreshed, on the template button itself; later
        // entries get new clones. Example: a first build with two children gives buyCount 0, so
        // with three owned palettes entry 0 colors the template and entries 1 and 2 are cloned. A
        // rebuild with four children gives buyCount 2, so of four owned entries only entry 3 is
        // cloned.
        for( int i=0; i<LocalDataMgr.I.m_HavePaletteData.m_HavePalette.Count; ++i ){

            //保持しているデータならこっち
            if( i <= buyCount ){
                if( i==0 ){
                    // Entry 0 uses the template object itself rather than a clone, and activates
                    // it here.
                    PaletteButton _button = m_PaletteButtonBase.GetComponent<PaletteButton>();
                    _button.SetColor( LocalDataMgr.I.m_HavePaletteData.m_HavePalette[i] );

                    m_PaletteButtonBase.SetActive( true );


                    //カレントスロットになったらRING
                    if( LocalDataMgr.I.m_HavePaletteData.m_HavePalette[i] == GameArchive.I.CurrentSelectPalatte )
                    {
                        SetSign( m_PaletteButtonBase.transform );
                    }
                }
                continue;
            }



            // Passing false keeps the template's local transform values relative to the new
            // parent.
            GameObject buyObj = GameObject.Instantiate( m_PaletteButtonBase, m_PaletteButtonParent, false );

            PaletteButton buyPaletteButton = buyObj.GetComponent<PaletteButton>();
            if( buyPaletteButton != null){
                buyPaletteButton.SetColor( LocalDataMgr.I.m_HavePaletteData.m_HavePalette[i] );

                //カレントスロットになったらRING
                if( LocalDataMgr.I.m_HavePaletteData.m_HavePalette[i] == GameArchive.I.CurrentSelectPalatte )
                {
                    SetSign( buyObj.transform );
                }
            }else{
                // Unity finishes Destroy at the end of the frame, so this clone still counts in
                // childCount below.
                GameObject.Destroy( buyObj );
            }
        }

        // -1 stands for the default color, which has its own fixed button rather than one of the
        // generated ones.
        if( GameArchive.I.CurrentSelectPalatte == -1 )
        {
            //リングを移動させる
            SetSign( m_DefaultButtonTransf );
        }




        // Recounted after cloning, minus one; for example, four children with four palettes hides
        // the buy button.
        buyCount = m_PaletteButtonParent.childCount - 1;
        if( buyCount >= GameArchive.I.m_PaletteArray.Length){
            m_BuyButtonObj.SetActive( false );
        }


        ChangeCostTextColor();

    }

    public void ChangeCostTextColor()
    {
        // Red only when cash is strictly below the cost; cash equal to the cost can pay, matching
        // PushBuyButton.
        if( LocalDataMgr.I.m_GameData.m_Cash < m_Cost ){
            m_CostText.color = CommonDefine.DefaultTextColorRed;
        }else{
            m_CostText.color = CommonDefine.DefaultTextColor;
        }
    }


    public void PushBuyButton()
    {
        if( !IsCurrentState(State.Wait) )
        {
            return;
        }


        // With too little cash, only the refusal sound plays and nothing is bought.
        if( LocalDataMgr.I.m_GameData.m_Cash < m_Cost ){
            SoundMgr.I.PlaySe( SeType.Button_NoAct, 1f, 1f, 0f );
            return;
        }

        SoundMgr.I.PlaySe( SeType.Rescue, 1f, 1f, 0f );

        //未購入の色リストを作る

        List<int> exceptList = new List<int>();
        // Collects every palette index not yet owned; for example, with five palettes and owned
        // {0, 2} the list is {1, 3, 4}.
        int arrayMax = GameArchive.I.m_PaletteArray.Length;
        for( int i=0; i< arrayMax; ++i )
        {
            //すでに保有済みならスキップ
            if( LocalDataMgr.I.m_HavePaletteData.m_HavePalette.Contains(i) )
            {
                continue;
            }

            //未保有のリストに突っ込む
            exceptList.Add( i );
        }

        //未保有の中からランダムに選ぶ
        int tail = Random.Range( 0, exceptList.Count );

        // Random.Range with int bounds excludes the upper bound, so tail falls in 0..Count-1.
        int lostNo = exceptList[tail];

        LocalDataMgr.I.m_HavePaletteData.m_HavePalette.Add( lostNo );
        // The owned list is saved immediately after the new index is added.
        LocalDataMgr.I.Save( LOCAL_DATA.HavePaletteData );

        //資金減らす
        GameArchive.I.GetLostCash( -m_Cost );
        DockFlow.I.UpdateCashText();

        //カレントドックカラー設定
        GameArchive.I.SetSelectPalette( lostNo );


        // Rebuilt after the new palette is selected, so its fresh clone gets the ring and the buy
        // button is rechecked against the palette count.
        SetSelectPalette();

        //ドックカラー受け渡し
        DockFlow.I.ChangeDockColor();

    }

    public void ChangeDockColor( int _paletteNo, Transform _buttonTransf )
    {
        // Palette presses count only while the panel is open.
        if( !IsCurrentState(State.Wait) ){
            return;
        }

        SoundMgr.I.PlaySe( SeType.SetWeaponMech, 1f, 1f, 0f );


        //デフォルト設定は何もしない
        if( _paletteNo != -1 )
        {
            //カレントドックカラー設定
            LocalDataMgr.I.m_GameData.m_CurrentPaletteNo = _paletteNo;
        }
        LocalDataMgr.I.Save( LOCAL_DATA.GameData );

        GameArchive.I.SetSelectPalette( _paletteNo );


        //ドックカラー受け渡し
        DockFlow.I.ChangeDockColor();

        //サイン移動
        SetSign( _buttonTransf );
    }

    private void SetSign( Transform _transf )
    {
        // SetParent keeps the world placement by default, so local position and scale are reset to
        // center the ring on the new button at its own size.
        m_CurrentSign.SetParent( _transf );
        m_CurrentSign.localPosition = Vector3.zero;
        m_CurrentSign.localScale = Vector3.one;
    }

}
