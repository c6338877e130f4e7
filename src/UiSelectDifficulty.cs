/*
 * A difficulty-selection panel shown before a warp, with three states: None, Wait and
 * WingmanDetail. OpenPanel writes the star system name and recomputes which three difficulties are
 * locked from the survived-planet count for the current system. It then fades in and enters Wait.
 * The coop toggle flips GameArchive.IsCoopOk, and UpdateButtons redraws the four difficulty
 * buttons to match. PushWarpButton stores coop and difficulty. On success it closes with _goWarp
 * set, so DockFlow.RcvGoOut runs after the fade. WingmanDetail is an overlay state whose Enter and
 * Exit scale a detail panel in and out with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiSelectDifficulty : StateObjectBase<UiSelectDifficulty, UiSelectDifficulty.State>
{
	public static UiSelectDifficulty I { get; private set; }

	[SerializeField]
	private Transform m_MainPanel = null;
	[SerializeField]
	private Transform m_WingmanDetailPanel = null;

	[SerializeField]
	private Image m_CancelImage = null;

	/// <summary>
	/// The lock flags are rewritten by CheckUnlock on each open and read by PushWarpButton. They
	/// are false until the first open.
	/// </summary>
	private bool m_LockedstarFighter = false;
	private bool m_LockedGalacticAce = false;
	private bool m_LockedHellsVoyager = false;

	[SerializeField]
	private Text m_StarFighterButtonText = null;
	[SerializeField]
	private Text m_GalacticAceButtonText = null;
	[SerializeField]
	private Text m_HellsVoyagerButtonText = null;

	/// <summary>
	/// UpdateButtons indexes this array from 0 to 3, so it needs at least four entries.
	/// </summary>
	[SerializeField]
	private CanvasGroup[] m_DifficultyButtons = null;

	[SerializeField]
	private Text StarSystemNameText = null;

	[SerializeField]
	private CanvasGroup m_CoopButtonCanvas = null;
	[SerializeField]
	private RectTransform m_CoopButtonChildRect = null;
	/// <summary>
	/// Reset to the origin each time the wingman detail opens.
	/// </summary>
	[SerializeField]
	private RectTransform m_ContentRect;

	// Use this for initialization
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
		stateList.Add(new StateSelectDifNone(this));
		stateList.Add(new StateSelectDifWait(this));
		stateList.Add(new StateWingmanDetail(this));
		stateMachine = new StateMachine<UiSelectDifficulty>();

		// Applied at Start as well as on toggle, so the buttons match the stored coop flag before
		// the first open.
		UpdateButtons();
		ChangeState(State.None);
	}

	public void OpenPanel()
	{
		if (!IsCurrentState(State.None))
		{
			return;
		}
		SoundMgr.I.PlaySe(SeType.OpenPanel, 1.0f, 1.0f, 0.0f);

		// Written on every open, so it follows GameArchive.CurrentStarSystem after a system
		// change.
		StarSystemNameText.text = "Warp to " + GameArchive.I.CurrentStarSystem.ToString() + " System";
		CheckUnlock();
		m_MainPanel.localScale = Vector3.one;
		DockFlow.I.m_DockPanelFade.FadeOut(0.8f, () =>
		{
			m_CancelImage.raycastTarget = true;
			m_CancelImage.enabled = true;

			ChangeState(State.Wait);
		}, 0.5f);
	}

	/// <summary>
	/// When _goWarp is true, the cancel sound is skipped because PushWarpButton has already played
	/// its own sound. RcvGoOut is then called after the fade completes.
	/// </summary>
	public void ClosePanel(bool _goWarp = false)
	{
		if (!IsCurrentState(State.Wait))
		{
			return;
		}

		// The state drops to None before the fade, so the Wait guard stops repeat closes and warp
		// presses during the fade.
		ChangeState(State.None);
		if (!_goWarp)
		{
			SoundMgr.I.PlaySe(SeType.Button_Cancel, 1.0f, 1.0f, 0.0f);
		}

		m_CancelImage.raycastTarget = false;
		m_CancelImage.enabled = false;

		DockFlow.I.m_DockPanelFade.FadeIn(0.5f, () =>
		{
			m_MainPanel.localScale = Vector3.zero;
			DockFlow.I.ChangeState(DockFlow.State.Wait);
			if (_goWarp)
			{
				// Runs inside the fade callback, after DockFlow is back in Wait, so the warp
				// starts only once the panel is hidden.
				DockFlow.I.RcvGoOut();
			}
		});
	}

	private void UpdateButtons()
	{
		// With coop on, buttons 0 and 3 are dimmed to alpha 0.3 and disabled, buttons 1 and 2 stay
		// active, and the toggle knob sits at x 35. With coop off, all four buttons are enabled,
		// the coop canvas dims to 0.3 and the knob moves to x -35.
		if (GameArchive.I.IsCoopOk)
		{
			m_DifficultyButtons[0].alpha = 0.3f;
			m_DifficultyButtons[1].alpha = 1f;
			m_DifficultyButtons[2].alpha = 1f;
			m_DifficultyButtons[3].alpha = 0.3f;

			m_DifficultyButtons[0].interactable = false;
			m_DifficultyButtons[1].interactable = true;
			m_DifficultyButtons[2].interactable = true;
			m_DifficultyButtons[3].interactable = false;

			m_CoopButtonCanvas.alpha = 1f;
			m_CoopButtonChildRect.anchoredPosition = new Vector2(35, 0);
		}
		else
		{
			m_DifficultyButtons[0].alpha = 1f;
			m_DifficultyButtons[1].alpha = 1f;
			m_DifficultyButtons[2].alpha = 1f;
			m_DifficultyButtons[3].alpha = 1f;

			m_DifficultyButtons[0].interactable = true;
			m_DifficultyButtons[1].interactable = true;
			m_DifficultyButtons[2].interactable = true;
			m_DifficultyButtons[3].interactable = true;

			m_CoopButtonCanvas.alpha = 0.3f;
			m_CoopButtonChildRect.anchoredPosition = new Vector2(-35, 0);
		}
	}

	public void PushCoopOkButton()
	{
		if (!IsCurrentState(State.Wait))
		{
			return;
		}

		SoundMgr.I.PlaySe(SeType.Button_Act, 1.0f, 1.0f, 0.0f);
		// Flips the stored flag, and UpdateButtons repaints it at once. The flag is only passed on
		// to SetCoop when a warp button is pressed.
		GameArchive.I.IsCoopOk = !GameArchive.I.IsCoopOk;
		UpdateButtons();
	}

	public void PushWingmanDetail()
	{
		if (!IsCurrentState(State.Wait))
		{
			return;
		}
		SoundMgr.I.PlaySe(SeType.Button_Act, 1.0f, 1.0f, 0.0f);
		// Leaves Wait, so warp, coop and close presses are ignored until PushOkWingmanDetail or
		// Escape returns the panel to Wait.
		ChangeState(State.WingmanDetail);
	}

	public void PushOkWingmanDetail()
	{
		if (!IsCurrentState(State.WingmanDetail))
		{
			return;
		}
		SoundMgr.I.PlaySe(SeType.Button_Act, 1.0f, 1.0f, 0.0f);
		ChangeState(State.Wait);
	}

	private void CheckUnlock()
	{
		m_LockedstarFighter = false;
		m_LockedGalacticAce = false;
		m_LockedHellsVoyager = false;

		// Maqula compares NewSurvivePlanet, and every other system compares
		// NewSurvivePlanetFottun. A difficulty is locked while the count is below its threshold.
		// For example, with a threshold of 5, a count of 4 locks it and a count of 5 unlocks it.
		if (GameArchive.I.CurrentStarSystem == STAR_SYSTEM.Maqula)
		{
			m_LockedstarFighter = (LocalDataMgr.I.m_RankingData.NewSurvivePlanet < CommonDefine.UNLOCK_STARFIGHTER_NUM);
			m_LockedGalacticAce = (LocalDataMgr.I.m_RankingData.NewSurvivePlanet < CommonDefine.UNLOCK_GALACTICACE_NUM);
			m_LockedHellsVoyager = (LocalDataMgr.I.m_RankingData.NewSurvivePlanet < CommonDefine.UNLOCK_HELLS_VOYAGER_NUM);
		}
		else
		{
			m_LockedstarFighter = (LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun < CommonDefine.UNLOCK_STARFIGHTER_NUM);
			m_LockedGalacticAce = (LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun < CommonDefine.UNLOCK_GALACTICACE_NUM);
			m_LockedHellsVoyager = (LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun < CommonDefine.UNLOCK_HELLS_VOYAGER_NUM);
		}

		// Each of the three buttons follows the same pattern. Locked gives size 35 red text with a
		// localized "survive N planets" hint. Unlocked gives size 50 default-coloured text with
		// the difficulty name.
		if (m_LockedstarFighter)
		{
			m_StarFighterButtonText.fontSize = 35;
			if (GameArchive.I.RegionIsJapan())
			{
				m_StarFighterButtonText.text = "Unlock:\n" + CommonDefine.UNLOCK_STARFIGHTER_NUM + "の惑星で生き残る";
			}
			else
			{
				m_StarFighterButtonText.text = "Unlock:\nSurvive " + CommonDefine.UNLOCK_STARFIGHTER_NUM + " Planets";
			}
			m_StarFighterButtonText.color = CommonDefine.DefaultTextColorRed;
		}
		else
		{
			m_StarFighterButtonText.fontSize = 50;
			m_StarFighterButtonText.text = "Star Fighter";
			m_StarFighterButtonText.color = CommonDefine.DefaultTextColor;
		}

		if (m_LockedGalacticAce)
		{
			m_GalacticAceButtonText.fontSize = 35;
			if (GameArchive.I.RegionIsJapan())
			{
				m_GalacticAceButtonText.text = "Unlock:\n" + CommonDefine.UNLOCK_GALACTICACE_NUM + "の惑星で生き残る";
			}
			else
			{
				m_GalacticAceButtonText.text = "Unlock:\nSurvive " + CommonDefine.UNLOCK_GALACTICACE_NUM + " Planets";
			}
			m_GalacticAceButtonText.color = CommonDefine.DefaultTextColorRed;
		}
		else
		{
			m_GalacticAceButtonText.fontSize = 50;
			m_GalacticAceButtonText.text = "Galactic Ace";
			m_GalacticAceButtonText.color = CommonDefine.DefaultTextColor;
		}

		if (m_LockedHellsVoyager)
		{
			m_HellsVoyagerButtonText.fontSize = 35;
			if (GameArchive.I.RegionIsJapan())
			{
				m_HellsVoyagerButtonText.text = "Unlock:\n" + CommonDefine.UNLOCK_HELLS_VOYAGER_NUM + "の惑星で生き残る";
			}
			else
			{
				m_HellsVoyagerButtonText.text = "Unlock:\nSurvive " + CommonDefine.UNLOCK_HELLS_VOYAGER_NUM + " Planets";
			}
			m_HellsVoyagerButtonText.color = CommonDefine.DefaultTextColorRed;
		}
		else
		{
			m_HellsVoyagerButtonText.fontSize = 50;
			m_HellsVoyagerButtonText.text = "Hells Voyager";
			m_HellsVoyagerButtonText.color = CommonDefine.DefaultTextColor;
		}
	}

	public void PushWarpButton(int _diffNo)
	{
		if (!IsCurrentState(State.Wait))
		{
			return;
		}

		// Stays false for a locked difficulty and for any _diffNo outside 0 to 3. For example, 2
		// with Galactic Ace locked sets no difficulty, plays the no-action sound and leaves the
		// panel open.
		bool isComplete = false;

		// Runs before the lock check, so the coop choice is stored even when the warp is refused.
		GameArchive.I.SetCoop(GameArchive.I.IsCoopOk);

		// 難易度設定
		switch (_diffNo)
		{
			// Space Trucker has no lock flag and can always be chosen.
			case 0: // Space Trucker
				GameArchive.I.SetDifficulty(DIFFICULTY.SpaceTrucker);
				isComplete = true;
				break;
			case 1: // Star Fighter
				if (!m_LockedstarFighter)
				{
					isComplete = true;
					GameArchive.I.SetDifficulty(DIFFICULTY.StarFighter);
				}
				break;
			case 2: // Galactic Ace
				if (!m_LockedGalacticAce)
				{
					isComplete = true;
					GameArchive.I.SetDifficulty(DIFFICULTY.GaracticAce);
				}
				break;
			case 3: // Hell's Voyager
				if (!m_LockedHellsVoyager)
				{
					isComplete = true;
					GameArchive.I.SetDifficulty(DIFFICULTY.HellsVoyager);
				}
				break;
		}

		if (isComplete)
		{
			// Plays the warp sound here, and ClosePanel(true) then skips the cancel sound and
			// starts the warp after the fade.
			SoundMgr.I.PlaySe(SeType.SetWeaponPowerUp, 1.0f, 1.0f, 0.0f);
			ClosePanel(true);
		}
		else
		{
			SoundMgr.I.PlaySe(SeType.Button_NoAct, 1.0f, 1.0f, 0.0f);
			return;
		}
	}

	#region State
	public enum State
	{
		None,
		Wait,
		WingmanDetail
	}

	public class StateSelectDifNone : State<UiSelectDifficulty>
	{
		public StateSelectDifNone(UiSelectDifficulty o) : base(o) { }

		public override void Enter() { }
		public override void Execute() { }
		public override void Exit() { }
	}

	public class StateSelectDifWait : State<UiSelectDifficulty>
	{
		public StateSelectDifWait(UiSelectDifficulty o) : base(o) { }

		public override void Enter() { }

		public override void Execute()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Owner.ClosePanel(false);
			}
		}

		public override void Exit() { }
	}

	public class StateWingmanDetail : State<UiSelectDifficulty>
	{
		public StateWingmanDetail(UiSelectDifficulty o) : base(o) { }

		public override void Enter()
		{
			// Scrolls the detail content back to the top before the panel scales in.
			// SetUpdate(true) makes the tween ignore Time.timeScale.
			Owner.m_ContentRect.anchoredPosition = new Vector2(0, 0);
			Owner.m_WingmanDetailPanel.transform.DOScale(1, 0.3f).SetUpdate(true);
		}
		public override void Execute()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape goes through PushOkWingmanDetail, so it gets the same sound and state
				// check as the OK button.
				Owner.PushOkWingmanDetail();
			}
		}
		public override void Exit()
		{
			// Scales the detail panel back to zero whichever way the state is left.
			Owner.m_WingmanDetailPanel.transform.DOScale(0, 0.3f).SetUpdate(true);
		}
	}
	#endregion  State
}
