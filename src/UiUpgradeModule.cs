/*
 * Shows a choice of upgrade cards and applies the one the player picks. AppearUpgradeModule enters
 * Select, asks MainManager for a fresh card list and hands card i to button i, then scales the
 * panel in. SelectedUpgradeModule applies the chosen card, shows its detail text in the player log
 * and closes the panel. Both the selection and the close act only while in Select.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class UiUpgradeModule : StateObjectBase<UiUpgradeModule, UiUpgradeModule.State>
{
	public enum State
	{
		None,
		Select
	}

	public class StateUpgradeModuleNone : State<UiUpgradeModule>
	{
		public StateUpgradeModuleNone(UiUpgradeModule owner)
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

	public class StateUpgradeModuleASelect : State<UiUpgradeModule>
	{
		public StateUpgradeModuleASelect(UiUpgradeModule owner)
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

	public class StateUpgradeModuleAction : State<UiUpgradeModule>
	{
		public StateUpgradeModuleAction(UiUpgradeModule owner)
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

	[SerializeField]
	private UpgradeModuleButton[] m_ModuleButton;

	[SerializeField]
	private Transform m_ParentTransf;

	[SerializeField]
	private GameObject m_UsualModuleText;

	[SerializeField]
	private GameObject m_BeginerModuleText;

	private List<ModuleCard> m_CurrentCardModuleList = new List<ModuleCard>();

	public static UiUpgradeModule I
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
		stateList.Add(new StateUpgradeModuleNone(this));
		stateList.Add(new StateUpgradeModuleASelect(this));
		stateList.Add(new StateUpgradeModuleAction(this));
		stateMachine = new StateMachine<UiUpgradeModule>();
		ChangeState(State.None);
	}

	public void AppearUpgradeModule(bool _isBeginer = false)
	{
		// If the panel is already open, it is collapsed first so the scale-in tween starts again
		// from zero.
		if (IsCurrentState(State.Select))
		{
			m_ParentTransf.localScale = Vector3.zero;
		}
		ChangeState(State.Select);
		if (_isBeginer)
		{
			m_BeginerModuleText.SetActive(true);
			m_UsualModuleText.SetActive(false);
		}
		else
		{
			m_BeginerModuleText.SetActive(false);
			m_UsualModuleText.SetActive(true);
		}
		SoundMgr.I.PlaySe(SeType.AlarmSignal, 1f, 1f, 0f);
		m_CurrentCardModuleList.Clear();
		// The returned list must hold at least one card per button, because buttons are filled by
		// the same index.
		m_CurrentCardModuleList = MainManager.I.GenerateUpgradeModule();
		for (int i = 0; i < m_ModuleButton.Length; i++)
		{
			m_ModuleButton[i].SetUpgrade(m_CurrentCardModuleList[i]);
		}
		// SetUpdate(true) runs the tween on unscaled time, so the panel animates even while the
		// game is paused by time scale.
		m_ParentTransf.DOScale(1f, 0.3f).SetUpdate(true);
	}

	public void SelectedUpgradeModule(int _no)
	{
		if (IsCurrentState(State.Select))
		{
			SoundMgr.I.PlaySe(SeType.SetWeaponMech, 1f, 1f, 0f);
			// _no indexes both the card list and the buttons, so button i always applies card i.
			MainManager.I.SelectedUpgradeModule(m_CurrentCardModuleList[_no]);
			// Reuses the button's filled-in detail text, so the log matches what the player read.
			UiMainPlayerLog.I.SetLog(m_ModuleButton[_no].m_DetailText.text);
			CloseUpgradeModule();
		}
	}

	public void CloseUpgradeModule()
	{
		if (IsCurrentState(State.Select))
		{
			ChangeState(State.None);
			// Leaving Select first makes repeated close calls do nothing.
			m_ParentTransf.DOScale(0f, 0.3f).SetUpdate(true);
		}
	}
}
