/*
 * Drives the main game scene as a state machine over State. Start registers one state object per
 * value and runs MainManager.I.InitMain. It then enters BattleWait for battle or co-op, or
 * ChangingStage otherwise. ChangingStage plays a warp tween sequence, and when that ends it picks
 * Tutorial, Gaming or Result from the stage number, difficulty and mode. Most states set
 * SelnobexTime's time scale on Enter, and several restore 1 on Exit, so tweens that must run
 * during them use DOTween's unscaled update. Retry and quit store the next scene, then CheckAd
 * either shows an interstitial ad, whose callback changes scene, or changes scene directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//======================================================================================================================
// メインフロークラス
//======================================================================================================================
public class MainFlow : StateObjectBase<MainFlow, MainFlow.State> {

	//==================================================================================================================
	// ステート
	public enum State {
		/// <summary>
		/// Values run from None to CoopGuestMiss in the same order that Start adds the state
		/// objects.
		/// </summary>
		None = 0,
		Gaming,
		Miss,
		Result,
		ChangingStage,
		Pause		,
		WcallResurrect,
		BattleWait,
		Tutorial,
		CoopGuestMiss
	};

	public class StateMainNone : State<MainFlow> {
		public StateMainNone(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
		}
		public override void Execute() {
		}
		public override void Exit() {
		}
	}

	// ゲーム中
	public class StateMainGaming : State<MainFlow> {
		public StateMainGaming(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			// Set here and cleared in Exit; IsGaming exposes it to other code.
			Owner.m_IsGaming = true;
			// ゲームスピードを反映させる（バトルは常時1.0）
			if(GameArchive.I.IsBattle || GameArchive.I.IsCoop) {
				SelnobexTime.SetTimeScale(1.0f);
			} else {
				SelnobexTime.SetTimeScale(GameArchive.I.CurrentGameSpeedSetting);
			}
		}
		public override void Execute() {
			MainManager.I.UpdateTimer();
			// Escape only pauses while UiPause is idle, so pressing it again while the pause UI is
			// up does nothing here.
			if (Input.GetKeyDown(KeyCode.Escape) && UiPause.I.IsCurrentState(UiPause.State.None)) {
				Owner.PushPause();
			}
		}
		public override void Exit() {
			Owner.m_IsGaming = false;
		}
	}

	public class StateMainMiss : State<MainFlow> {
		public StateMainMiss(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			// Game time stays frozen for the whole miss state, and Exit sets it back to 1.
			SelnobexTime.SetTimeScale(0f);
		}
		public override void Execute() {
		}
		public override void Exit() {
			SelnobexTime.SetTimeScale(1f);
		}
	}

	public class StateMainResult : State<MainFlow> {
		public StateMainResult(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			SelnobexTime.SetTimeScale(0f);
			// Time is frozen before the result UI starts its intro.
			UiResult.I.ChangeState(UiResult.State.ResultIntro);
		}
		public override void Execute() {
		}
		public override void Exit() {
		}
	}

	public class StateMainChangingStage : State<MainFlow> {
		public StateMainChangingStage(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			// Game time is frozen for the whole warp, and every tween below uses SetUpdate(true)
			// so it runs on DOTween's unscaled time.
			SelnobexTime.SetTimeScale(0f);

			// ステージ名を反映する
			if (GameArchive.I.IsModeVoyage) {
				MainBinder.I.m_ZoneText.text = "Take a Voyage";
			}
			else if (GameArchive.I.IsModeTowardsTerra) {
				MainBinder.I.m_ZoneText.text = "Towards Terra";
			}
			else {
				MainBinder.I.m_ZoneText.text = "Planet " + MainManager.I.CurrentStageNo.ToString();
			}

			SoundMgr.I.PlaySe(SeType.PrepareWarp);
			// Saves the current FOV so it can be restored after the zoom to 20. The sequence first
			// moves the camera onto the player's x,y at z -10 over 0.49 s while the FOV narrows
			// over 0.5 s. It then runs the stage-swap callback and waits 0.2 s. Over the next 2 s
			// it restores the FOV, slides the wall from z 600 to 0, and lifts the player to y 4 in
			// 1.2 s. Finally it runs the hand-off callback.
			Owner.m_MainCameraSizeBase = Camera.main.fieldOfView;

			// ワープ演出
			var s = DOTween.Sequence().SetId("ChangeStage").SetUpdate(true)
			.Append(MainBinder.I.m_MainCameraTransf.DOMove(new Vector3(MainBinder.I.m_PlayerTransf.position.x, MainBinder.I.m_PlayerTransf.position.y, -10f), 0.49f).SetEase(Ease.Linear).SetUpdate(true))
			.Join(Camera.main.DOFieldOfView(20f, 0.5f).SetEase(Ease.InCubic).SetUpdate(true))
			.AppendCallback(() => {
				// ステージオブジェクト 実体化！
				SoundMgr.I.PlaySe(SeType.Warp);
				SoundMgr.I.PlaySe(SeType.Warp2);

				// Above stage 1, the score is tallied and leftover money, enemies and stage bombs
				// are cleared before the next stage is built. Stage 1 only sets up the stage
				// system, and only in Main or Zone mode.
				if (MainManager.I.CurrentStageNo > 1) {
					// スコア計算する
					MainManager.I.StartUpdateScore();

					// マネーを一括削除する
					MainManager.I.DeleteMoney();

					// ステージ変更時にまだ残っているザコなどをすべて消す
					EnemyMgr.I.DisableAllEnemy();

					// ステージの爆弾消す
					StageMgr.I.DisableStageBomb();

					// 当たりアイテムを描画
					MainManager.I.DrawActiveCard();

				} else {
					// ステージ初期化　ミッションの場合mainmanagerでやることになる。See also: MainManager.I.InitStageFirst
					if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone) {
						StageMgr.I.SetSystem();
					}
				}

				// The warp jet is shown and the stage object hidden here; the final callback
				// reverses both.
				MainBinder.I.m_WarpJetObj.SetActive(true);
				StageMgr.I.ChangeStageObj();
				MainBinder.I.m_StageObj.SetActive(false);

				// The background sprite is swapped and reset to the origin in Main mode outside
				// battle and co-op, and in any Zone mode.
				if (GameArchive.I.IsModeMain && !GameArchive.I.IsBattle && !GameArchive.I.IsCoop) {
					MainBinder.I.m_BackGroundEffect.transform.position = Vector3.zero;
					MainBinder.I.m_BackGroundEffect.ChangeSprite();
				}
				if (GameArchive.I.IsModeZone) {
					MainBinder.I.m_BackGroundEffect.transform.position = Vector3.zero;
					MainBinder.I.m_BackGroundEffect.ChangeSprite();
				}

				// 次のステージセットする
				StageMgr.I.SetStage();

				// Taken before the player moves to the origin. The camera has just been tweened
				// onto the player's x,y, so this offset is near zero, and putting the camera there
				// afterwards centres it on the origin. For example, a camera at (3,2,-10) over a
				// player at (3,2) gives (0,0,-10).
				Vector3 cameracenter = MainBinder.I.m_MainCameraTransf.position - MainBinder.I.m_PlayerTransf.position;
				cameracenter.z = -10;

				PlayerControler.I.GetPlayerRotaTransf.DORotate(new Vector3(65, 0, 0), 0.5f).SetUpdate(true);
				MainBinder.I.m_MainCameraTransf.localRotation = Quaternion.Euler(0, 0, 0);
				PlayerControler.I.gameObject.SetActive(false);
				MainBinder.I.m_PlayerTransf.position = Vector2.zero;
				PlayerControler.I.gameObject.SetActive(true);
				MainBinder.I.m_MainCameraTransf.position = cameracenter;
				//カメラをワープ前にいた星の中心に戻す
				MainBinder.I.m_WallObj.localPosition = new Vector3(0, 0, 600);
				MainBinder.I.m_WarpEffect.Play();

				MainBinder.I.m_BackGroundEffectFollow.m_IsFollow = false;
				MainBinder.I.m_WarpGroundMaskTransf.localScale = Vector3.one;
				MainBinder.I.m_WarpGroundMaskTransf.gameObject.SetActive(true);
				System.GC.Collect();
		})
			.AppendInterval(0.2f)
			.Append(Camera.main.DOFieldOfView(Owner.m_MainCameraSizeBase, 2f).SetEase(Ease.Linear).SetUpdate(true))
			.Join(MainBinder.I.m_ZoneText.rectTransform.DOAnchorPosY(110, 1f).SetUpdate(true))
			.Join(MainBinder.I.m_WallObj.DOMoveZ(0f, 2).SetEase(Ease.Linear).SetUpdate(true))
			.Join(MainBinder.I.m_PlayerTransf.DOMoveY(4, 1.2f).SetEase(Ease.OutQuart).SetUpdate(true).
			OnComplete(() => {
				// Starts when the 1.2 s rise ends, so this 0.8 s fall finishes at the same 2 s
				// mark as the FOV and wall tweens. It sits outside the sequence, so the sequence
				// does not wait for it.
				MainBinder.I.m_PlayerTransf.DOMoveY(0, 0.8f).SetEase(Ease.InQuart).SetUpdate(true);
			}))
			.AppendCallback(() => {
				// The ground mask grows to 3x over 0.3 s and then hides itself. Meanwhile
				// background following resumes, the zone title slides out, the warp effect stops
				// and the stage object is shown again.
				MainBinder.I.m_WarpGroundMaskTransf.DOScale(3f, 0.3f).SetUpdate(true).OnComplete(() => {
					MainBinder.I.m_WarpGroundMaskTransf.gameObject.SetActive(false);
				});
				MainBinder.I.m_BackGroundEffectFollow.m_IsFollow = true;
				MainBinder.I.m_ZoneText.rectTransform.DOAnchorPosY(-250, 1f).SetUpdate(true);
				MainBinder.I.m_WarpEffect.Stop();
				MainBinder.I.m_StageObj.SetActive(true);
				//プレイヤー回転初期化
				PlayerControler.I.GetPlayerRotaTransf.localRotation = Quaternion.Euler(0, 0, 0);
				PlayerControler.I.RcvRotate(0, 1);



				MainBinder.I.m_WarpJetObj.SetActive(false);

				// Stage 1 goes to Tutorial until the main tutorial flag is set, and to Gaming
				// after that. It also adds the new-pilot life and starts music. Past the
				// difficulty's last stage, SpaceTrucker always goes to Result, and StarFighter
				// does so outside battle and Zone mode. For example, SpaceTrucker at
				// EASY_END_STAGE + 1 gives Result. Any other case goes to Gaming unless Result is
				// already current.
				if (MainManager.I.CurrentStageNo == 1) {
					if (!LocalDataMgr.I.m_TutorialData.m_TutoMain) {
						Owner.ChangeState(MainFlow.State.Tutorial);
						UiMainTutorial.I.OpenPanel(UiMainTutorial.State.Main);
					} else {
						Owner.ChangeState(MainFlow.State.Gaming);
					}
					MainManager.I.AddLifeForNewPilot();
					if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone) {
						MainBinder.I.m_BackGroundEffect.m_CanEmit = true;
					}

					MainManager.I.PlayRandomMusic();
					MainManager.I.UpdateStageRate();
				}
				else if (GameArchive.I.CurrentDifficulty == DIFFICULTY.SpaceTrucker && MainManager.I.CurrentStageNo > CommonDefine.EASY_END_STAGE) {
					Owner.ChangeState(MainFlow.State.Result);
				}
				else if (GameArchive.I.CurrentDifficulty == DIFFICULTY.StarFighter && MainManager.I.CurrentStageNo > CommonDefine.NORMAL_END_STAGE && !GameArchive.I.IsBattle && !GameArchive.I.IsModeZone) {
					Owner.ChangeState(MainFlow.State.Result);
				}
				else if (!MainFlow.I.IsCurrentState(State.Result)) {
					Owner.ChangeState(State.Gaming);

					MainManager.I.PlayRandomMusic();
					MainManager.I.UpdateStageRate();
					// バトルなら他プレイヤーチェック
					if (GameArchive.I.IsBattle) {
						MultiBattleMgr.I.CheckOtherPlayerIn();
					}
				}
			});
		}
		public override void Execute() {
		}
		public override void Exit() {
			//ゲーム始まってから時間加算開始
			SelnobexTime.SetTimeScale(1f);
		}
	}

	// ポーズ
	public class StateMainPause : State<MainFlow> {
		public StateMainPause(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			// Time is frozen while paused and set back to 1 on Exit. Only solo play reaches this
			// state, because battle and co-op open UiPause straight from PushPause.
			SelnobexTime.SetTimeScale(0);
			UiPause.I.OpenPause();
		}
		public override void Execute() {
		}
		public override void Exit() {
			//ゲーム始まってから時間加算開始
			SelnobexTime.SetTimeScale(1f);
		}
	}

	// コンティニュー用ワイプ演出
	public class StateMainResurrect : State<MainFlow> {
		public StateMainResurrect(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			SelnobexTime.SetTimeScale(0);
			// The continue panel opens after 1 s of real time; SetUpdate(true) lets the delay run
			// while the time scale is 0.
			DOVirtual.DelayedCall(1.0f, () => {
				UiResurrection.I.OpenPanel();
			}).SetUpdate(true);
		}
		public override void Execute() {
		}
		public override void Exit() {
		}
	}

	public class StateMainTutorial : State<MainFlow> {
		public StateMainTutorial(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			SelnobexTime.SetTimeScale(0f);
		}
		public override void Execute() {
		}
		public override void Exit() {
		}
	}

	public class StateMainBattleWait : State<MainFlow> {
		public StateMainBattleWait(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			// Time is frozen while waiting. Unlike Gaming, Escape here calls PushPause without
			// checking UiPause's state, and PushPause accepts BattleWait in battle and co-op.
			SelnobexTime.SetTimeScale(0);
		}
		public override void Execute() {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				MainFlow.I.PushPause();
			}
		}
		public override void Exit() {
		}
	}
	// ゲスト通常時
	public class StateMainCoopGuestMiss : State<MainFlow> {
		public StateMainCoopGuestMiss(MainFlow owner) : base(owner) {
		}
		public override void Enter() {
			// Sets m_IsGaming and keeps the timer advancing like Gaming, but changes neither the
			// time scale nor pause input.
			Owner.m_IsGaming = true;
		}
		public override void Execute() {
			MainManager.I.UpdateTimer();
		}
		public override void Exit() {
		}
	}

	//==================================================================================================================
	// メンバ
	public static MainFlow I { get; private set; }
	/// <summary>
	/// Scene loaded once ad handling ends. It starts as Dock, RcvRetry sets it to Main, and
	/// RcvQuitMainGame sets it to Dock.
	/// </summary>
	private SCENE m_NextScene = SCENE.Dock;
	/// <summary>
	/// FOV captured at the start of each stage change and tweened back to after the warp zoom.
	/// </summary>
	private float m_MainCameraSizeBase;
	private bool m_IsGaming = false;

	//==================================================================================================================
	// Unity
	private void Awake() {
		// 二重生成を防ぐ設計
		if (I != null) {
			// A second MainFlow destroys its whole GameObject, and the first stays as I.
			Destroy(this.gameObject);
			return;
		}
		I = this;
	}

	private void Start() {
		// One state object per State value, added in the enum's order from None to CoopGuestMiss.
		stateList.Add(new StateMainNone(this));
		stateList.Add(new StateMainGaming(this));
		stateList.Add(new StateMainMiss(this));
		stateList.Add(new StateMainResult(this));
		stateList.Add(new StateMainChangingStage(this));
		stateList.Add(new StateMainPause(this));
		stateList.Add(new StateMainResurrect(this));
		stateList.Add(new StateMainBattleWait(this));
		stateList.Add(new StateMainTutorial(this));
		stateList.Add(new StateMainCoopGuestMiss(this));

		// InitMain runs after the state machine exists and before the first ChangeState, so
		// BattleWait or ChangingStage enters an initialised main game.
		stateMachine = new StateMachine<MainFlow>();

		// メインゲーム初期化
		MainManager.I.InitMain();

		// バトル時は別ステート
		if (GameArchive.I.IsBattle || GameArchive.I.IsCoop) {
			ChangeState(State.BattleWait);
		} else {
			ChangeState(State.ChangingStage);
		}
	}

	//==================================================================================================================
	// ポーズ
	public void PushPause() {
		// バトル時は別ポーズ
		if(GameArchive.I.IsBattle || GameArchive.I.IsCoop) {
			// In battle and co-op the pause UI opens over the running game, with no state change
			// and no time-scale change here. This is allowed only from Gaming or BattleWait.
			if(!IsCurrentState(State.Gaming) && !IsCurrentState(State.BattleWait)) {
				return;
			}
			UiPause.I.OpenPause();
			return;
		}

		// それ以外は動いている最中だけ
		if(!IsCurrentState(State.Gaming)) {
			return;
		}

		// Solo play pauses only from Gaming; the Pause state's Enter freezes time and opens
		// UiPause.
		ChangeState(State.Pause);
	}

	//==================================================================================================================
	// リトライ
	public void RcvRetry() {
		// Resets the game timer and targets the Main scene; CheckAd then decides whether an ad
		// plays before the scene loads.
		GameArchive.I.ResetGameTimer();
		m_NextScene = SCENE.Main;
		CheckAd();
	}

	//==================================================================================================================
	// メインゲームから抜ける
	public void RcvQuitMainGame() {

		// バトル切断処理
		if (GameArchive.I.IsBattle) {
			// Time is frozen before each disconnect; the battle and co-op checks run independently
			// of each other.
			SelnobexTime.SetTimeScale(0);
			MultiBattleMgr.I.DisconectBattle();
		}

		// 協力切断処理
		if(GameArchive.I.IsCoop) {
			SelnobexTime.SetTimeScale(0);
			MultiCoopMgr.I.DisconnectCoop();
		}

		GameArchive.I.ResetGameTimer();

		// ドック戻ってよし
		m_NextScene = SCENE.Dock;
		CheckAd();
	}

	//==================================================================================================================
	// 広告チェック
	private void CheckAd() {
		// An ad is due only when IsNoAds is false and either the timer or the count reaches its
		// CommonDefine trigger. For example, a count at TriggerCountShowAd shows an ad even if the
		// timer is below its trigger. Both paths end in ChangeScene(m_NextScene), so callers set
		// m_NextScene first. When no ad is shown, the counters are left unchanged.
		bool isShowAd = false;

		// 広告解除
		if (!GameArchive.I.IsNoAds) {
			// 起動時間の条件
			if (GameArchive.I.m_InterAdTimer >= CommonDefine.TriggerTimerShowAd) {
				isShowAd = true;
			}
			// 起動回数の条件
			else if (GameArchive.I.m_InterAdCount >= CommonDefine.TriggerCountShowAd) {
				isShowAd = true;
			}
		}

		// 広告表示
		if (isShowAd) {
			// The scene change moves into RcvWatchedAd, which is passed as the ad's callback.
			AdMobInterstitial.I.Show(RcvWatchedAd);
		} else {
			// 広告を表示しない
			SceneSelecter.I.ChangeScene(m_NextScene);
		}
	}

	//==================================================================================================================
	// 広告が閉じた
	public void RcvWatchedAd() {
		// 広告カウント初期化
		GameArchive.I.m_InterAdCount = 0;
		// Both triggers are cleared, so the next ad waits for a new count or a new timer build-up.
		GameArchive.I.m_InterAdTimer = 0;

		// 広告閉じたので次へ移動
		SceneSelecter.I.ChangeScene(m_NextScene);
	}

	public bool IsGaming { get { return m_IsGaming; } }

	public bool IsGuestMissing { get { return IsCurrentState(State.CoopGuestMiss); } }
}
