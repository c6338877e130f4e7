/*
 * Drives the duel preparation panel as a singleton state machine that is None while closed and
 * Wait while open. OpenPanel fades the dock panel out and enters Wait only after the fade ends,
 * while ClosePanel drops to None at once and restores the dock when its fade-in ends. Handlers
 * check the current state, so presses during either fade are ignored. Dueling needs more than 10
 * saved upgrades, and once confirmed it sets the battle mode before closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiDuelPrepare : StateObjectBase<UiDuelPrepare, UiDuelPrepare.State>
{
    public static UiDuelPrepare I { get; private set; }

    public enum State
    {
        None,
        Wait,
        NameEntry
    }

    [SerializeField]
    private Transform m_MainPanel = null;
    [SerializeField]
    private Image m_CancelImage = null;
    [SerializeField]
    private InputField m_PlayerNameText;
    [SerializeField]
    private Text m_ButtonText = null;
    [SerializeField]
    private RectTransform m_ContentRect;
    private bool m_GetReawrd;
    private bool m_CanDuel;

    void Awake()
    {
        if (I != null)
        {
            Destroy(gameObject);
            return;
        }
        I = this;
    }

    void Start()
    {
        // States are added in the order of the State enum before the first ChangeState(State.None)
        // call, which needs both the list and the machine to exist.
        stateList.Add(new StateDuelPrepareNone(this));

        stateList.Add(new StateDuelPrepareWait(this));
        stateList.Add(new StateDuelNameEntry(this));
        stateMachine = new StateMachine<UiDuelPrepare>();
        m_PlayerNameText.text = GameArchive.I.PlayerName;
        CheckCanBattle();
        //マシンの初期化
        ChangeState(State.None);
    }
    public void CheckCanBattle()
    {
        // The test is strictly greater than 10, so a count of exactly 10 still leaves the duel
        // locked. Start is the only caller in this file, so the button text stays as set until
        // something calls this again.
        m_CanDuel = LocalDataMgr.I.m_GameData.m_UpgradeNum > 10;
        if (m_CanDuel == false)
        {
            if (GameArchive.I.RegionIsJapan())
            {
                m_ButtonText.text = "Unlock:\n10回以上の改造";
            }
            else
            {
                m_ButtonText.text = "Unlock\nModify over 10 times";
            }
        }
        else
        {
            m_ButtonText.text = "DUEL!!";
        }
    }
    public void OpenPanel()
    {
        if (IsCurrentState(State.None) == false)
        {
            return;
        }

        SoundMgr.I.PlaySe(SeType.OpenPanel, 1.0f, 1.0f);
        // The content is reset to its origin and the panel is shown at scale 1 before the fade,
        // because ClosePanel leaves it at scale 0.
        m_ContentRect.anchoredPosition = new Vector2(0, 0);
        m_MainPanel.localScale = Vector3.one;
        DockFlow.I.m_DockPanelFade.FadeOut(0.8f, () =>
        {
            m_CancelImage.raycastTarget = true;
            m_CancelImage.enabled = true;
            ChangeState(State.Wait);
        }, 0.5f);
    
    }
    public void ClosePanel(bool _goDuel = false)
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }
        // Switching to None first makes repeated close calls during the fade return early.
        ChangeState(State.None);
        SoundMgr.I.PlaySe(SeType.Button_Cancel, 1.0f, 1.0f);
        m_CancelImage.raycastTarget = false;
        m_CancelImage.enabled = false;
        DockFlow.I.m_DockPanelFade.FadeIn(0.5f, () =>
        {
            // Once the dock has faded back in, the panel is hidden and the dock returns to its
            // Wait state. When _goDuel is true, RcvGoOut follows.
            m_MainPanel.localScale = Vector3.zero;
            DockFlow.I.ChangeState(DockFlow.State.Wait);
            //敵の決定フェーズに入る
            if (_goDuel)
            {
                DockFlow.I.RcvGoOut();
            }
        });
    }
    public void ChangedPlayerName()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }
        ChangeState(State.Wait);
        GameArchive.I.ChangedPlayerName(m_PlayerNameText.text);
        // Some typed names also act as commands after being saved as the player name. One sets the
        // duel rating to 1500, two set or clear the room lock, and one resets the zone high score.
        if (m_PlayerNameText.text == "Yunorate")
        {
            LocalDataMgr.I.m_RankingData.m_DuelRating = 1500;
            LocalDataMgr.I.Save(LOCAL_DATA.RankingData);
        }
        if (m_PlayerNameText.text == "lockyuno")
        {
            GameArchive.I.ChangeLockRoom(true);
        }
        else if (m_PlayerNameText.text == "ulockyuno")
        {
            GameArchive.I.ChangeLockRoom(false);
        }
        switch (m_PlayerNameText.text)
        {
            case "rstzone":
                LocalDataMgr.I.m_RankingData.m_ZoneHighScore = 0;
                LocalDataMgr.I.Save(LOCAL_DATA.RankingData);
                break;
        }
    }

    public void PushDuelButton()
    {
        if (IsCurrentState(State.Wait) == false)
        {
            return;
        }

        if (m_CanDuel == false)
        {
            SoundMgr.I.PlaySe(SeType.Button_NoAct, 1.0f, 1.0f);
            return;
        }


        // Battle settings are written before ClosePanel(true), so they are already in place when
        // RcvGoOut runs after the fade.
        SoundMgr.I.PlaySe(SeType.AlarmDanger, 1.0f, 1.0f);
        GameArchive.I.SetDifficulty(DIFFICULTY.StarFighter);
        GameArchive.I.SetMode(MODE.Main);
        GameArchive.I.SetBattle(true);
        GameArchive.I.SetCoop(false);
        ClosePanel(true);
    }

    #region 各ステートの定義
    public class StateDuelPrepareNone : State<UiDuelPrepare>
    {
        public StateDuelPrepareNone(UiDuelPrepare owner)
            : base(owner)
        { }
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
    public class StateDuelPrepareWait : State<UiDuelPrepare>
    {
        public StateDuelPrepareWait(UiDuelPrepare owner)
            : base(owner)
        { }
        public override void Enter()
        {

        }

        public override void Execute()
        {
            // Escape closes the panel with _goDuel false.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Owner.ClosePanel();
            }
        }

        public override void Exit()
        {
        }
    }
    public class StateDuelNameEntry : State<UiDuelPrepare>
    {
        public StateDuelNameEntry(UiDuelPrepare owner)
            : base(owner)
        { }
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
    #endregion
}
