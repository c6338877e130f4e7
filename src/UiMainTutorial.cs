/*
 * Drives the tutorial panels as a state machine, with one state per panel. Entering a state shows
 * its panel and leaving it hides that panel, so ChangeState always swaps which panel is visible.
 * PushOk steps the main tutorial from Main through Control and StageObj to Practice. When
 * Practice, Rescue or Treasure is finished, the matching completion flag is saved and ClosePanel
 * returns to None and puts MainFlow back into Gaming. Main, Rescue and Treasure are reached only
 * through OpenPanel.
 */
using UnityEngine;

public class UiMainTutorial : StateObjectBase<UiMainTutorial, UiMainTutorial.State>
{
	public enum State
	{
		None,
		Main,
		Control,
		StageObj,
		Practice,
		Rescue,
		Treasure
	}

	/// <summary>
	/// Idle state: its Enter and Exit do nothing, so no panel is touched.
	/// </summary>
	public class StateTutoMainNone : State<UiMainTutorial>
	{
		public StateTutoMainNone(UiMainTutorial owner)
			: base(owner)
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
	/// The panel states below share one pattern: show the owner's object on Enter and hide it on
	/// Exit.
	/// </summary>
	public class StateTutoMain : State<UiMainTutorial>
	{
		public StateTutoMain(UiMainTutorial owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			Owner.m_TutoMainObj.SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			Owner.m_TutoMainObj.SetActive(false);
		}
	}

	public class StateTutoControl : State<UiMainTutorial>
	{
		public StateTutoControl(UiMainTutorial owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			Owner.m_TutoControlObj.SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			Owner.m_TutoControlObj.SetActive(false);
		}
	}

	public class StateTutoStageObj : State<UiMainTutorial>
	{
		public StateTutoStageObj(UiMainTutorial owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			Owner.m_TutoStageObj.SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			Owner.m_TutoStageObj.SetActive(false);
		}
	}

	public class StateTutoPractice : State<UiMainTutorial>
	{
		public StateTutoPractice(UiMainTutorial owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			Owner.m_TutoPracticeObj.SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			Owner.m_TutoPracticeObj.SetActive(false);
		}
	}

	public class StateTutoRescue : State<UiMainTutorial>
	{
		public StateTutoRescue(UiMainTutorial owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			Owner.m_TutoRescue.SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			Owner.m_TutoRescue.SetActive(false);
		}
	}

	public class StateTutoTreasure : State<UiMainTutorial>
	{
		public StateTutoTreasure(UiMainTutorial owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			Owner.m_TutoTreasure.SetActive(true);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			Owner.m_TutoTreasure.SetActive(false);
		}
	}

	[SerializeField]
	private GameObject m_TutoMainObj;

	[SerializeField]
	private GameObject m_TutoControlObj;

	[SerializeField]
	private GameObject m_TutoStageObj;

	[SerializeField]
	private GameObject m_TutoPracticeObj;

	[SerializeField]
	private GameObject m_TutoRescue;

	[SerializeField]
	private GameObject m_TutoTreasure;

	public static UiMainTutorial I
	{
		get;
		private set;
	}

	private void Awake()
	{
		if (I != null)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			I = this;
		}
	}

	private void Start()
	{
		// Adds one state object per State enum value, in the order the enum declares them.
		stateList.Add(new StateTutoMainNone(this));
		stateList.Add(new StateTutoMain(this));
		stateList.Add(new StateTutoControl(this));
		stateList.Add(new StateTutoStageObj(this));
		stateList.Add(new StateTutoPractice(this));
		stateList.Add(new StateTutoRescue(this));
		stateList.Add(new StateTutoTreasure(this));
		stateMachine = new StateMachine<UiMainTutorial>();
		// Starts idle, and no panel is opened until OpenPanel is called.
		ChangeState(State.None);
	}

	public void OpenPanel(State _state)
	{
		// Switching states runs the current state's Exit, which hides its panel before the
		// requested one is shown.
		ChangeState(_state);
	}

	public void ClosePanel()
	{
		// Going back to None hides the current panel, and gameplay then resumes through MainFlow.
		ChangeState(State.None);
		MainFlow.I.ChangeState(MainFlow.State.Gaming);
	}

	public void PushOk()
	{
		// Presses are ignored while no panel is open, so no button sound plays.
		if (!IsCurrentState(State.None))
		{
			SoundMgr.I.PlaySe(SeType.Button_Act, 1f, 1f, 0f);
			// Main, Control and StageObj each lead to the next panel; Practice, Rescue and
			// Treasure each complete their own tutorial.
			if (IsCurrentState(State.Main))
			{
				ChangeState(State.Control);
			}
			else if (IsCurrentState(State.Control))
			{
				ChangeState(State.StageObj);
			}
			else if (IsCurrentState(State.StageObj))
			{
				ChangeState(State.Practice);
				// Gameplay resumes while the Practice panel stays shown; the next OK press
				// completes the main tutorial.
				MainFlow.I.ChangeState(MainFlow.State.Gaming);
			}
			else if (IsCurrentState(State.Practice))
			{
				// The completion flag is saved before closing, so finishing the tutorial is
				// persisted at the moment of the press.
				LocalDataMgr.I.m_TutorialData.m_TutoMain = true;
				LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);
				ClosePanel();
			}
			else if (IsCurrentState(State.Rescue))
			{
				LocalDataMgr.I.m_TutorialData.m_TutoRescue = true;
				LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);
				ClosePanel();
			}
			else if (IsCurrentState(State.Treasure))
			{
				LocalDataMgr.I.m_TutorialData.m_TutoTreasure = true;
				LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);
				ClosePanel();
			}
		}
	}
}
