/*
 * Builds and plays the end-of-run result screen. Entering the Intro state calls StartResult, which
 * closes open panels, fills the texts through SetResult and plays a camera and text tween sequence
 * that ends in CheckAd. SetResult also updates and saves personal bests and reports achievement
 * progress. CheckAd picks a rewarded ad, an interstitial or neither, and every path reaches
 * StartAddExp, which animates the experience bar and may open the unlock panel before
 * ButtonVisible enters Wait. The buttons respond only in Wait, and the ad callbacks, bonus and
 * unlock flags are fields shared across these steps.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Scene singleton exposed through I, driven by the generic state machine base with the State
/// values below.
/// </summary>
public class UiResult : StateObjectBase<UiResult, UiResult.State> 
{
	public enum State
	{
		None,
		ResultIntro,
		Wait,
		WatchAd,
		UnlockShip,
	} 

	[SerializeField] GameObject	 	m_MainPanel;
	[SerializeField] UnityEngine.UI.Image	m_Filter;
	[SerializeField] Transform		m_TitleTranf;
	[SerializeField] Transform		m_ScoreTranf;
	[SerializeField] Transform		m_CashTranf;
	[SerializeField] UnityEngine.UI.Text	m_TitleText;
	[SerializeField] UnityEngine.UI.Text	m_ScoreResultText;
	[SerializeField] UnityEngine.UI.Text	m_MoneyResultText;
	[SerializeField] CanvasGroup	m_ButtonCanvasGroup;
	[SerializeField] Transform		m_HighScoreTextTransf;
	[SerializeField] GameObject		m_LetsUpgradeImageObj;
	[SerializeField] FollowPos		m_CameraFollow;
	[SerializeField] GameObject		m_ShareButtonObj;
	/// <summary>
	/// The run's cash from MainManager, doubled when double cash is on. It is the base figure in
	/// the money text and in the cash handed over.
	/// </summary>
	int 			m_ResultCash;
	/// <summary>
	/// The 300 here is only a default. SetResult always overwrites it from CommonDefine.GetAdBonus
	/// before DoAdBonus can use it.
	/// </summary>
	int			m_AdBonus = 300;	// 300円のボーナス

	/// <summary>
	/// Seconds each of the title, score and cash rows takes to scale in.
	/// </summary>
	float 			m_TimeVisibleText = 0.5f;
	bool			m_IsHighScore;
	bool			m_IsHighScorePlanet;
	/// <summary>
	/// PushAdBonusButton resets it to false and RcvGetReaward sets it, so only a reward received
	/// after the latest button press counts.
	/// </summary>
	bool			m_GetReawrd;	// 最後にTureだったら広告視聴終了を受け取っている=広告ボーナスの報酬を渡せる
	// -----------------------
	// 経験値アップ関連
	[SerializeField] Transform 			m_UnlockNewShipPanel;
	[SerializeField] UnityEngine.UI.Image 	m_ExpBarImage;
	[SerializeField] CanvasGroup		m_ExpBarCanvasG;
	[SerializeField] Sprite				m_ShipsBody;
	[SerializeField] UnityEngine.UI.Image[] 	m_NewShipImageArray00;
	[SerializeField] UnityEngine.UI.Image[] 	m_NewShipImageArray01;
	[SerializeField] UnityEngine.UI.Image[] 	m_NewShipImageArray02;
	[SerializeField] UnityEngine.UI.Text 		m_NewShipsNameText;
	/// <summary>
	/// Chooses what follows the exp bar fill: the unlock panel when true, the result buttons when
	/// false.
	/// </summary>
	bool		m_IsUnlockNewShip;
	/// <summary>
	/// Extra score that feeds the exp gain. It is assigned only when a battle is won in SetResult.
	/// </summary>
	int			m_battleAddScore;
	[SerializeField] RainbowText		m_WinnerRainbowRating;
	[SerializeField] GameObject			m_WinnerExpRateObj;
	[SerializeField, Header("バトルリザルトでは消すObj")] GameObject[]	m_DeleteInBattleObjArray;

	[SerializeField] TouchController				m_LeftControler;
	[SerializeField] TouchController				m_RightControler;
	// -----------------------
	// 決戦勝利を表示する背景に色が入っている物を表示してPlayerカラーを合わせる
	[SerializeField] UnityEngine.UI.Image[]	m_ChangeToPlayerColorImageArray; 
	[SerializeField] UnityEngine.UI.Text[]	m_ChangeToPlayerColorTextArray;

	public static UiResult	I
	{
		get;
		private set;
	}

	// -------------------
	// Awake
	void Awake ()
	{
		// A second instance destroys itself, so the first one to wake stays in I.
		if(I != null )
		{
			GameObject.Destroy( gameObject );
			return;
		}

		I = this;
	}

	// -------------------
	// Start
	void Start () 
	{
		// Added in the same order as the State enum declares its members.
		stateList.Add( new StateResultNone( this ) );
		stateList.Add( new StateResultIntro( this ) );
		stateList.Add( new StateResultWait( this ) );
		stateList.Add( new StateResultWatchAd( this ) );
		stateList.Add( new StateResultUnlockExp( this ) );
		stateMachine = new StateMachine<UiResult>();

		// Battle results hide the objects listed for removal in battles.
		if( GameArchive.I.IsBattle )
		{
			for( int i = 0; i < m_DeleteInBattleObjArray.Length; i++ )
			{
				m_DeleteInBattleObjArray[i].SetActive(false);
			}
		}
		// Starts idle with the panel hidden. The result flow begins only when the Intro state is
		// entered.
		ChangeState( State.None );
		m_MainPanel.SetActive( false );
	}

	// -------------------
	// SetResult
	public void SetResult()
	{
		// メインの時間をリセットする
		GameArchive.I.ResetGameTimer();

		float terraTime = 0;
		// Reads the raw run cash. The ad bonus further down uses the undoubled MainManager.I.Cash,
		// not this doubled value.
		m_ResultCash = MainManager.I.Cash;
		if( GameArchive.I.IsDoubleCash )
		{
			m_ResultCash *= 2;
		}

		// リザルト結果のテキストにプレイヤーの色をいれる
		var color = StageMgr.I.GetCurrentStageData.m_PlayerColor;
		// Tints the listed images and texts with the current stage's player colour.
		for( int i = 0; i < m_ChangeToPlayerColorImageArray.Length; i++ )
		{
			m_ChangeToPlayerColorImageArray[i].color = color;
		}
		for( int i = 0; i < m_ChangeToPlayerColorTextArray.Length; i++ )
		{
			m_ChangeToPlayerColorTextArray[i].color = color;
		}

        m_MainPanel.SetActive( false );
		if( !LocalDataMgr.I.m_TutorialData.m_TutoDock )
		{
			m_LetsUpgradeImageObj.SetActive(true);
		}

        if( GameArchive.I.IsModeVoyage )
        {
			m_ScoreResultText.text = string.Format( "{0:#,0}", MainManager.I.Score );
        }
		else if( GameArchive.I.IsModeTowardsTerra )
		{
			if( MainManager.I.IsPlayerDeath )
			{
				m_ScoreResultText.text = "No Time";
			}
			else
			{
				// Truncates to two decimals. For example, 12.3456 becomes 1234.56, floors to 1234
				// and divides back to 12.34. After a death terraTime stays 0, and the Terra
				// best-time check below is skipped in that case.
				terraTime = MainManager.I.TerraTimer;
				// 小数2点以下までにして見やすくする
				terraTime *= 100f;
				terraTime = Mathf.Floor(terraTime);
				terraTime /= 100f;
				m_ScoreResultText.text = terraTime+" sec";
			}
		}
		else if( GameArchive.I.IsModeMain ) 
		{
			if( GameArchive.I.IsBattle )
			{
				if( MainManager.I.m_BattleResult == BATTLE_RESULT.Win )
				{
					LocalDataMgr.I.m_GameData.m_WinCount++;
					// 倒した敵のスコア(増減倍率で)に勝利倍率をかけて加算
					m_battleAddScore = (int)((MainManager.I.Score / CommonDefine.WHOLE_SCORE_RATE) * CommonDefine.RATE_WINER);
					MultiBattleMgr.I.SetWinnerRating();
					m_WinnerExpRateObj.SetActive(true);
				}
				else
				{
					LocalDataMgr.I.m_GameData.m_LoseCount++;
					m_WinnerExpRateObj.SetActive( false );
				}

				// Current rating minus the pre-battle rating. For example, 1520 after 1500 shows
				// "R: 1520 (+20)", 1480 shows "(-20)" because the number carries its own sign, and
				// no change shows just "R: 1520".
				var ratingChange = LocalDataMgr.I.m_RankingData.m_DuelRating-MultiBattleMgr.I.m_MyTruePreRating;
				m_ScoreResultText.text = "R: "+LocalDataMgr.I.m_RankingData.m_DuelRating.ToString();
				if( ratingChange > 0 )
				{
					m_ScoreResultText.text += " (+"+ratingChange+")";
				}
				else if( ratingChange < 0 )
				{
					m_ScoreResultText.text += " ("+ratingChange+")";
				}
				else
				{
					// 変動なしの場合は何も表示しない
				}
			}
			else
			{
				m_ScoreResultText.text = string.Format( "{0:#,0}", MainManager.I.Score );
			}
		}
		else if( GameArchive.I.IsModeZone )
		{
			m_ScoreResultText.text = MainManager.I.ZoneScore.ToString()+"  elites";
		}

		// Only a battle win adds the fixed winner reward, doubled under double cash. The money
		// text then reads "base + reward".
		int wiiRewardCash = 0;
		if( GameArchive.I.IsBattle )
		{
			if( MainManager.I.m_BattleResult == BATTLE_RESULT.Win )
			{
				wiiRewardCash = CommonDefine.WINNER_REWARD_CASH;
				if( GameArchive.I.IsDoubleCash )
				{
					wiiRewardCash *= 2;
				}
				m_MoneyResultText.text = m_ResultCash+" + "+wiiRewardCash;
			}
			else
			{
				m_MoneyResultText.text = m_ResultCash.ToString();
			}
		}
		else
		{
			m_MoneyResultText.text = m_ResultCash.ToString();
		}

		// --------------
		m_AdBonus = CommonDefine.GetAdBonus( MainManager.I.Cash );
		if( GameArchive.I.IsDoubleCash )
		{
			m_AdBonus *= 2;
		}

		// --------------
		// ハイスコアの更新
		m_IsHighScore = false;
		m_IsHighScorePlanet = false;
		if( GameArchive.I.IsModeVoyage )
		{
	        if( MainManager.I.Score > LocalDataMgr.I.m_RankingData.NewHighYoyageScore )
	        {
				m_IsHighScore = true;
	        	LocalDataMgr.I.m_RankingData.NewHighYoyageScore = MainManager.I.Score;
	        }
		}
		else if( GameArchive.I.IsModeMain && !GameArchive.I.IsBattle )
		{
			// MQL2-170 指揮官モードのスコアファイル切り替え対応
			bool isCoopPlay = false;
			// Any coop state other than None counts as coop play, so solo survive records are
			// skipped. The Multi state alone updates the wingman score instead.
			if( GameArchive.I.IsCoop && MultiCoopMgr.I.m_CurrentCoopState != CoopState.None )
			{
				isCoopPlay = true;
			}

			if( GameArchive.I.IsCoop && MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi )
			{
				if( MainManager.I.Score > LocalDataMgr.I.m_RankingData.m_WingmansScore )
				{
	        		LocalDataMgr.I.m_RankingData.m_WingmansScore = MainManager.I.Score;
					m_IsHighScore = true;
				}
			}
			if( !isCoopPlay )
			{
				// Maqula and the other star system keep separate planet and score records.
				if( GameArchive.I.CurrentStarSystem == STAR_SYSTEM.Maqula )
		        {
					// Planets survived is CurrentStageNo minus 1. Dying on stage 12 records 11
					// when that beats the stored value.
					if(MainManager.I.CurrentStageNo-1 > LocalDataMgr.I.m_RankingData.NewSurvivePlanet )
					{
						m_IsHighScorePlanet = true;
						LocalDataMgr.I.m_RankingData.NewSurvivePlanet = MainManager.I.CurrentStageNo-1;
					}
					if( MainManager.I.Score > LocalDataMgr.I.m_RankingData.NewHighscore )
					{
						m_IsHighScore = true;
						LocalDataMgr.I.m_RankingData.NewHighscore = MainManager.I.Score;
					}
				}
				else
				{
					if(MainManager.I.CurrentStageNo-1 > LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun )
					{
						m_IsHighScorePlanet = true;
						LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun = MainManager.I.CurrentStageNo-1;
					}
					if( MainManager.I.Score > LocalDataMgr.I.m_RankingData.NewHighscoreFottun )
					{
						m_IsHighScore = true;
						LocalDataMgr.I.m_RankingData.NewHighscoreFottun = MainManager.I.Score;
					}
				}
				if( GameArchive.I.IsCockpit && MainManager.I.Score > LocalDataMgr.I.m_RankingData.m_HighCockpitSurviveScore )
				{
					m_IsHighScore = true;
					LocalDataMgr.I.m_RankingData.m_HighCockpitSurviveScore = MainManager.I.Score;
				}
			}
		}
		else if( GameArchive.I.IsModeTowardsTerra )
		{
			if( !MainManager.I.IsPlayerDeath )
			{
				if( GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short )
				{
					// Terra records are times, so a lower time beats the stored best. Short and
					// long distances each have their own record.
					if( terraTime < LocalDataMgr.I.m_RankingData.NewTerraHighScoreTime )
					{
						m_IsHighScore = true;
						LocalDataMgr.I.m_RankingData.NewTerraHighScoreTime = terraTime;
					}
				}
				else
				{
					if( terraTime < LocalDataMgr.I.m_RankingData.NewTerraLongHighScoreTime )
					{
						m_IsHighScore = true;
						LocalDataMgr.I.m_RankingData.NewTerraLongHighScoreTime = terraTime;
					}
				}
			}
		}
		else if( GameArchive.I.IsModeZone )
		{
			if( MainManager.I.ZoneScore > LocalDataMgr.I.m_RankingData.m_ZoneHighScore )
			{
				m_IsHighScore = true;
				LocalDataMgr.I.m_RankingData.m_ZoneHighScore = MainManager.I.ZoneScore;
			}
		}

		// Ranking data is saved on a score record, on a planet-only record or on a battle win. A
		// battle loss without a record saves nothing here.
		if( m_IsHighScore )
		{
			LocalDataMgr.I.Save( LOCAL_DATA.RankingData );
			m_HighScoreTextTransf.gameObject.SetActive(true);
		}
		else
		{
			if( m_IsHighScorePlanet )
			{
				LocalDataMgr.I.Save( LOCAL_DATA.RankingData );
			}
			m_HighScoreTextTransf.gameObject.SetActive(false);

			if( GameArchive.I.IsBattle && MainManager.I.m_BattleResult == BATTLE_RESULT.Win )
			{
				// ハイスコアでもないけど負けてなかったら倍率とかのセーブはしておく
				LocalDataMgr.I.Save( LOCAL_DATA.RankingData );
			}
		}

		// --
		// 最後に戦ったパレットナンバーをセーブ
		if( GameArchive.I.IsModeMain || GameArchive.I.IsModeZone )
		{
			// Only main and zone modes store the stage's palette number as the last one played.
			LocalDataMgr.I.m_GameData.m_CurrentPaletteNo = StageMgr.I.GetCurrentStageData.m_PaletteNo;
		}

		// --
		int cash = m_ResultCash+wiiRewardCash;
		// Hands over the run cash plus any winner reward. The ad bonus is added separately in
		// DoAdBonus.
		GameArchive.I.GetLostCash( cash );

		// ----------------------------
		// VoyageScore
		if( GameArchive.I.IsModeVoyage )
		{
			// Progress is the stored best divided by the target. For example, a best of 150000
			// reports 0.5 toward 300000. These ratios come from the saved bests, so they are
			// reported even when this run set no record.
			float achievementRateVoyage300000 = LocalDataMgr.I.m_RankingData.NewHighYoyageScore/300000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.VoyageScore300000, achievementRateVoyage300000 );

			float achievementRateVoyage500000 = LocalDataMgr.I.m_RankingData.NewHighYoyageScore/500000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.VoyageScore500000, achievementRateVoyage500000 );

			float achievementRateVoyage1000000 = LocalDataMgr.I.m_RankingData.NewHighYoyageScore/1000000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.VoyageScore1000000, achievementRateVoyage1000000 );

			// 救助数
			float achievementRateRescue100 = LocalDataMgr.I.m_GameData.m_RescueNum/100f;
			RankingUtility.ReportProgress(ACHIEVEMENT.Rescue100Human, achievementRateRescue100 );
		}
		//  サバイブスコア
		else if( GameArchive.I.IsModeMain && !GameArchive.I.IsBattle )
		{
			float achievementRateHs500000 = LocalDataMgr.I.m_RankingData.NewHighscore/500000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.SurviveScore500000, achievementRateHs500000 );

			float achievementRateHs1000000 = LocalDataMgr.I.m_RankingData.NewHighscore/1000000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.SurviveScore1000000, achievementRateHs1000000 );

			float achievementRateHs2000000 = LocalDataMgr.I.m_RankingData.NewHighscore/2000000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.SurviveScore2000000, achievementRateHs2000000 );

			float achievementRateHs5000000 = LocalDataMgr.I.m_RankingData.NewHighscore/5000000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.SurviveScore5000000, achievementRateHs5000000 );

			float achievementRateHs10000000 = LocalDataMgr.I.m_RankingData.NewHighscore/10000000f;
			RankingUtility.ReportProgress(ACHIEVEMENT.SurviveScore10000000, achievementRateHs10000000 );

			if( GameArchive.I.CurrentStarSystem == STAR_SYSTEM.Maqula )
			{
				// ステージの進行状況
				float achievementRateStage15 = LocalDataMgr.I.m_RankingData.NewSurvivePlanet/15f;
				RankingUtility.ReportProgress(ACHIEVEMENT.SurvivePlanet15, achievementRateStage15 );

				float achievementRateStage20 = LocalDataMgr.I.m_RankingData.NewSurvivePlanet/20f;
				RankingUtility.ReportProgress(ACHIEVEMENT.SurvivePlanet20, achievementRateStage20 );

				float achievementRateStage25 = LocalDataMgr.I.m_RankingData.NewSurvivePlanet/25f;
				RankingUtility.ReportProgress(ACHIEVEMENT.SurvivePlanet25, achievementRateStage25 );

				float achievementRateStage30 = LocalDataMgr.I.m_RankingData.NewSurvivePlanet/30f;
				RankingUtility.ReportProgress(ACHIEVEMENT.SurvivePlanet30, achievementRateStage30 );
			}

			// コックピットモード
			if( GameArchive.I.IsCockpit )
			{
				float achievementRateCockpitSurvive5000000 = LocalDataMgr.I.m_RankingData.m_HighCockpitSurviveScore/5000000f;
				RankingUtility.ReportProgress(ACHIEVEMENT.CockPitScore5000000, achievementRateCockpitSurvive5000000 );
			}
		}
		// テラガード
		else if( GameArchive.I.IsModeTowardsTerra )
		{
			if( !MainManager.I.IsPlayerDeath )
			{
				if( GameArchive.I.CurrentTerraDistance == TERRA_DISTANCE.Short )
				{
					// A safe return to Terra reports the fixed value 100 instead of a ratio.
					RankingUtility.ReportProgress(ACHIEVEMENT.SaveTerraNear, 100f );
				}
				else
				{
					RankingUtility.ReportProgress(ACHIEVEMENT.SaveTerraFar, 100f );
				}
			}
		}
		// ゾーン
		else if( GameArchive.I.IsModeZone )
		{
		}

		// ---!
		float achievement25big = LocalDataMgr.I.m_GameData.m_KillBossNum/25f;
		// Boss-kill progress is reported after every mode, followed by the score report.
		RankingUtility.ReportProgress(ACHIEVEMENT.Hunt25BigWarship, achievement25big );

		RankingUtility.ReportScore();

		//  タイトル
		if( GameArchive.I.IsModeVoyage )
		{
			m_TitleText.text = "VOYAGE";
		}
		else if( GameArchive.I.IsModeMain && !GameArchive.I.IsBattle )
		{
			// Difficulty sets the title only for non-battle main mode. A main-mode battle falls
			// past this branch to the IsBattle branch at the end.
			switch( GameArchive.I.CurrentDifficulty ) 
			{
				case DIFFICULTY.SpaceTrucker:
				m_TitleText.text = "SPACE TRUCKER";
					break;
				case DIFFICULTY.StarFighter:
				m_TitleText.text = "STAR FIGHTER";
					break;
				case DIFFICULTY.GaracticAce:
				m_TitleText.text = "GARACTIC ACE";
					break;
				case DIFFICULTY.HellsVoyager:
				m_TitleText.text = "HELLS VOYAGER";
					break;
			}
		}
		else if( GameArchive.I.IsModeZone )
		{
			m_TitleText.text = "ZONE";
		}
		else if( GameArchive.I.IsModeTowardsTerra )
		{
			if( MainManager.I.IsPlayerDeath )
			{
				m_TitleText.text = "LOST WAY TO TERRA";
			}
			else
			{
				m_TitleText.text = "WELCOME BACK HERO";
			}
		}
		else if( GameArchive.I.IsBattle )
		{
			if( MainManager.I.m_BattleResult == BATTLE_RESULT.Win )
			{
				m_TitleText.text = "WIN";
				m_WinnerRainbowRating.enabled = true;
			}
			else
			{
				m_TitleText.text = "LOSE";
				m_WinnerRainbowRating.enabled = false;
			}
		}

		// 結果にシェアボタン
		m_ShareButtonObj.SetActive(false); // 寂しすぎるので当分消す
	}


	// -------------------
	// StartResult
    public void StartResult()
    {
		// Closes the pause panel and the upgrade selection if either is open, so neither stays
		// over the result.
		if( UiPause.I.IsCurrentState( UiPause.State.Wait ) )
		{
			UiPause.I.ClosePanel();
		}
		if( UiUpgradeModule.I.IsCurrentState( UiUpgradeModule.State.Select ) )
		{
			UiUpgradeModule.I.CloseUpgradeModule();
		}
		DOTween.Kill( "ChangeStage" ); // シールドのボスからリザルトになるときだけ
		SoundMgr.I.StopBgm( 1f );

		m_LeftControler.VisibleControler(false);
		m_RightControler.VisibleControler(false);

        // Runs before the tween so every text is filled before the panel becomes visible.
        SetResult();

		// リザルトアニメーションの初期化
        m_ButtonCanvasGroup.alpha = 0;
        m_ButtonCanvasGroup.interactable = false;

		m_TitleTranf.localScale = new Vector3( 10f, 0, 1f );
        m_ScoreTranf.localScale = new Vector3( 10f, 0, 1f );
        m_CashTranf.localScale = new Vector3( 10f, 0, 1f );

		// Picks a tilt from the player's position. A y above 10 gives an X tilt of +1, below -10
		// gives -1, and anything between gives 0. A positive x moves the camera 4 units left with
		// yaw -1 and no roll. Otherwise it moves right with yaw +1 and 180 degrees of roll.
		int cameraRX = 0;
		int cameraRY = 0;
		int cameraR = 0;
		if( MainBinder.I.m_PlayerTransf.position.y > 10f )
		{
			cameraRX = 1;
		}
		else if( MainBinder.I.m_PlayerTransf.position.y < -10f )
		{
			cameraRX = -1;
			cameraR = 0;
		}
		
		if( MainBinder.I.m_PlayerTransf.position.x > 0f )
		{
			cameraRY = -1;
		}
		else
		{
			cameraRY = 1;
			cameraR = 180;
		}

		// For example, a player at (3, 12) moves the camera to its x minus 4, keeps y, puts z at
		// -3 and rotates it to (10, -10, 0).
		Vector3 _cameraPos = new Vector3( MainBinder.I.m_MainCameraTransf.position.x + 4*cameraRY, MainBinder.I.m_MainCameraTransf.position.y, -3f );
		Quaternion _cameraRotate = Quaternion.Euler( 10*cameraRX, 10*cameraRY, cameraR );

		// SetUpdate(true) on the sequence and every tween lets them run regardless of
		// Time.timeScale. The order is: 2 s of camera move, field of view to 140 and rotation;
		// then the player sprite and panel appear; then title, score and cash scale in for 0.5 s
		// each, every row after its sound; then 1 s of wait before CheckAd.
		Sequence mySequence = DOTween.Sequence()
			.SetUpdate(true)
			.OnStart( () => {
				// Turns following off before the separate 2 s DOMove takes the camera.
				m_CameraFollow.m_IsFollow = false;
				// カメラを調査官さん寄り、視野角も広く、カメラも少し回転させる
				MainBinder.I.m_MainCameraTransf.DOMove( _cameraPos, 2f ).SetEase(Ease.InExpo).SetUpdate(true);
			})
			.Append( UnityEngine.Camera.main.DOFieldOfView( 140f, 2f ).SetEase(Ease.InExpo).SetUpdate(true) )
			.Join( MainBinder.I.m_MainCameraTransf.DOLocalRotateQuaternion( _cameraRotate, 2f ).SetEase(Ease.InExpo).SetUpdate(true) )
			.AppendCallback( () => {
				//プレイヤーの調査官さんを表示
				MainBinder.I.m_PlayerSpriteObj.SetActive(true);
				m_MainPanel.SetActive( true );
		})
			.AppendCallback( () => {
					SoundMgr.I.PlaySe( SeType.Result01 );
			})
			.Append( m_TitleTranf.DOScaleX( 1f, m_TimeVisibleText ).SetEase(Ease.Linear).SetUpdate(true) )
			.Join( m_TitleTranf.DOScaleY( 1f, m_TimeVisibleText ).SetEase(Ease.InExpo).SetUpdate(true) )
			.AppendCallback( () => {
					SoundMgr.I.PlaySe( SeType.Result02 );
			})
			.Append( m_ScoreTranf.DOScaleX( 1f, m_TimeVisibleText ).SetEase(Ease.Linear).SetUpdate(true) )
			.Join( m_ScoreTranf.DOScaleY( 1f, m_TimeVisibleText ).SetEase(Ease.InExpo).SetUpdate(true) )
			.AppendCallback( () => {
					SoundMgr.I.PlaySe( SeType.Result03 );
			})
			.Append( m_CashTranf.DOScaleX( 1f, m_TimeVisibleText ).SetEase(Ease.Linear).SetUpdate(true) )
			.Join( m_CashTranf.DOScaleY( 1f, m_TimeVisibleText ).SetEase(Ease.InExpo).SetUpdate(true) )
			.AppendInterval( 1f )
			.AppendCallback(() =>
			{
				CheckAd();
			});
    }   

	// 経験値アニメ
	private void StartAddExp()
	{
		// Entering UnlockShip lets CloseUnlockPanel accept input.
		ChangeState( State.UnlockShip );
		int nextExp = CommonDefine.GetNextUnlockExp();
		// A negative next-unlock value skips the bar and shows the buttons at once.
		if( nextExp < 0 )
		{
			ButtonVisible();
			return;
		}
		SoundMgr.I.PlayBgm( BgmType.Result, 1f, false );
		int currentExp = LocalDataMgr.I.m_GameData.m_Exp;
		// 1つ上の解除Lv=現在のexp開始時点、の経験値になった
		int preExp = CommonDefine.GetNextUnlockExp(true);
		if( currentExp < preExp )
		{
			// 0に戻ったら0-になっちゃうから
			currentExp = preExp; 
			LocalDataMgr.I.m_GameData.m_Exp = preExp;
		}

		// Fill fraction within the current level. For example, with preExp 1000, nextExp 3000 and
		// exp 1500 the fraction is 0.25.
		float currentRate = (float)(currentExp-preExp)/(float)(nextExp-preExp);
		m_ExpBarImage.fillAmount = currentRate;
		// Gain is (Score / WHOLE_SCORE_RATE + battle bonus) / 1000 × AddExpRate. For example,
		// 200000 with no bonus and a rate of 1 gives 200.
		int addExp = (int)(( (MainManager.I.Score/CommonDefine.WHOLE_SCORE_RATE) + m_battleAddScore )/1000f*MainManager.I.AddExpRate);
		int newExp = LocalDataMgr.I.m_GameData.m_Exp+addExp;
		// Lvが一個かわって経験値のゲージがちょっとしか伸びなかった時に、1週して一つLvを戻り旧Lvの最大値=新Lvの最大値になるのを避ける
		// 起こりうるのか、程々にスコアをとったら必ず起こるのか
		if( newExp > nextExp )
		{
			newExp = nextExp;
			m_IsUnlockNewShip = true;
		}

		float newRate = (float)(newExp-preExp)/(float)(nextExp-preExp);
		// Fill duration is the gained fraction plus 1 second. For example, 0.25 to 0.35 fills over
		// 1.1 s.
		float addTime = newRate - currentRate+1f;
		// Recomputed from the rate, which replaces the assignment in the cap branch. Reaching a
		// rate of 1 raises the unlock level, and the new exp is saved before any animation plays.
		m_IsUnlockNewShip = (newRate >= 1f);
		if( m_IsUnlockNewShip )
		{
			newRate = 1f;
			LocalDataMgr.I.m_GameData.m_ShipUnlockLv = LocalDataMgr.I.m_GameData.m_ShipUnlockLv+1;
		}

		LocalDataMgr.I.m_GameData.m_Exp = newExp;
		LocalDataMgr.I.Save( LOCAL_DATA.GameData );

		m_ExpBarCanvasG.alpha = 0;
		// Fades the bar in over 0.3 s, then fills it. When the fill completes, the unlock panel or
		// the buttons follow.
		m_ExpBarCanvasG.DOFade( 1f, 0.3f ).SetUpdate(true).OnComplete( () => {
			m_ExpBarImage.DOFillAmount( newRate, addTime ).SetUpdate(true).OnComplete( () => {
				if( m_IsUnlockNewShip )
				{
					// newExpで解除された機体や武器の紹介
					OpenUnlockNewShip();
				}
				else
				{
					ButtonVisible();
				}
			});
		});
	}
	// 次のアンロック機体の紹介画面。
	public void OpenUnlockNewShip()
    {
		SoundMgr.I.PlaySe( SeType.SetWeaponMech );
		// Runs after StartAddExp has raised the unlock level, so the panel shows the ship for the
		// new level.
		SetUnlockedShipInfo();
 		m_UnlockNewShipPanel.gameObject.SetActive(true);
		m_UnlockNewShipPanel.DOScale(1f,0.3f).SetUpdate(true);
    }
	public void CloseUnlockPanel()
    {
		// Accepts the close only while in UnlockShip. After shrinking, the panel is hidden and the
		// buttons are shown.
		if( !IsCurrentState( State.UnlockShip ) ) return;
		SoundMgr.I.PlaySe( SeType.Button_Act );
		m_UnlockNewShipPanel.DOScale(0f,0.3f).SetUpdate(true).OnComplete( ()=> {
			m_UnlockNewShipPanel.gameObject.SetActive(false);
			ButtonVisible();
		});
    }
	// 次のアンロックされる機体の内容を見るためのパネル
	private void SetUnlockedShipInfo()
	{
		// 次に解除されるのはこれ(ダミー機体に解除される装備を入れて見せる)
		SHIP_TYPE shipType = (SHIP_TYPE)LocalDataMgr.I.m_GameData.m_ShipUnlockLv;
		// Grid of weapon types for the ship. Rows 0 to 2 map to the three image arrays, and column
		// iX uses image iX in that row.
		int[,] weaponArray = CommonDefine.GetWeaponArray( shipType );

		GameObject nextShipWeaponObj = new GameObject();
		// The centre cell shows the ship body instead of a weapon. For example, a 3-row grid has
		// its centre at (1, 1).
		int centerNum = weaponArray.GetLength(0)/2;
		UnityEngine.UI.Image[] imageArray = new UnityEngine.UI.Image[3];
		for( int iY = 0; iY < weaponArray.GetLength(0); iY++ )
		{
			for( int iX = 0; iX < weaponArray.GetLength(1); iX++ )
			{
				switch( iY )
				{
					case 0:
						imageArray = m_NewShipImageArray00;
						break;
					case 1:
						imageArray = m_NewShipImageArray01;
						break;
					case 2:
						imageArray = m_NewShipImageArray02;
						break;
				}
				// Cells holding WEAPON_TYPE.None have their image disabled, so the previous ship's
				// sprite is not left showing.
				if( weaponArray[iY,iX] != (int)WEAPON_TYPE.None )
				{
					if( iY == centerNum && iX == centerNum )
					{
						imageArray[iX].sprite = m_ShipsBody;
					}
					else
					{
						imageArray[iX].sprite = CommonDefine.LoadWeaponSprite( (WEAPON_TYPE)weaponArray[iY,iX] );
					}
					imageArray[iX].enabled = true;
				}
				else
				{
					imageArray[iX].enabled = false;
				}
			}
		}

		// テキストに機体名
		m_NewShipsNameText.text = CommonDefine.GetShipTypeName(shipType);
	}

	public void CheckAd()
    {
		// A battle counts toward the interstitial trigger. Battle and coop sessions disconnect
		// before any ad is shown.
		if( GameArchive.I.IsBattle )
		{
			MultiBattleMgr.I.DisconectBattle();
			GameArchive.I.m_InterAdCount++;
		}
		if( GameArchive.I.IsCoop )
		{
			MultiCoopMgr.I.DisconnectCoop();
		}

		// 広告ボーナスのときと、広告のある画面に一定回数になったとき
		if( MainManager.I.m_ShowRewardAd )
        {
            PushAdBonusButton();
        }
        else if( !GameArchive.I.IsNoAds && GameArchive.I.m_InterAdCount >= CommonDefine.TriggerCountShowAd )
        {
            AdMobInterstitial.I.Show(CallBackInterAd);
        }
		else if( !GameArchive.I.IsNoAds && GameArchive.I.m_InterAdTimer >= CommonDefine.TriggerTimerShowAd )
		{
			AdMobInterstitial.I.Show(CallBackInterAd);
		}
        else
        {
			// 広告なければそのまま。
			StartAddExp();
		}
    }
    public void RcvWatchedAd()
    {
		// Resets both interstitial triggers. DoAdBonus also ends here, so a rewarded ad resets
		// them too.
		GameArchive.I.m_InterAdCount = 0;
		GameArchive.I.m_InterAdTimer = 0f;
		StartAddExp();
    }

    public void ButtonVisible()
	{
		// Fades the buttons in over 0.5 s. Only when the fade ends do they become interactable and
		// the state becomes Wait, which the button handlers require.
		m_ButtonCanvasGroup.DOFade( 1, 0.5f).SetUpdate(true).OnComplete( () => {
            m_ButtonCanvasGroup.interactable = true;
			ChangeState( State.Wait );
	    });
	}

	public void PushedRetry()
	{
		// Moves to None before handing over, so a second tap is ignored.
		if( !IsCurrentState( State.Wait ) ) return;
		SoundMgr.I.PlaySe( SeType.Button_Act );
		ChangeState( State.None );
		MainFlow.I.RcvRetry();
	}
	public void PushedQuit()
	{
		if( !IsCurrentState( State.Wait ) ) return;
		SoundMgr.I.PlaySe( SeType.Button_Act );
		ChangeState( State.None );
		MainFlow.I.RcvQuitMainGame();
	}
	public void PushedRanking()
	{
		// Stays in Wait, so the other buttons still work after the leaderboard closes.
		if( !IsCurrentState( State.Wait ) ) return;
		SoundMgr.I.PlaySe( SeType.Button_Act );
		RankingUtility.ShowLeaderboardUI();
	}
	public void PushedShare()
    {
		if( !IsCurrentState( State.Wait ) ) return;
		SoundMgr.I.PlaySe( SeType.Button_Act );
    }

	public void DoAdBonus()
	{
		SoundMgr.I.PlaySe( SeType.BuyUpgrade );
		// Hands over the bonus and shows the money text as "base + bonus", then continues as if an
		// ad had been watched.
		GameArchive.I.GetLostCash(m_AdBonus);
		m_MoneyResultText.text = m_ResultCash+" + "+m_AdBonus;
		RcvWatchedAd();
	}


    // -----------------
    // 広告ボーナスボタンを押したら
    public void PushAdBonusButton()
	{
		// Cleared first so only a reward from this ad can grant the bonus.
		m_GetReawrd = false;
        if( GameArchive.I.IsNoAds )
        {
			// With no ads, the bonus is granted at once without showing anything.
			RcvGetReaward();
			AfterWatchedVideo();
            return;
        }
		// リワードの広告を見る
		AdMobReward.I.SetEndRewardedHandler( CallBackReward );
        AdMobReward.I.Show(RcvGetReaward);
	}

	// 広告の最後までみたか
	public void RcvGetReaward()
	{
		m_GetReawrd = true; // 広告のハンドラのコールバックかここの実装でみた事になる。 
	}

	public void AfterWatchedVideo()
	{
		if( m_GetReawrd )
        {
            // 報酬を渡す。
            DoAdBonus();
        }
        else
        {
			// 最後まで動画を見てなければパス
			string message = string.Empty;
			// Message is in Japanese for the Japanese region and in English otherwise. It shows
			// for 3 seconds before the exp step.
			if( GameArchive.I.RegionCode == REGION.JAPANESE )
			{
				message = "報酬を受け取れませんでした。";
			}
			else
			{
				message = "Could not receive the rewards.";
			}
			CommonDialog.I.AddText( message, 3f );

           	// ここからリザルト
           	StartAddExp();

        }
	}

	// 動画広告の報酬の表示を待つ
	public void CallBackReward()
	{
		StartCoroutine( DelayAfterReward() );
	}

	private IEnumerator DelayAfterReward()
	{
		// Waits one frame before reading m_GetReawrd, so the result is decided on the next frame
		// instead of inside the close callback.
		yield return null;
		AfterWatchedVideo();
	}

	// インタースリシャルの表示が終わるのを待つ
	public void CallBackInterAd()
	{
		StartCoroutine( DelayAfterInterAd() );
	}

	private IEnumerator DelayAfterInterAd()
	{
		// Continues one frame after the interstitial's callback, then resets the ad counters and
		// starts the exp step.
		yield return null;
		RcvWatchedAd();
	}

	// ---------------------------------
	#region Case
	public class StateResultNone : State<UiResult>
	{
        public StateResultNone(UiResult owner) : base(owner) { }
	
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

	public class StateResultIntro : State<UiResult>
	{
        public StateResultIntro(UiResult owner) : base(owner) { }
	
		public override void Enter()
		{
			// Entering Intro is what starts the whole result flow.
			Owner.StartResult();
		}

		public override void Execute()
		{
		}
		public override void Exit()
		{
		}
	}

	/// <summary>
	/// Has no behaviour of its own. The state matters only because the button handlers check
	/// IsCurrentState(State.Wait).
	/// </summary>
	public class StateResultWait : State<UiResult>
	{
        public StateResultWait(UiResult owner) : base(owner) { }
	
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

	public class StateResultWatchAd : State<UiResult>
	{
        public StateResultWatchAd(UiResult owner) : base(owner) { }
	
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
	/// Registered fifth, matching State.UnlockShip, which CloseUnlockPanel requires.
	/// </summary>
	public class StateResultUnlockExp : State<UiResult>
	{
        public StateResultUnlockExp(UiResult owner) : base(owner) { }
	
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
