/*
 * A panel that grants one random support effect. Without NoAds the effect comes only after a
 * rewarded ad; with NoAds it is granted directly. PushWatch moves the state from Wait to Watching.
 * On the ad path it registers CallBackReward as the end handler and RcvGetReaward as the reward
 * callback. When the ad ends, a coroutine waits one frame and then calls AfterWatchedVideo. That
 * method grants the support only if the reward flag was set. FuncGetSupport stores a random
 * non-None support, shows the result text and returns the state to Wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UiRandomSupport : StateObjectBase<UiRandomSupport, UiRandomSupport.State>
{
	// Top画面に表示する不時着支援情報

	public static UiRandomSupport I { get; private set; }

	[SerializeField]
	private Transform m_MainPanel = null;
	[SerializeField]
	private Image m_CancelImage = null;
	[SerializeField]
	private Text m_SupportText = null;
	[SerializeField]
	private GameObject m_WatchButtonObj = null;
	[SerializeField]
	private GameObject m_DetailTextObj = null;
	[SerializeField]
	private Text m_ResultText = null;
	[SerializeField]
	private Text m_TitleText = null;
	[SerializeField]
	private Image m_WatchButtonImage = null;
	[SerializeField]
	private Sprite m_SponsorIcon = null;

	/// <summary>
	/// Set true only by RcvGetReaward and read by AfterWatchedVideo, which makes it the only proof
	/// that the reward callback fired.
	/// </summary>
	private bool m_GetReawrd = false;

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
		stateList.Add(new StateRandomSupportNone(this));
		stateList.Add(new StateRandomSupportWait(this));
		stateList.Add(new StateRandomSupportWatching(this));
		stateMachine = new StateMachine<UiRandomSupport>();

		ChangeState(State.None);
	}

	public void OpenPanel()
	{
		if (!IsCurrentState(State.None))
		{
			return;
		}

		// 支援獲得済みの場合
		if (GameArchive.I.CurrentSupport != RANDOM_SUPPORT.None)
		{
			// Plays a no-action sound and hands control straight back to DockFlow without opening
			// the panel.
			SoundMgr.I.PlaySe(SeType.Button_NoAct, 1.0f, 1.0f, 0.0f);
			DockFlow.I.ChangeState(DockFlow.State.Wait);
			return;
		}

		// With NoAds the title names the sponsor and the watch button uses the sponsor icon.
		// Otherwise the title asks the player to watch an ad.
		if (GameArchive.I.IsNoAds)
		{
			if (GameArchive.I.RegionIsJapan())
			{
				m_TitleText.text = "スポンサーへのランダム効果付与！";
			}
			else
			{
				m_TitleText.text = "Get Random Effect for sponsor!";
			}
			m_WatchButtonImage.sprite = m_SponsorIcon;
		}
		else
		{
			if (GameArchive.I.RegionIsJapan())
			{
				m_TitleText.text = "動画広告を観てランダム効果付与！";
			}
			else
			{
				m_TitleText.text = "Get Random Effect After Watch Ad!";
			}
		}

		SoundMgr.I.PlaySe(SeType.OpenPanel, 1.0f, 1.0f, 0.0f);
		// Each open shows the detail text again and hides the previous result.
		m_DetailTextObj.SetActive(true);
		m_ResultText.gameObject.SetActive(false);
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

	public void ChangeSupportText()
	{
		m_SupportText.text = CommonDefine.GetRandomSupportLog();
	}

	public void PushWatch()
	{
		if (!IsCurrentState(State.Wait))
		{
			return;
		}
		SoundMgr.I.PlaySe(SeType.Button_Act, 1.0f, 1.0f, 0.0f);
		// Watching blocks a second press, and Escape has no effect in this state.
		ChangeState(State.Watching);
		
		if (GameArchive.I.IsNoAds)
		{
			// NoAds grants the support immediately, with no ad and no reward flag.
			FuncGetSupport();
		}
		else
		{
			// Cleared for each ad, so only this ad's reward callback grants a support.
			m_GetReawrd = false;
			// Show receives RcvGetReaward as its reward callback. The end handler set here is what
			// leads on to AfterWatchedVideo.
			AdMobReward.I.SetEndRewardedHandler(CallBackReward);
			AdMobReward.I.Show(RcvGetReaward, null);
		}
	}

	public void RcvGetReaward()
	{
		// アクションさえ起こされなければ、未獲得判定になる
		m_GetReawrd = true;
	}

	public void AfterWatchedVideo()
	{
		// With no reward flagged, a localized failure line is shown and the state returns to Wait,
		// so the player can press watch again.
		if (m_GetReawrd)
		{
			FuncGetSupport();
		}
		else
		{
			string str = string.Empty;
			if (GameArchive.I.RegionCode == REGION.JAPANESE)
			{
				str = "報酬を受け取れませんでした。";
			}
			else
			{
				str = "Could not receive the rewards.";
			}
			CommonDialog.I.AddText(str, 3.0f);
			ChangeState(State.Wait);
		}
	}

	public void CallBackReward()
	{
		// The follow-up runs through a coroutine so it lands on a later frame rather than inside
		// the ad's end callback.
		StartCoroutine(DelayAfterReward());
	}

	IEnumerator DelayAfterReward()
	{
		// このまま処理すると動画の音切れが発生するためディレイを置く
		yield return null;
		// UnityEditorだと発生しないかも。ビルドだと発生。
		AfterWatchedVideo();
	}

	private void FuncGetSupport()
	{
		// Unity's integer Random.Range excludes its maximum, so with N enum members the pick falls
		// between 1 and N-1. For example, four members give 1, 2 or 3, never 0.
		SoundMgr.I.PlaySe(SeType.BuyUpgrade, 1.0f, 1.0f, 0.0f);
		// None以外からランダムに決める
		int rand = UnityEngine.Random.Range(1, System.Enum.GetValues(typeof(RANDOM_SUPPORT)).Length);

		// The watch button is hidden once a support is granted, so PushWatch cannot be reached
		// again from this panel.
		m_WatchButtonObj.SetActive(false);
		GameArchive.I.SetRandomSupport(rand);
		// The top-screen support text is refreshed from the support just stored.
		ChangeSupportText();

		m_DetailTextObj.SetActive(false);
		string resultStr = string.Empty;
		if (GameArchive.I.RegionIsJapan())
		{
			resultStr = "船体に" + CommonDefine.GetRandomSupportLog() + "モジュールを設置！\n\n" + CommonDefine.GetRandomSupportDetailLog();
		}
		else
		{
			resultStr = "Attached " + CommonDefine.GetRandomSupportLog() + " module to your ship!\n\n" + CommonDefine.GetRandomSupportDetailLog();
		}

		m_ResultText.text = resultStr;
		m_ResultText.gameObject.SetActive(true);
		// Returning to Wait lets Escape or ClosePanel shut the panel while the result text stays
		// visible.
		ChangeState(State.Wait);
	}

	#region State
	public enum State
	{
		None,
		Wait,
		Watching
	}

	public class StateRandomSupportNone : State<UiRandomSupport>
	{
		public StateRandomSupportNone(UiRandomSupport o) : base(o) { }

		public override void Enter() { }
		public override void Execute() { }
		public override void Exit() { }
	}

	public class StateRandomSupportWait : State<UiRandomSupport>
	{
		public StateRandomSupportWait(UiRandomSupport o) : base(o) { }

		public override void Enter() { }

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
	/// Has no Escape handling, so the panel cannot be closed while an ad or grant is pending.
	/// </summary>
	public class StateRandomSupportWatching : State<UiRandomSupport>
	{
		public StateRandomSupportWatching(UiRandomSupport o) : base(o) { }

		public override void Enter() { }
		public override void Execute() { }
		public override void Exit() { }
	}
	#endregion  State
}
