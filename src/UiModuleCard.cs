/*
 * Drives the module card screen, a singleton panel that lists the owned cards from LocalDataMgr as
 * buttons split into a passive view and an active view, and lets the player select, equip,
 * unequip, sell and buy cards. A small state machine gates every handler. OpenPanel only runs from
 * None and ends in Wait, or in Tutorial until the tutorial flag is saved. Most Push handlers do
 * nothing outside Wait, and the Sell and Buy states hold a confirmation or result panel until
 * ClosePanel returns to Wait. SetModuleCardUi rebuilds every button from the saved card list, and
 * ChangeButtons recomputes which action buttons work for the selected card against the equip lists
 * of the current card set: set 1 uses the lists ending in 01, and any other number uses the plain
 * lists.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiModuleCard : StateObjectBase<UiModuleCard, UiModuleCard.State>
{
    [SerializeField, TooltipAttribute("パネル")]
    Transform m_MainPanel;
    [SerializeField, TooltipAttribute("モジュールカード：売却パネル")]
    Transform m_SellPanel;
    [SerializeField, TooltipAttribute("モジュールカード：購入パネル")]
    Transform m_BuyResultPanel;
    [SerializeField, TooltipAttribute("取消ボタン")]
    Image m_CancelImage;
    [SerializeField, TooltipAttribute("パッシブ表示")]
    GameObject m_PassiveViewObj;
    [SerializeField, TooltipAttribute("アクティブ表示")]
    GameObject m_ActiveViewObj;
    [SerializeField, TooltipAttribute("モジュールカード：ボタン元データ")]
    GameObject m_ModuleButtonBase;
    [SerializeField, TooltipAttribute("モジュールカード：ボタン親")]
    Transform m_ButtonParent;
    [SerializeField, TooltipAttribute("アクティブモジュールカード：ボタン親")]
    Transform m_ActiveButtonParent;
    [SerializeField, TooltipAttribute("チュートリアル")]
    Transform m_TutoPanel;
    [SerializeField]
    RectTransform m_TutoContentRect;
    [SerializeField]
    Text m_DtailText;
    [SerializeField]
    Transform m_SelectCardSign;
    [SerializeField, TooltipAttribute("scroll")]
    RectTransform m_ContentRect;
    [SerializeField, TooltipAttribute("scroll2")]
    RectTransform m_ContentRectActive;
    /// <summary>
    /// Button last picked in PushModuleCard. Sell, Equip and UnEquip return early while it is null,
    /// and each of them works on this button's m_ModuleCard.
    /// </summary>
    ModuleCardButton m_SelectModuleCardButton;
    [SerializeField, TooltipAttribute("売却ボタン")]
    CanvasGroup m_SellButtonCanvas;
    [SerializeField, TooltipAttribute("装備ボタン")]
    CanvasGroup m_EquipButtonCanvas;
    [SerializeField, TooltipAttribute("装備解除ボタン")]
    CanvasGroup m_UnEquipButtonCanvas;
    [SerializeField, TooltipAttribute("購入結果カード名")]
    Text m_BuyResultCardName;
    [SerializeField, TooltipAttribute("購入結果カード効果値")]
    Text m_BuyResultCardEffectValue;
    [SerializeField, TooltipAttribute("カードのコスト")]
    Text m_BuyCostText;
    [SerializeField, TooltipAttribute("購入結果")]
    Image m_BuyResultImage;
    [SerializeField, TooltipAttribute("カード最大所持数")]
    Text m_HaveCardMaxText;
    [SerializeField, TooltipAttribute("カード所持数")]
    Text m_HaveCardNumText;
    [SerializeField, TooltipAttribute("ボタン画像")]
    Image m_ActiveButtonImage;
    [SerializeField, TooltipAttribute("パッシブボタン画像")]
    Image m_PassiveButtonImage;
    [SerializeField, TooltipAttribute("セットボタン画像")]
    Image m_CardSet00ButtonImage;
    [SerializeField, TooltipAttribute("セットボタン画像")]
    Image m_CardSet01ButtonImage;
    /// <summary>
    /// Which list is shown. It starts as Passive, the enum default, and OpenPanel resets it to
    /// Passive. PushEquip and PushUnEquip use it, not the selected card's own active flag, to
    /// choose the passive or the active equip list.
    /// </summary>
    CardModuleUiType m_CurrentCardType;

    /// <summary>
    /// Handlers compare against these through IsCurrentState, so input that does not belong to the
    /// current step is ignored.
    /// </summary>
    public enum State
    {
        None,
        Wait,
        Sell,
        Buy,
        Tutorial
    }

    [SerializeField, TooltipAttribute("モジュールカードが一つも持ってない")]
    GameObject m_NoCardModuleObj;

    public static UiModuleCard I
    {
        get;
        private set;
    }

    public enum CardModuleUiType
    {
        Passive,
        Active,
    }

    void Awake()
    {
        //複数配置の禁止
        if (I != null)
        {
            Destroy(gameObject);
            return;
        }
        I = this;
    }

    void Start()
    {
        // Filled in the order of the State enum, None through Tutorial, so each entry sits at the
        // index of its enum value.
        stateList.Add(new StateModuleCardNone(this));
        stateList.Add(new StateModuleCardWait(this));
        stateList.Add(new StateModuleCardSell(this));
        stateList.Add(new StateModuleCardBuy(this));
        stateList.Add(new StateModuleCardTuto(this));

        stateMachine = new StateMachine<UiModuleCard>();

        //ステートを変更
        ChangeState(State.None);

        //カードのコスト数字
        m_BuyCostText.text = "x " + CommonDefine.MODULE_CARD_COST;
        //所持カード数の更新
        UpdateHaveCardText();
    }

    /// <summary>
    /// カードの値段の色変更
    /// </summary>
    public void ChangeCostTextColor()
    {
        // Buying is free while LastListId is below 10. For example, LastListId 7 gives freeRemain
        // 3 and the text "Free x3". The result is kept in m_FreeCards for PushBuyButton.
        m_FreeCards = LocalDataMgr.I.m_ModuleCardData.LastListId < 10;

        if (m_FreeCards)
        {
            int freeRemain = 10 - LocalDataMgr.I.m_ModuleCardData.LastListId;
            m_BuyCostText.text = "Free x" + freeRemain;
        }
        else
        {
            // Paid case only: the price turns red when cash is below the cost, matching the check
            // that makes PushBuyButton refuse.
            if (LocalDataMgr.I.m_GameData.m_Cash < CommonDefine.MODULE_CARD_COST)
            {
                m_BuyCostText.color = CommonDefine.DefaultTextColorRed;
            }
            else
            {
                m_BuyCostText.color = CommonDefine.DefaultTextColor;
            }

            m_BuyCostText.text = "x " + CommonDefine.MODULE_CARD_COST;
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void OpenPanel()
    {
        // Only opens from None, so a call while the screen is open or still closing is ignored.
        if (!IsCurrentState(State.None))
        {
            return;
        }

        //パッシブの状態
        m_CurrentCardType = CardModuleUiType.Passive;
        //ボタン画像のぬりぬり
        m_PassiveButtonImage.color = Color.white;
        m_ActiveButtonImage.color = Color.gray;

        //Se
        SoundMgr.I.PlaySe(SeType.OpenPanel, 1, 1, 0);

        //カード情報のセッティング
        SetModuleCardUi();
        //所持カード数の更新
        UpdateHaveCardText();
        // Runs after SetModuleCardUi and after the type is set to Passive, so the view toggle and
        // the empty-list notice match the freshly built buttons.
        ChangeView();

        // Both scroll lists go back to the top each time the panel opens.
        m_ContentRect.anchoredPosition = Vector2.zero;
        m_ContentRectActive.anchoredPosition = Vector2.zero;

        m_MainPanel.localScale = Vector3.one;
        // The cancel image is shown now, but raycastTarget is only turned on in the fade callback.
        // ClosePanel turns it off again before fading back.
        m_CancelImage.enabled = true;

        //ダンパネルのフェードアウト
        DockFlow.I.m_DockPanelFade.FadeOut(0.8f, () =>
        {
            //取消ボタンの有効化
            m_CancelImage.raycastTarget = true;


            //ステート変更
            ChangeState(State.Wait);

            //チュートリアル
            if (!LocalDataMgr.I.m_TutorialData.m_TutoModuleCard)
            {
                // Until EndTuto saves the tutorial flag, each opening passes through Wait straight
                // into Tutorial, with the tutorial content scrolled back to its start.
                m_TutoContentRect.anchoredPosition = new Vector2(0, 0);
                ChangeState(State.Tutorial);
                // SetUpdate(true) makes the DOTween scale tween run on unscaled time, so it plays
                // even when Time.timeScale is zero. The same applies to the other panel tweens
                // here.
                m_TutoPanel.DOScale(1, 0.3f).SetUpdate(true);
            }

        }, 0.5f);
    }

    /// <summary>
    /// セット1か2のボタンの色を塗る
    /// </summary>
    void ChangeCardSetButtonImage()
    {
        // Set 1 lights the second button, and any other set number lights the first.
        if (GameArchive.I.currentCardSetNo == 1)
        {
            m_CardSet00ButtonImage.color = Color.gray;
            m_CardSet01ButtonImage.color = Color.white;
        }
        else
        {
            m_CardSet00ButtonImage.color = Color.white;
            m_CardSet01ButtonImage.color = Color.gray;
        }
    }

    void ChangeView()
    {
        // Shows exactly one of the two lists. It then rechecks whether the visible type has any
        // card, so the empty notice follows the view.
        if (m_CurrentCardType == CardModuleUiType.Passive)
        {
            m_PassiveViewObj.SetActive(true);
            m_ActiveViewObj.SetActive(false);
        }
        else
        {
            m_PassiveViewObj.SetActive(false);
            m_ActiveViewObj.SetActive(true);
        }

        CheckHaveCard();
    }

    /// <summary>
    /// パッシブモードにする
    /// </summary>
    public void PushViewPassive()
    {
        // Ignored outside Wait, so tapping the tabs while a sell, buy or tutorial panel is up does
        // nothing.
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        m_PassiveButtonImage.color = Color.white;
        m_ActiveButtonImage.color = Color.gray;

        SoundMgr.I.PlaySe(SeType.Button_Act, 1, 1, 0);

        m_CurrentCardType = CardModuleUiType.Passive;
        ChangeView();
    }

    public void PushCardSetButton(int _no)
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act, 1, 1, 0);

        // Pressing the set that is already current only plays the sound. Switching stores the new
        // set number and rebuilds the list, which redraws the equip signs and set buttons and
        // clears the selection.
        if (_no != GameArchive.I.currentCardSetNo)
        {
            GameArchive.I.SetCardSetNo(_no);
            SetModuleCardUi();
        }
    }

    /// <summary>
    /// アクティブモードにする
    /// </summary>
    public void PushViewActivate()
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        m_ActiveButtonImage.color = Color.white;
        m_PassiveButtonImage.color = Color.gray;

        SoundMgr.I.PlaySe(SeType.Button_Act, 1, 1, 0);

        m_CurrentCardType = CardModuleUiType.Active;
        ChangeView();
    }

    public void EndTuto()
    {
        // Has no state guard. It is reached from Escape in the Tutorial state. Saving the flag
        // stops OpenPanel from opening the tutorial by itself next time.
        SoundMgr.I.PlaySe(SeType.Button_Cancel, 1, 1, 0);
        LocalDataMgr.I.m_TutorialData.m_TutoModuleCard = true;
        LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);

        ChangeState(State.Wait);
        m_TutoPanel.DOScale(0, 0.3f).SetUpdate(true);
    }

    public void PushTuto()
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }
        // Opening the tutorial by hand resets its scroll to the top, the same as OpenPanel does.
        m_TutoContentRect.anchoredPosition = new Vector2(0, 0);
        SoundMgr.I.PlaySe(SeType.Button_Act, 1, 1, 0);
        ChangeState(State.Tutorial);
        m_TutoPanel.DOScale(1, 0.3f).SetUpdate(true);
    }

    /// <summary>
    /// 所持カードの数更新
    /// </summary>
    public void UpdateHaveCardText()
    {
        // Shows the cap and the current count of owned cards. It is called after every buy and
        // sell so the two stay in step.
        m_HaveCardMaxText.text = CommonDefine.HAVE_MODULE_CARD_MAX.ToString();

        m_HaveCardNumText.text = LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count.ToString();
    }

    /// <summary>
    /// カード情報のセッティング
    /// </summary>
    public void SetModuleCardUi()
    {
        //売却・装備ボタンをリセット
        ChangeButtons(null);
        //カードセットの画像ボタンを変更する
        ChangeCardSetButtonImage();
        //値段の数字と色を変える
        ChangeCostTextColor();

        //前、表示してたカードを破棄する
        foreach (Transform item in m_ButtonParent)
        {
            // The template button lives under m_ButtonParent, so it is skipped.
            // ChangeButtons(null) has already run NoSelect, which moved the selection sign back
            // under this object, so destroying the old buttons does not take the sign with them.
            if (item.gameObject == m_ModuleButtonBase)
            {
                continue;
            }

            // Destroy is deferred to the end of the frame, so removing children while iterating
            // over the transform does not disturb the loop.
            Destroy(item.gameObject);
        }

        // The active parent never holds the template, so every child is removed.
        foreach (Transform item in m_ActiveButtonParent)
        {
            Destroy(item.gameObject);
        }

        // Set when a saved card is corrected below, so the card data is written once after the
        // loop instead of on every change.
        bool saveFlag = false;
        //新しく表示するカードをいれる
        for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count; i++)
        {
            //マスタから固有の情報を取ってくる
            ModuleParam param = ModuleCardMaster.I.GetModuleParam(LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ModuleCardTypeNo);
            //効果値がマックスを超えていたら直す
            if (LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ModuleCardEffectValue > param.MaxEffectValue)
            {
                // Clamps a stored effect value to the master's MaxEffectValue. For example, a
                // stored 12 with a maximum of 10 becomes 10.
                LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ModuleCardEffectValue = param.MaxEffectValue;
                saveFlag = true;
            }

            //50パーセントミスに属性変が銃900になっていたら
            if (LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ModuleCardTypeNo == (int)MODULE_CARD_EFFECT.AddWeaponToShip
                        && LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].WeaponNo == (int)WEAPON_TYPE.Armor)
            {
                // An AddWeaponToShip card whose weapon is Armor is rewritten to DubbleShot, and
                // that change is saved after the loop.
                LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].WeaponNo = (int)WEAPON_TYPE.DubbleShot;
                saveFlag = true;
            }

            // Every owned card gets a button, and InstanceButton places it under the passive or
            // the active parent.
            InstanceButton(LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i]);
        }

        if (saveFlag)
        {
            LocalDataMgr.I.Save(LOCAL_DATA.ModuleCardData);
        }


        // Rechecks the empty notice against the current view after the rebuild.
        CheckHaveCard();
    }

    void CheckHaveCard()
    {
        // Stays true for an empty card list or when no card matches the shown type. The loop stops
        // at the first match; in the Passive view, that is the first card whose master entry is
        // not active.
        bool noCard = true;
        for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count; i++)
        {
            //マスタから固有の情報を取ってくる
            ModuleParam param = ModuleCardMaster.I.GetModuleParam(LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard[i].ModuleCardTypeNo);

            if (m_CurrentCardType == CardModuleUiType.Passive)
            {
                if (!param.isActiveCard)
                {
                    noCard = false;
                    break;
                }
            }
            else
            {
                if (param.isActiveCard)
                {
                    noCard = false;
                    break;
                }
            }
        }

        m_NoCardModuleObj.SetActive(noCard);
    }

    /// <summary>
    /// ボタンをインスタンスして値をいれる
    /// </summary>
    public void InstanceButton(ModuleCard _cardData)
    {
        // The master's isActiveCard flag chooses the parent, so each card appears in exactly one
        // of the two lists.
        ModuleParam param = ModuleCardMaster.I.GetModuleParam(_cardData.ModuleCardTypeNo);

        GameObject buttonObj;
        if (param.isActiveCard)
        {
            buttonObj = Instantiate(m_ModuleButtonBase, m_ActiveButtonParent, false);
        }
        else
        {
            buttonObj = Instantiate(m_ModuleButtonBase, m_ButtonParent, false);
        }

        // Instantiate copies the template's active state, so the clone is switched on here.
        buttonObj.SetActive(true);
        ModuleCardButton button = buttonObj.GetComponent<ModuleCardButton>();
        button.SetModuleCard(_cardData);

        // The equip sign is set only when the card's ListId is in the equip list for the current
        // set and the card's kind. Otherwise SetEquipSign is not called for this clone.
        if (GameArchive.I.currentCardSetNo == 1)
        {
            if (param.isActiveCard)
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01.Contains(_cardData.ListId))
                {
                    button.SetEquipSign(true);
                }
            }
            else
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01.Contains(_cardData.ListId))
                {
                    button.SetEquipSign(true);
                }
            }
        }
        else
        {
            if (param.isActiveCard)
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Contains(_cardData.ListId))
                {
                    button.SetEquipSign(true);
                }
            }
            else
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.Contains(_cardData.ListId))
                {
                    button.SetEquipSign(true);
                }
            }
        }



    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void ClosePanel()
    {
        // Closes one layer at a time. A sell confirmation or a buy result goes back to Wait, and
        // only a call made in Wait closes the whole screen. Calls made in None or Tutorial fall
        // through to the Wait check and are ignored.
        if (IsCurrentState(State.Sell))
        {
            //Se
            SoundMgr.I.PlaySe(SeType.Button_Cancel, 1, 1, 0);

            //ステート変更
            ChangeState(State.Wait);
            m_SellPanel.DOScale(0, 0.3f).SetUpdate(true);
            return;
        }

        if (IsCurrentState(State.Buy))
        {
            //Se
            SoundMgr.I.PlaySe(SeType.Button_Cancel, 1, 1, 0);

            //ステート変更
            ChangeState(State.Wait);
            m_BuyResultPanel.DOScale(0, 0.3f).SetUpdate(true);
            return;
        }

        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        // The state becomes None before the fade starts, so the Wait-guarded handlers ignore input
        // while the dock panel fades back.
        ChangeState(State.None);

        //Se
        SoundMgr.I.PlaySe(SeType.Button_Cancel);

        //取消ボタンを押されたりしないように
        m_CancelImage.raycastTarget = false;

        //ダンパネルのフェードイン
        DockFlow.I.m_DockPanelFade.FadeIn(0.5f, () =>
        {
            // Scale zero hides the panel once the fade has finished, and OpenPanel sets it back to
            // one.
            m_MainPanel.localScale = Vector3.zero;

            DockFlow.I.ChangeState(DockFlow.State.Wait);

            m_CancelImage.enabled = false;
        });
    }

    /// <summary>
    /// モジュールカードボタンを押されたとき
    /// </summary>
    public void PushModuleCard(ModuleCardButton _button)
    {
        // Only works in Wait. The selection then holds until another card is picked or the list is
        // rebuilt.
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
        ModuleCard card = _button.m_ModuleCard;
        ModuleParam param = ModuleCardMaster.I.GetModuleParam(card.ModuleCardTypeNo);


        string detail = string.Empty;
        // The region chooses the Japanese or the English master text. The #nn# placeholder becomes
        // the effect value and #ww# becomes the weapon name; with an effect value of 5, the text
        // "+#nn#" becomes "+5".
        if (GameArchive.I.RegionIsJapan())
        {
            detail = param.DetailTextJp;
        }
        else
        {
            detail = param.DetailTextEn;
        }
        detail = detail.Replace("#nn#", card.ModuleCardEffectValue.ToString());
        detail = detail.Replace("#ww#", CommonDefine.GetWeaponName((WEAPON_TYPE)card.WeaponNo));

        m_DtailText.text = detail;
        // The sign is parented to the button itself, so it moves with the button in the scroll
        // list. NoSelect moves it back before buttons are destroyed.
        m_SelectCardSign.SetParent(_button.transform, false);
        m_SelectCardSign.localPosition = Vector3.zero;
        m_SelectCardSign.localScale = Vector3.one;
        m_SelectModuleCardButton = _button;

        //売却ボタン、装備ボタンを操作できるように
        ChangeButtons(card);

        //新しい判定コマンドが出ていたら消す
        if (_button.m_ModuleCard.IsNew)
        {
            // The new mark is cleared through GameArchive by ListId and hidden on this button at
            // once.
            GameArchive.I.DelNewCard(_button.m_ModuleCard.ListId);
            _button.SetNewObj(false);
        }
    }

    /// <summary>
    /// 売却ボタンと設定ボタンを操作できるように
    /// </summary>
    void ChangeButtons(ModuleCard _data)
    {
        if (_data == null)
        {
            // With no card selected, all three actions are dimmed to half alpha and made
            // non-interactive, and the detail text and the sign are cleared.
            NoSelect();
            m_SellButtonCanvas.alpha = 0.5f;
            m_SellButtonCanvas.interactable = false;

            m_UnEquipButtonCanvas.alpha = 0.5f;
            m_UnEquipButtonCanvas.interactable = false;

            m_EquipButtonCanvas.alpha = 0.5f;
            m_EquipButtonCanvas.interactable = false;
        }
        else
        {

            ModuleParam param = ModuleCardMaster.I.GetModuleParam(_data.ModuleCardTypeNo);
            // Set to true when the card's ListId is in the current set's equip list of its own
            // kind, active or passive.
            bool equipFlag = false;

            //アクティブかパッシブか
            if (GameArchive.I.currentCardSetNo == 1)
            {
                if (param.isActiveCard)
                {
                    if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01.Contains(_data.ListId))
                    {
                        equipFlag = true;
                    }
                }
                else
                {
                    if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01.Contains(_data.ListId))
                    {
                        equipFlag = true;
                    }
                }
            }
            else
            {
                if (param.isActiveCard)
                {
                    if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Contains(_data.ListId))
                    {
                        equipFlag = true;
                    }
                }
                else
                {
                    if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.Contains(_data.ListId))
                    {
                        equipFlag = true;
                    }
                }
            }

            // An equipped card can only be unequipped, and an unequipped card can be sold or
            // equipped. Alpha 0.5 marks a disabled button.
            if (equipFlag)
            {
                m_SellButtonCanvas.alpha = 0.5f;
                m_SellButtonCanvas.interactable = false;

                m_UnEquipButtonCanvas.alpha = 1;
                m_UnEquipButtonCanvas.interactable = true;

                m_EquipButtonCanvas.alpha = 0.5f;
                m_EquipButtonCanvas.interactable = false;
            }
            else
            {
                m_SellButtonCanvas.alpha = 1;
                m_SellButtonCanvas.interactable = true;

                m_UnEquipButtonCanvas.alpha = 0.5f;
                m_UnEquipButtonCanvas.interactable = false;

                m_EquipButtonCanvas.alpha = 1;
                m_EquipButtonCanvas.interactable = true;
            }
        }


        //すでに装備しているものか判定
        if (_data != null)
        {
            // A card with m_IsAbleToEquipOnlyOne may have only one copy of its type in a set. Both
            // the passive and the active lists of the current set are searched for the same
            // ModuleCardTypeNo, so if set 1 already has a type 4 card equipped, selecting another
            // type 4 card dims Equip.
            if (ModuleCardMaster.I.GetModuleParam(_data.ModuleCardTypeNo).m_IsAbleToEquipOnlyOne)
            {
                // It stays true when no equipped card of this type is found, which leaves Equip as
                // the block above set it.
                bool canEquip = true;


                if (GameArchive.I.currentCardSetNo == 1)
                {
                    for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01.Count; i++)
                    {
                        ModuleCard card = GameArchive.I.GetModuleCard(LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01[i]);
                        if (card.ModuleCardTypeNo == _data.ModuleCardTypeNo)
                        {
                            canEquip = false;
                            break;
                        }
                    }

                    for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01.Count; i++)
                    {
                        ModuleCard card = GameArchive.I.GetModuleCard(LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01[i]);
                        if (card.ModuleCardTypeNo == _data.ModuleCardTypeNo)
                        {
                            canEquip = false;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.Count; i++)
                    {
                        ModuleCard card = GameArchive.I.GetModuleCard(LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList[i]);
                        if (card.ModuleCardTypeNo == _data.ModuleCardTypeNo)
                        {
                            canEquip = false;
                            break;
                        }
                    }

                    for (int i = 0; i < LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Count; i++)
                    {
                        ModuleCard card = GameArchive.I.GetModuleCard(LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList[i]);
                        if (card.ModuleCardTypeNo == _data.ModuleCardTypeNo)
                        {
                            canEquip = false;
                            break;
                        }
                    }
                }

                // This step only ever dims Equip; Sell and UnEquip keep what the block above
                // chose. An equipped card matches itself here, but its Equip was already dimmed.
                if (!canEquip)
                {
                    m_EquipButtonCanvas.alpha = 0.5f;
                    m_EquipButtonCanvas.interactable = false;
                }
            }

        }
    }

    /// <summary>
    /// 選択している情報をリセットする
    /// </summary>
    public void NoSelect()
    {
        // Also reached through ChangeButtons(null). Scaling the sign to zero hides it, and
        // parenting it back to this object keeps it alive when card buttons are destroyed.
        m_DtailText.text = string.Empty;
        m_SelectCardSign.localScale = Vector3.zero;
        m_SelectCardSign.SetParent(transform, false);
    }

    /// <summary>
    /// 売却ボタンを押されたとき
    /// </summary>
    public void PushSell()
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        // A null selection means no card has been picked, so nothing can be sold.
        if (m_SelectModuleCardButton == null)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.OpenPanel);

        // The Sell state lasts until PushSellOk or ClosePanel returns to Wait.
        ChangeState(State.Sell);
        m_SellPanel.DOScale(1, 0.3f).SetUpdate(true);
    }

    /// <summary>
    /// 装備ボタンを押されたとき
    /// </summary>
    public void PushEquip()
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        if (m_SelectModuleCardButton == null)
        {
            return;
        }

        //すでに装備数が上限だったら
        if (GameArchive.I.currentCardSetNo == 1)
        {
            if (m_CurrentCardType == CardModuleUiType.Passive)
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList01.Count >= CommonDefine.CAN_EQUIP_MODULE_CARD)
                {
                    SoundMgr.I.PlaySe(SeType.Button_NoAct);
                    return;
                }
            }
            else
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList01.Count >= CommonDefine.CAN_EQUIP_ACTIVE_MODULE_CARD)
                {
                    SoundMgr.I.PlaySe(SeType.Button_NoAct);
                    return;
                }
            }

        }
        else
        {
            if (m_CurrentCardType == CardModuleUiType.Passive)
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.Count >= CommonDefine.CAN_EQUIP_MODULE_CARD)
                {
                    SoundMgr.I.PlaySe(SeType.Button_NoAct);
                    return;
                }
            }
            else
            {
                if (LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Count >= CommonDefine.CAN_EQUIP_ACTIVE_MODULE_CARD)
                {
                    SoundMgr.I.PlaySe(SeType.Button_NoAct);
                    return;
                }
            }

        }

        SoundMgr.I.PlaySe(SeType.SetWeaponMech);
        // The view type chooses SetModuleCard or SetActiveModuleCard. The sign and the buttons are
        // then updated in place instead of rebuilding the list.
        if (m_CurrentCardType == CardModuleUiType.Passive)
        {
            GameArchive.I.SetModuleCard(m_SelectModuleCardButton.m_ModuleCard.ListId, true);
        }
        else
        {
            GameArchive.I.SetActiveModuleCard(m_SelectModuleCardButton.m_ModuleCard.ListId, true);
        }

        m_SelectModuleCardButton.SetEquipSign(true);

        // Recomputing with the same card turns Sell and Equip off and UnEquip on.
        ChangeButtons(m_SelectModuleCardButton.m_ModuleCard);
    }

    /// <summary>
    /// 装備解除ボタンを押されたとき
    /// </summary>
    public void PushUnEquip()
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        if (m_SelectModuleCardButton == null)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Cancel);
        // Mirrors PushEquip, with the view type choosing which equip list the card is removed
        // from.
        if (m_CurrentCardType == CardModuleUiType.Passive)
        {
            GameArchive.I.SetModuleCard(m_SelectModuleCardButton.m_ModuleCard.ListId, false);
        }
        else
        {
            GameArchive.I.SetActiveModuleCard(m_SelectModuleCardButton.m_ModuleCard.ListId, false);
        }

        m_SelectModuleCardButton.SetEquipSign(false);
        // Recomputing turns Sell and Equip back on, unless the only-one rule still finds another
        // card of this type equipped.
        ChangeButtons(m_SelectModuleCardButton.m_ModuleCard);
    }

    /// <summary>
    /// 売却確認画面の売却ボタン
    /// </summary>
    public void PushSellOk()
    {
        // Only PushSell shown here enters Sell, and it requires a selected card, so
        // m_SelectModuleCardButton is set when this runs.
        if (!IsCurrentState(State.Sell))
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Rescue);

        // The steps after SellCard run in this order. ChangeButtons(null) moves the sign off the
        // button before the button is destroyed, and then the cash and count texts are refreshed.
        // ClosePanel, called in Sell, returns to Wait and shrinks the sell panel. CheckHaveCard
        // reads the saved list, not the buttons, so the deferred Destroy does not affect it.
        GameArchive.I.SellCard(m_SelectModuleCardButton.m_ModuleCard.ListId);
        //売却・装備ボタンのリセット
        ChangeButtons(null);
        //選択しているカードをDestroy
        Destroy(m_SelectModuleCardButton.gameObject);
        //ダンパネルのcashテキストの操作
        DockFlow.I.UpdateCashText();
        //所持カードの数を更新
        UpdateHaveCardText();
        //表示を閉じる
        ClosePanel();
        //モジュールカードが一つも持ってないかチェック
        CheckHaveCard();
    }

    /// <summary>
    /// Written by ChangeCostTextColor and read by PushBuyButton. It stays false until the first
    /// SetModuleCardUi, which OpenPanel runs.
    /// </summary>
    bool m_FreeCards;

    /// <summary>
    /// 購入ボタン
    /// </summary>
    public void PushBuyButton()
    {
        if (!IsCurrentState(State.Wait))
        {
            return;
        }

        //現金が足りないとき
        if (!m_FreeCards && LocalDataMgr.I.m_GameData.m_Cash < CommonDefine.MODULE_CARD_COST)
        {
            // While free cards remain, the cash check is skipped entirely.
            SoundMgr.I.PlaySe(SeType.Button_NoAct);
            return;
        }

        //カードの所持数がマックスのとき
        if (LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count >= CommonDefine.HAVE_MODULE_CARD_MAX)
        {
            // Checked after cash, so either shortfall gives the same refusal sound and no state
            // change.
            SoundMgr.I.PlaySe(SeType.Button_NoAct);
            return;
        }
        // The Buy state holds the result panel until ClosePanel returns to Wait.
        ChangeState(State.Buy);
        SoundMgr.I.PlaySe(SeType.SetWeaponPowerUp);

        // Taken before the card is made, since SetModuleCardUi below recounts m_FreeCards with it.
        bool isFree = m_FreeCards;

        //カードの生成
        ModuleCard card = GameArchive.I.GenerateModuleCard();
        m_BuyResultCardName.text = CommonDefine.GetModuleCardName(card.ModuleCardTypeNo, card.WeaponNo);
        // An effect value of 0 is shown as "-" rather than as a number.
        if (card.ModuleCardEffectValue == 0)
        {
            m_BuyResultCardEffectValue.text = "-";
        }
        else
        {
            m_BuyResultCardEffectValue.text = card.ModuleCardEffectValue.ToString();
        }

        // The result image takes its colour from GameArchive's rarity colour for the card type.
        m_BuyResultImage.color = GameArchive.I.GetRareColor(card.ModuleCardTypeNo);


        //カード情報のセッティング
        SetModuleCardUi();

        //現金を減らす(無料のカードまだ交換してないなら減らさない)
        if (!isFree)
        {
            // The cost is passed as a negative amount, and the dock's cash text is then redrawn.
            GameArchive.I.GetLostCash(-CommonDefine.MODULE_CARD_COST);
            //ダンバネルのcashテキストの操作
            DockFlow.I.UpdateCashText();
        }

        //所持カードの数を更新
        UpdateHaveCardText();

        //購入結果表示
        m_BuyResultPanel.DOScale(1, 0.3f).SetUpdate(true);
    }



    /// <summary>
    /// Idle state used before the screen opens and after it closes. It does no per-frame work.
    /// </summary>
    public class StateModuleCardNone : State<UiModuleCard>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateModuleCardNone(UiModuleCard owner) : base(owner) { }

        public override void Enter() { }

        public override void Execute() { }

        public override void Exit() { }
    }

    public class StateModuleCardWait : State<UiModuleCard>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateModuleCardWait(UiModuleCard owner) : base(owner) { }

        public override void Enter() { }

        /// <summary>
        /// Escape in Wait acts like the cancel button and closes the screen.
        /// </summary>
        public override void Execute()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Owner.ClosePanel();
            }
        }

        public override void Exit() { }
    }

    /// <summary>
    /// Escape does nothing here, so the sell confirmation stays up until PushSellOk or ClosePanel
    /// runs.
    /// </summary>
    public class StateModuleCardSell : State<UiModuleCard>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateModuleCardSell(UiModuleCard owner) : base(owner) { }

        public override void Enter() { }

        public override void Execute() { }

        public override void Exit() { }
    }

    /// <summary>
    /// Like Sell, this state has no Escape handling while the buy result is shown.
    /// </summary>
    public class StateModuleCardBuy : State<UiModuleCard>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateModuleCardBuy(UiModuleCard owner) : base(owner) { }

        public override void Enter() { }

        public override void Execute() { }

        public override void Exit() { }
    }

    public class StateModuleCardTuto : State<UiModuleCard>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateModuleCardTuto(UiModuleCard owner) : base(owner) { }

        public override void Enter() { }

        public override void Execute()
        {
            // Escape ends the tutorial through EndTuto, which saves the flag and returns to Wait.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Owner.EndTuto();
            }
        }

        public override void Exit() { }
    }
}
