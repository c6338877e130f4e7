/*
 * Runs the settings panel: the sound sliders, toggle buttons for frame rate, quality, view,
 * vibration, virtual stick, game speed and language, plus a credits view and a mode for
 * repositioning the on-screen sticks. A small state machine gates every handler, since each one
 * returns early unless the matching State is current. OpenSettingPanel moves None to Wait once the
 * dock fade finishes, Credit and MoveControler are side trips that return to Wait, and
 * CloseSettingPanel goes back to None. Volumes and region are recorded on open so that cancel can
 * restore the volumes and close can tell whether the Dock scene needs reloading.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-instance panel controller reached through I; the StateObjectBase base supplies stateList,
/// stateMachine, ChangeState and IsCurrentState.
/// </summary>
public class SettingUI : StateObjectBase<SettingUI, SettingUI.State>
{
    /// <summary>
    /// None means closed, Wait means open and accepting input, Credit means the credits overlay is
    /// up, and MoveControler means the sticks are being dragged into place.
    /// </summary>
    public enum State
    {
        None,
        Wait,
        Credit,
        MoveControler,
    }

    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy themselves, so this always
    /// points at the first one.
    /// </summary>
    public static SettingUI I { get; private set; }

    /// <summary>
    /// Volumes on SoundMgr's 0–100 scale, copied in OpenSettingPanel and written back by
    /// CancelSetting.
    /// </summary>
    private int m_PreBgmVol = 100;
    private int m_PreSeVol = 100;

    [SerializeField]
    private Transform m_MainPanel;

    [SerializeField]
    private Image m_CancelFilter;

    public CanvasGroup m_MainPanelCanvas;

    [SerializeField]
    private CanvasGroup m_SettingCanvas;

    [SerializeField]
    private Transform m_CreditPanel;

    [SerializeField]
    private CanvasGroup m_CreditCanvas;

    [SerializeField]
    private Slider m_BgmSlider;

    [SerializeField]
    private Slider m_SeSlider;

    [SerializeField]
    private Text m_FpsButtonText;

    [SerializeField]
    private Text m_QualityButtonText;

    [SerializeField]
    private Text m_LanguageButtonText;

    [SerializeField]
    private Text m_ViewButtonText;

    [SerializeField]
    private Text m_FixityButtonText;

    [SerializeField]
    private Text m_VibrateText;

    [SerializeField]
    private Text m_GameSpeedButton;

    [SerializeField]
    private CanvasGroup m_MoveControlerOkButtonCanvas;

    [SerializeField]
    private RectTransform m_LeftStickRectTransf;

    [SerializeField]
    private RectTransform m_RightStickRectTransf;

    [SerializeField]
    private Slider m_LeftStickSizeSlider;

    [SerializeField]
    private Slider m_RightStickSizeSlider;

    [SerializeField]
    private TouchController m_LeftCountroller;

    [SerializeField]
    private TouchController m_RightCountroller;

    /// <summary>
    /// Flipped on each quality press rather than set, so two presses leave it false again and no
    /// reload happens on close.
    /// </summary>
    private bool m_ChangeQuality;

    // 言語設定・綺麗さの設定をしたらゲーム再開時に再読込する。
    private REGION m_PreRegion;

    private void Awake()
    {
        if (I != null)
        {
            Destroy(this.gameObject);
            return;
        }

        I = this;
    }

    void Start()
    {
        // States are added in the same order as the members of the State enum.
        stateList.Add(new StateSettingNone(this));
        stateList.Add(new StateSettingWait(this));
        stateList.Add(new StateSettingCredit(this));
        stateList.Add(new StateSettingMoveControler(this));

        stateMachine = new StateMachine<SettingUI>();

        // ローカルから音量セットする
        m_BgmSlider.value = SoundMgr.I.m_BgmUserVol / 100f;
        m_SeSlider.value = SoundMgr.I.m_SeUserVol / 100f;

        // Starting in None means every Wait-guarded handler ignores input until OpenSettingPanel
        // has finished its fade.
        ChangeState(State.None);
    }

    /// <summary>
    /// スライダーの値変更時
    /// </summary>
    public void ChangedBgmVolByUser()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        // The 0–1 slider value is scaled and truncated, then clamped to 1–100; for example 0.555
        // gives 55, and 0.004 gives 0, which is raised to 1.
        int bgmVol = (int)(m_BgmSlider.value * 100f);
        bgmVol = Mathf.Clamp(bgmVol, 1, 100); // 最低音量は１
        SoundMgr.I.ChangedBgmVolByUser(bgmVol);
    }

    /// <summary>
    /// Each toggle handler below follows the same pattern: guard on Wait, play the button sound,
    /// change the setting in GameArchive, then redraw the button label from the new value.
    /// </summary>
    public void PushFpsButton()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
        GameArchive.I.ChangeFPS();
        ChangeFpsButtonText();
    }
    /// <summary>
    /// Any frame rate other than FRAMERATE.FPS_60 is shown as 30.
    /// </summary>
    private void ChangeFpsButtonText()
    {
        if (GameArchive.I.CurrentTargetFps == FRAMERATE.FPS_60)
        {
            m_FpsButtonText.text = "FPS : 60";
        }
        else
        {
            m_FpsButtonText.text = "FPS : 30";
        }
    }

    /// <summary>
    /// クオリティ設定
    /// </summary>
    public void PushQuality()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);

        // 設定を終了時にゲームを再読込する
        m_ChangeQuality = !m_ChangeQuality;
        // GameArchive applies the change immediately, and the flag above tells CloseSettingPanel
        // to reload the scene.
        GameArchive.I.ChangeQuality();
        ChangeQualityButtonText();
    }
    private void ChangeQualityButtonText()
    {
        if (GameArchive.I.CurrentQuality == QUALITY.High)
        {
            m_QualityButtonText.text = "Quality : High";
        }
        else
        {
            m_QualityButtonText.text = "Quality : Low";
        }
    }

    /// <summary>
    /// Any m_ViewNo outside 1 and 2 falls to the default branch and is labelled like 0.
    /// </summary>
    private void ChangeViewButtonText()
    {
        switch (GameArchive.I.m_ViewNo)
        {
            case 0:
            default:
                if (GameArchive.I.RegionIsJapan())
                {
                    m_ViewButtonText.text = "見下ろし視点";
                }
                else
                {
                    m_ViewButtonText.text = "Top View";
                }
                break;

            case 1:
                if (GameArchive.I.RegionIsJapan())
                {
                    m_ViewButtonText.text = "コクピット視点";
                }
                else
                {
                    m_ViewButtonText.text = "Cockpit View";
                }
                break;

            case 2:
                if (GameArchive.I.RegionIsJapan())
                {
                    m_ViewButtonText.text = "コクピット:ジャイロ固定";
                }
                else
                {
                    m_ViewButtonText.text = "Cockpit NoGyro";
                }
                break;
        }

    }

    /// <summary>
    /// UpdateVibrateText is public, so other code can refresh this label without going through the
    /// Wait guard.
    /// </summary>
    public void ChangeVibrate()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);

        GameArchive.I.ChangeVibrate();
        UpdateVibrateText();
    }
    public void UpdateVibrateText()
    {
        if (GameArchive.I.RegionIsJapan())
        {
            if (GameArchive.I.IsVibrate)
            {
                m_VibrateText.text = "振動 : On";
            }
            else
            {
                m_VibrateText.text = "振動 : Off";
            }
        }
        else
        {
            if (GameArchive.I.IsVibrate)
            {
                m_VibrateText.text = "Vibvration : On";
            }
            else
            {
                m_VibrateText.text = "Vibvration : Off";
            }
        }
    }

    public void PushStick()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
        GameArchive.I.ChangeFixityStick();
        ChangeStickButtonText();
    }

    /// <summary>
    /// Enters the stick-placement mode: the size sliders are loaded from saved values, the cancel
    /// filter is turned off and touch is enabled so the sticks can be dragged, and the settings
    /// canvas fades out.
    /// </summary>
    public void PushMoveControler()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        m_LeftStickSizeSlider.value = GameArchive.I.StickSizeLeft;
        m_RightStickSizeSlider.value = GameArchive.I.StickSizeRight;

        // PushOkMoveControler calls ChangeFixityStick again before it applies the stick positions
        // through DockFlow.
        GameArchive.I.ChangeFixityStick();

        m_CancelFilter.enabled = false;
        DockFlow.I.m_Touch.TouchCantOnOff(false);
        SoundMgr.I.PlaySe(SeType.Button_Act);

        // The state changes before the fades start, so Wait-guarded buttons stop responding at
        // once.
        ChangeState(SettingUI.State.MoveControler);

        m_SettingCanvas.interactable = false;
        m_SettingCanvas.DOFade(0f, 0.3f).SetUpdate(true);
        // The OK button becomes clickable only when its fade-in completes, which means a tap
        // during the 0.3 seconds does nothing.
        m_MoveControlerOkButtonCanvas.DOFade(1f, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            m_MoveControlerOkButtonCanvas.interactable = true;
            m_MoveControlerOkButtonCanvas.blocksRaycasts = true;
        });
    }

    /// <summary>
    /// Leaves stick placement: the two anchored positions are saved, touch and the cancel filter
    /// are restored, both sticks are hidden, and the settings canvas fades back in, becoming
    /// interactable only at the end of the fade.
    /// </summary>
    public void PushOkMoveControler()
    {
        if (IsCurrentState(SettingUI.State.MoveControler) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);

        ChangeState(State.Wait);

        // Passes the left x and y, then the right x and y, taken from the RectTransforms the
        // player dragged.
        GameArchive.I.ChangeStickPos(m_LeftStickRectTransf.anchoredPosition.x, m_LeftStickRectTransf.anchoredPosition.y,
            m_RightStickRectTransf.anchoredPosition.x, m_RightStickRectTransf.anchoredPosition.y);

        DockFlow.I.m_Touch.TouchCantOnOff(true);
        m_CancelFilter.enabled = true;

        GameArchive.I.ChangeFixityStick();
        DockFlow.I.SetFixityStickPos();

        m_LeftCountroller.VisibleControler(false);
        m_RightCountroller.VisibleControler(false);


        m_MoveControlerOkButtonCanvas.interactable = false;
        m_MoveControlerOkButtonCanvas.blocksRaycasts = false;
        m_MoveControlerOkButtonCanvas.DOFade(0f, 0.3f).SetUpdate(true);
        m_SettingCanvas.DOFade(1f, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            m_SettingCanvas.interactable = true;
        });
    }

    /// <summary>
    /// Has no state guard and runs in any state; only the visibility step depends on MoveControler.
    /// </summary>
    public void ChangeStickSize(int _liftOrRight)
    {
        float size = 1f;
        // Only 1 selects the right stick, while 0 and any other value take the left branch, yet
        // the original argument is still passed through to GameArchive.
        switch (_liftOrRight)
        {
            case 0:
            default:
                size = m_LeftStickSizeSlider.value;
                // Sizes strictly between 0.97 and 1.03 snap to exactly 1.00 and the slider is
                // moved to match; for example 0.99 becomes 1.00, while 0.97 stays as it is.
                if (0.97f < size && size < 1.03f)
                {
                    size = 1.00f;
                    m_LeftStickSizeSlider.value = size;
                }

                GameArchive.I.ChangeStickSize(_liftOrRight, size);
                m_LeftCountroller.ChangeStickSize();

                // The stick is shown only during placement, so a size change made elsewhere does
                // not make it appear.
                if (IsCurrentState(State.MoveControler))
                {
                    m_LeftCountroller.VisibleControler(true);
                }

                break;

            case 1:
                size = m_RightStickSizeSlider.value;
                if (0.97f < size && size < 1.03f)
                {
                    size = 1.00f;
                    m_RightStickSizeSlider.value = size;
                }

                GameArchive.I.ChangeStickSize(_liftOrRight, size);
                m_RightCountroller.ChangeStickSize();

                if (IsCurrentState(State.MoveControler))
                {
                    m_RightCountroller.VisibleControler(true);
                }

                break;
        }


    }

    private void ChangeStickButtonText()
    {
        if (GameArchive.I.RegionIsJapan())
        {
            if (GameArchive.I.FixedStick)
            {
                m_FixityButtonText.text = "仮想スティック:固定";
            }
            else
            {
                m_FixityButtonText.text = "仮想スティック:フリー";
            }
        }
        else
        {
            if (GameArchive.I.FixedStick)
            {
                m_FixityButtonText.text = "V-Stick : Fixity";
            }
            else
            {
                m_FixityButtonText.text = "V-Stick : Free";
            }
        }
    }


    public void ChangeSppedSetting()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
        GameArchive.I.ChangeGameSpeed();
        ChangeSpeedText();
    }

    /// <summary>
    /// Shows the speed factor as a percentage, so a setting of 0.75 is displayed as "GameSpeed :
    /// 75%".
    /// </summary>
    private void ChangeSpeedText()
    {
        if (GameArchive.I.VisibleEffect)
        {
            m_GameSpeedButton.text = "GameSpeed : " + GameArchive.I.CurrentGameSpeedSetting * 100f + "%";
        }
        else
        {
            m_GameSpeedButton.text = "GameSpeed : " + GameArchive.I.CurrentGameSpeedSetting * 100f + "%";
        }
    }
    /// <summary>
    /// 視点切り替え
    /// </summary>
    public void ChangeViewButton()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
        GameArchive.I.ChangeCockpitMode();
        ChangeViewButtonText();
    }

    /// <summary>
    /// 言語ボタン押下時
    /// </summary>
    public void PushedLanguageButton()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        // The region recorded in OpenSettingPanel is compared on close, so a changed language
        // reloads the Dock scene.
        GameArchive.I.ChangeLanguageSetting();

        if (GameArchive.I.RegionIsJapan())
        {
            m_LanguageButtonText.text = "Japanese";
        }
        else
        {
            m_LanguageButtonText.text = "English";
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);
    }

    /// <summary>
    /// スライダーの値変更時
    /// </summary>
    public void ChangedSeVolByUser()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        // Unlike the BGM handler there is no clamp, so a slider at 0 sends 0.
        int seVol = (int)(m_SeSlider.value * 100f);

        SoundMgr.I.ChangedSeVolByUser(seVol);
    }

    /// <summary>
    /// ホームページボタン押下時
    /// </summary>
    public void PushSupportButton()
    {
        string url = "http://support.example/blog-entry-2.html";

        // Opens the support page with the platform's default handler, and since there is no state
        // guard it works whenever the button can be pressed.
        Application.OpenURL(url);
    }

    /// <summary>
    /// Saves the sound settings through SoundMgr, then closes; the other options are stored by
    /// GameArchive as each one is toggled.
    /// </summary>
    public void SaveSettingData()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.SaveSoundSetting();

        CloseSettingPanel();
    }

    /// <summary>
    /// 設定表示
    /// </summary>
    public void OpenSettingPanel()
    {
        // Opening is allowed only from None, so repeated presses while the panel is open or
        // closing are ignored.
        if (IsCurrentState(State.None) == false)
        {
            return;
        }

        if (GameArchive.I.RegionIsJapan())
        {
            m_LanguageButtonText.text = "Japanese";
        }
        else
        {
            m_LanguageButtonText.text = "English";
        }

        // Every label is redrawn from current GameArchive values, so the panel reflects changes
        // made outside it.
        ChangeFpsButtonText();
        ChangeQualityButtonText();
        ChangeStickButtonText();
        ChangeViewButtonText();
        UpdateVibrateText();
        ChangeSpeedText();

        SoundMgr.I.PlaySe(SeType.OpenPanel);

        // プレゼット保存. もどすときや Restartのときの判定に使用する
        m_PreRegion = GameArchive.I.RegionCode;
        // Snapshot used by CancelSetting to restore the volumes and by CloseSettingPanel to detect
        // a language change.
        m_PreBgmVol = SoundMgr.I.m_BgmUserVol;
        m_PreSeVol = SoundMgr.I.m_SeUserVol;

        m_CancelFilter.enabled = true;
        m_CancelFilter.raycastTarget = true;

        // 先にパネルを表示して、戻ったときにフィードアウト開始して処理完了に消える
        m_MainPanel.localScale = Vector3.one;
        // The panel is shown at full scale first, and input is enabled only when the 0.8 second
        // fade completes and the state becomes Wait.
        DockFlow.I.m_DockPanelFade.FadeOut(0.8f, () =>
        {
            ChangeState(SettingUI.State.Wait);
        });
    }

    /// <summary>
    /// 変更を破棄して設定画面を閉じる
    /// </summary>
    public void CancelSetting()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        // バックアップしていた値を代入
        m_BgmSlider.value = m_PreBgmVol / 100f;
        // Only the volumes are rolled back; the sliders are reset first, then SoundMgr is given
        // the same 0–100 values.
        m_SeSlider.value = m_PreSeVol / 100f;

        // サウンドセット
        SoundMgr.I.ChangedBgmVolByUser(m_PreBgmVol);
        SoundMgr.I.ChangedSeVolByUser(m_PreSeVol);

        SoundMgr.I.PlaySe(SeType.Button_Cancel);

        CloseSettingPanel();
    }

    /// <summary>
    /// 設定を閉じるボタン
    /// </summary>
    public void CloseSettingPanel()
    {
        // Entered from the close button, Escape in Wait, SaveSettingData and CancelSetting, and
        // the Wait guard makes any second call a no-op.
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        // ステートを戻す
        ChangeState(SettingUI.State.None);

        SoundMgr.I.PlaySe(SeType.Button_Cancel);

        // The cancel filter is disabled right away, before the 0.5 second fade, so it stops
        // catching taps during the fade.
        m_CancelFilter.raycastTarget = false;
        m_CancelFilter.enabled = false;

        // 先におわる特殊処理
        DockFlow.I.m_DockPanelFade.FadeIn(0.5f, () =>
         {
             // パネルを非表示にする
             m_MainPanel.localScale = Vector3.zero;

             // 言語設定を変えたら再読込をかける
             if (m_ChangeQuality || m_PreRegion != GameArchive.I.RegionCode)
             {
                 // A quality toggle or a region change triggers a resolution reset and a reload of
                 // the Dock scene; otherwise control returns to DockFlow's Wait state with no
                 // reload.
                 GameArchive.I.SetResolution();
                 SceneSelecter.I.ChangeScene(SCENE.Dock);
             }
             else
             {
                 DockFlow.I.ChangeState(DockFlow.State.Wait);
             }
         });
    }

    /// <summary>
    /// Credit
    /// </summary>
    public void OpenCredit()
    {
        // The main panel fades out while the credit panel starts stretched five times vertically,
        // then shrinks back to normal height as it fades in over 0.5 seconds.
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.Button_Act);

        ChangeState(SettingUI.State.Credit);

        // SetUpdate(true) makes these DOTween tweens run on unscaled time, so they still play when
        // Time.timeScale is 0.
        m_MainPanelCanvas.DOFade(0f, 0.5f).SetUpdate(true);
        m_CreditCanvas.alpha = 0f;
        m_CreditPanel.gameObject.SetActive(true);
        m_CreditPanel.localScale = new Vector2(1f, 5f);
        m_CreditCanvas.DOFade(1f, 0.5f).SetUpdate(true);
        m_CreditPanel.DOScaleY(1f, 0.5f).SetUpdate(true);
    }

    /// <summary>
    /// Credit
    /// </summary>
    public void CloseCredit()
    {
        // Returns to Wait at once, then fades the credits out while stretching them horizontally,
        // and deactivates the credit panel when the stretch ends.
        if (IsCurrentState(State.Credit) == false)
        {
            return;
        }

        ChangeState(SettingUI.State.Wait);

        m_MainPanelCanvas.DOFade(1f, 0.5f).SetUpdate(true);
        m_CreditCanvas.DOFade(0f, 0.5f).SetUpdate(true);
        m_CreditPanel.DOScaleX(5f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            m_CreditPanel.gameObject.SetActive(false);
        });
    }

}


/// <summary>
/// Closed state with no behaviour of its own; the handlers on SettingUI check for it through
/// IsCurrentState.
/// </summary>
public class StateSettingNone : State<SettingUI>
{
    public StateSettingNone(SettingUI owner) : base(owner)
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
/// The only state that polls for input.
/// </summary>
public class StateSettingWait : State<SettingUI>
{
    public StateSettingWait(SettingUI owner) : base(owner)
    {
    }

    public override void Enter()
    {

    }

    /// <summary>
    /// Each frame in Wait, Escape closes the panel through CloseSettingPanel, so the volumes are
    /// neither saved through SaveSoundSetting nor rolled back as in CancelSetting.
    /// </summary>
    public override void Execute()
    {

        // エスケープキーの入力検知
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Owner.CloseSettingPanel();
        }
    }

    public override void Exit()
    {

    }

}

/// <summary>
/// Marker state for the credits view; CloseCredit is the only way back to Wait.
/// </summary>
public class StateSettingCredit : State<SettingUI>
{
    public StateSettingCredit(SettingUI owner) : base(owner)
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
/// Marker state for stick placement, left only through PushOkMoveControler.
/// </summary>
public class StateSettingMoveControler : State<SettingUI>
{
    public StateSettingMoveControler(SettingUI owner) : base(owner)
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
