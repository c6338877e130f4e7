/*
 * A singleton purchase panel with two states, None for closed and Wait for open. OpenPanel sets
 * each item's button from the owned flags in GameArchive, then fades the dock panel, and enters
 * Wait only when that fade finishes. ClosePanel does the reverse and returns control to DockFlow's
 * Wait state. The Complete methods record a purchase and redraw the buttons at once.
 * FailedPurchase only shows a localized dialog line.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPurchase : StateObjectBase<UiPurchase, UiPurchase.State>
{
	// NoAds/DoubleCashの購入button
	// UI状態の切り替え（購入済み表示、ボタン押下可不可を含む）

	public static UiPurchase I { get; private set; }

	[SerializeField]
	private Transform m_MainPanel = null;
	[SerializeField]
	private Image m_CancelImage = null;

	[SerializeField]
	private CanvasGroup m_NoAdsCanvasG = null;
	[SerializeField]
	private CanvasGroup m_DoubleCashCanvasG = null;
	[SerializeField]
	private GameObject m_NoAdsSoldObj = null;
	[SerializeField]
	private GameObject m_DoubleCashSoldObj = null;
	[SerializeField]
	private GameObject m_RestoreButton = null;
	[SerializeField]
	private GameObject m_RestoreTextObj = null;

	void Awake()
	{
		if (I != null)
		{
			Destroy(gameObject);
			return;
		}
		I = this;
	}

	// Use this for initialization
	void Start()
	{
		// Added in the same order as the State enum members.
		stateList.Add(new StatePurchaseNone(this));
		stateList.Add(new StatePurchaseWait(this));
		stateMachine = new StateMachine<UiPurchase>();

		ChangeState(State.None);
	}

	/// <summary>
	/// An owned item gets a non-interactable button with its sold object shown. An unowned item
	/// gets the reverse. This runs on open and after each completion, so a purchase shows up
	/// without reopening the panel.
	/// </summary>
	private void CheckPurchaseUi()
	{
		if (GameArchive.I.IsNoAds)
		{
			m_NoAdsCanvasG.interactable = false;
			m_NoAdsSoldObj.SetActive(true);
		}
		else
		{
			m_NoAdsCanvasG.interactable = true;
			m_NoAdsSoldObj.SetActive(false);
		}

		if (GameArchive.I.IsDoubleCash)
		{
			m_DoubleCashCanvasG.interactable = false;
			m_DoubleCashSoldObj.SetActive(true);
		}
		else
		{
			m_DoubleCashCanvasG.interactable = true;
			m_DoubleCashSoldObj.SetActive(false);
		}
	}

	public void OpenPanel()
	{
		// Only opens from None. The state stays None until the fade callback runs, so Wait begins
		// only after the fade.
		if (!IsCurrentState(State.None))
		{
			return;
		}
		SoundMgr.I.PlaySe(SeType.OpenPanel, 1.0f, 1.0f, 0.0f);

		// The restore button and its text are hidden every time the panel opens.
		m_RestoreButton.SetActive(false);
		m_RestoreTextObj.SetActive(false);
		CheckPurchaseUi();

		// Scale one shows the panel. ClosePanel hides it again with scale zero.
		m_MainPanel.localScale = Vector3.one;
		DockFlow.I.m_DockPanelFade.FadeOut(0.8f, () =>
		{
			m_CancelImage.raycastTarget = true;
			m_CancelImage.enabled = true;

			ChangeState(State.Wait);
		}, 0.5f);
	}

	public void ClosePanel()
	{
		if (!IsCurrentState(State.Wait))
		{
			return;
		}

		// The state drops to None before the fade starts, so the Wait guard and the Escape check
		// stop a second close during the fade.
		ChangeState(State.None);
		SoundMgr.I.PlaySe(SeType.Button_Cancel, 1.0f, 1.0f, 0.0f);

		m_CancelImage.raycastTarget = false;
		m_CancelImage.enabled = false;

		DockFlow.I.m_DockPanelFade.FadeIn(0.5f, () =>
		{
			m_MainPanel.localScale = Vector3.zero;
			DockFlow.I.ChangeState(DockFlow.State.Wait);
		});
	}

	public void CompleteNoAds()
	{
		SoundMgr.I.PlaySe(SeType.BuyUpgrade, 1.0f, 1.0f, 0.0f);

		// Besides the stored flag, NoAds also removes the banner and asks DockFlow to reposition
		// its top UI.
		GameArchive.I.PurchaseNoAds();
		AdmobBanner.I.DestroyBanner();
		CheckPurchaseUi();
		DockFlow.I.SetTopUiPos();
	}

	public void CompleteDoubleCash()
	{
		SoundMgr.I.PlaySe(SeType.BuyUpgrade, 1.0f, 1.0f, 0.0f);

		GameArchive.I.PurchaseDoubleCash();
		CheckPurchaseUi();
	}

	public void FailedPurchase()
	{
		if (GameArchive.I.RegionIsJapan())
		{
			CommonDialog.I.AddText("購入に失敗しました", 3.0f);
		}
		else
		{
			CommonDialog.I.AddText("Failed to Purchase", 3.0f);
		}
	}

	#region State
	public enum State
	{
		None,
		Wait
	}

	public class StatePurchaseNone : State<UiPurchase>
	{
		public StatePurchaseNone(UiPurchase o) : base(o) { }

		public override void Enter() { }
		public override void Execute() { }
		public override void Exit() { }
	}

	public class StatePurchaseWait : State<UiPurchase>
	{
		public StatePurchaseWait(UiPurchase o) : base(o) { }

		public override void Enter() { }

		public override void Execute()
		{
			// Escape is handled only while the panel is open, because the None state does nothing
			// each frame.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Owner.ClosePanel();
			}
		}

		public override void Exit() { }
	}
	#endregion  State
}
