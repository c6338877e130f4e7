/*
 * Runs the continue panel. OpenPanel fades the main UI out and enters Wait once the fade ends. In
 * Wait the player can watch a reward ad, continue directly in a no-ads game, or decline. Every
 * outcome goes through ClosePanel, which leaves Wait first, fades back in and then either resumes
 * play or moves the flow to Result. In a multi-player co-op game, Wait also runs a ten-second
 * countdown, after which the host declines on everyone's behalf.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiResurrection : StateObjectBase<UiResurrection, UiResurrection.State>
{
	public enum State
	{
		None,
		Wait
	}

	public class StateResurrectionNone : State<UiResurrection>
	{
		public StateResurrectionNone(UiResurrection owner)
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

	public class StateResurrectionWait : State<UiResurrection>
	{
		private float m_CoopHukkatsuTimer = 10f;

		public StateResurrectionWait(UiResurrection owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			if (GameArchive.I.IsCoop && MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi)
			{
				m_CoopHukkatsuTimer = 10f;
			}
		}

		public override void Execute()
		{
			if (GameArchive.I.IsCoop && MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi && m_CoopHukkatsuTimer > 0f)
			{
				// The countdown uses unscaled time, so it keeps running even if Time.timeScale is
				// zero.
				m_CoopHukkatsuTimer -= Time.unscaledDeltaTime;
				// Only the host closes on timeout; on other players the timer simply stops at
				// zero.
				if (m_CoopHukkatsuTimer <= 0f && MultiCoopMgr.I.IsHost)
				{
					Owner.ClosePanel(false);
				}
			}
		}

		public override void Exit()
		{
		}
	}

	[SerializeField]
	private Transform m_MainPanel;

	[SerializeField]
	private Text m_DetailText;

	[SerializeField]
	private Image m_WatchButtonImage;

	[SerializeField]
	private Sprite m_NoAdsPlayIcon;

	public static UiResurrection I
	{
		get;
		private set;
	}

	private void Awake()
	{
		if (I != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			I = this;
		}
	}

	private void Start()
	{
		stateList.Add(new StateResurrectionNone(this));
		stateList.Add(new StateResurrectionWait(this));
		stateMachine = new StateMachine<UiResurrection>();
		ChangeState(State.None);
	}

	public void OpenPanel()
	{
		// The state stays None until the 0.8 second fade completes, so the button handlers ignore
		// presses until then.
		if (IsCurrentState(State.None))
		{
			// No-ads games get region-specific reward text and an icon without the ad marker.
			if (GameArchive.I.IsNoAds)
			{
				if (GameArchive.I.RegionIsJapan())
				{
					m_DetailText.text = "スポンサーSOSへ応答！\n+ 全ての兵器の耐久値を完全回復！\n+ ボム1発追加\n+ リザルトで追加キャッシュ！";
				}
				else
				{
					m_DetailText.text = "Catch the Sponsor's SOS!\n+ All weapons restore durability!\n+ 1 Bomb!\n+ Get some Cash in result!";
				}
				m_WatchButtonImage.sprite = m_NoAdsPlayIcon;
			}
			SoundMgr.I.PlaySe(SeType.OpenPanel, 1f, 1f, 0f);
			m_MainPanel.localScale = Vector3.one;
			MainBinder.I.m_MainUiFade.FadeOut(0.8f, delegate
			{
				ChangeState(State.Wait);
			}, 0.5f);
		}
	}

	public void ClosePanel(bool _resurrect)
	{
		if (IsCurrentState(State.Wait))
		{
			// Leaving Wait before the fade makes later close and button calls return early, so
			// only one outcome runs.
			ChangeState(State.None);
			MainBinder.I.m_MainUiFade.FadeIn(0.5f, delegate
			{
				m_MainPanel.localScale = Vector3.zero;
				if (_resurrect)
				{
					MainManager.I.AfterWatchAdComeBack();
				}
				else
				{
					// A co-op host reports the death before the flow moves to Result.
					if (GameArchive.I.IsCoop && MultiCoopMgr.I.IsHost)
					{
						MultiCoopMgr.I.PlayerDead();
					}
					MainFlow.I.ChangeState(MainFlow.State.Result);
				}
			});
		}
	}

	public void PushNoAd()
	{
		if (IsCurrentState(State.Wait))
		{
			ClosePanel(false);
		}
	}

	public void PushWatchAd()
	{
		if (IsCurrentState(State.Wait))
		{
			if (GameArchive.I.IsNoAds)
			{
				FuncRessurect();
			}
			else if (AdMobReward.I.CheckLoadAd())
			{
				FuncRessurect();
			}
		}
	}

	/// <summary>
	/// Sets MainManager's reward-ad flag, then closes with resurrect true so AfterWatchAdComeBack
	/// runs after the fade.
	/// </summary>
	private void FuncRessurect()
	{
		MainManager.I.m_ShowRewardAd = true;
		ChangeState(State.Wait);
		ClosePanel(true);
	}
}
