/*
 * Connects the game to Google Play Games through Unity's Social API: Auth activates
 * PlayGamesPlatform and signs in, and the result is kept in GameArchive.I.m_IsLogin, which every
 * reporting and UI method checks first. Scores are read from LocalDataMgr.I's ranking and game
 * data, converted to long, and sent to the leaderboard id at the LEADERBOARD value's index;
 * achievement progress goes out the same way by ACHIEVEMENT index. When not signed in, the UI
 * methods show a sign-in message and start Auth, while the report methods return silently.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RankingUtility
{
    //ランキング
    static string[] IOS_LEADERBOARD_ID = {
        "NewSurvivalScore",     //新生存スコア
        "NewSurvivalPlanets",   //新生存惑星数
        "NewVoyageScore",       //新航海スコア
        "TowardsTerraTime",     //テラへ時間
        "TowardsTerraFarTime",  //遠いテラへ
        "DuelRating",           //デュエルレーティング
        "SurvivalScoreFottun",  //新生存スコアFottun
        "SurvivalPlanetsFottun",//新星域限定スコア
        "WingmansScore",        //ウィングマンスコア
        "CockpitSurvive",       //コクピットスコア
        "ZoneScore"             //ゾーンチャレンジスコア
    };
    /// <summary>
    /// ReportScoreFromType indexes this array with (int)LEADERBOARD, so entry order must follow
    /// that enum's numeric values; its eleven entries match the eleven boards ReportScore sends.
    /// </summary>
    static string[] ANDROID_LEADERBOARD_ID = {
        "YOUR_LEADERBOARD_ID_01",
        "YOUR_LEADERBOARD_ID_02",
        "YOUR_LEADERBOARD_ID_03",
        "YOUR_LEADERBOARD_ID_04",
        "YOUR_LEADERBOARD_ID_05",
        "YOUR_LEADERBOARD_ID_06",
        "YOUR_LEADERBOARD_ID_07",
        "YOUR_LEADERBOARD_ID_08",
        "YOUR_LEADERBOARD_ID_09",
        "YOUR_LEADERBOARD_ID_10",
        "YOUR_LEADERBOARD_ID_11"
    };

    //実績
    static string[] IOS_ACHIEVEMENT_KEY =
    {
        "SurvivePlanet15",
        "SurvivePlanet20",
        "SurvivePlanet25",
        "SurvivePlanet30",
        "SurviveScore500000",
        "SurviveScore1000000",
        "SurviveScore2000000",
        "SurviveScore5000000",
        "SurviveScore10000000",
        "VoyageScore300000",
        "VoyageScore500000",
        "VoyageScore1000000",
        "SaveTerraNear",
        "SaveTerraFar",
        "CockPitScore5000000",
        "Rescue100Human",
        "Hunt25BigWarship",
        "ModifyWeapon100time"
    };
    /// <summary>
    /// ReportProgress indexes this array with (int)ACHIEVEMENT, so entry order must match that
    /// enum.
    /// </summary>
    static string[] ANDROID_ACHIEVEMENT_KEY =
    {
        "YOUR_ACHIEVEMENT_ID_01",
        "YOUR_ACHIEVEMENT_ID_02",
        "YOUR_ACHIEVEMENT_ID_03",
        "YOUR_ACHIEVEMENT_ID_04",
        "YOUR_ACHIEVEMENT_ID_05",
        "YOUR_ACHIEVEMENT_ID_06",
        "YOUR_ACHIEVEMENT_ID_07",
        "YOUR_ACHIEVEMENT_ID_08",
        "YOUR_ACHIEVEMENT_ID_09",
        "YOUR_ACHIEVEMENT_ID_10",
        "YOUR_ACHIEVEMENT_ID_11",
        "YOUR_ACHIEVEMENT_ID_12",
        "YOUR_ACHIEVEMENT_ID_13",
        "YOUR_ACHIEVEMENT_ID_14",
        "YOUR_ACHIEVEMENT_ID_15",
        "YOUR_ACHIEVEMENT_ID_16",
        "YOUR_ACHIEVEMENT_ID_17",
        "YOUR_ACHIEVEMENT_ID_18"
    };

    /// <summary>
    /// Builds a default client configuration and activates PlayGamesPlatform so Social calls go to
    /// Google Play Games, then starts sign-in; the result arrives later in ProcessAuthentication.
    /// </summary>
    public static void Auth()
    {
        var config = new PlayGamesClientConfiguration.Builder().Build();
        // Activate the Google Play Games platform
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => ProcessAuthentication(success));
    }

    //認証の際のコールバック
    private static void ProcessAuthentication(bool success)
    {
        // Only success changes state; a failed sign-in leaves m_IsLogin as it was.
        if (success)
        {
            GameArchive.I.m_IsLogin = true;

            Debug.Log("Authenticated, checking achievements");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    /// <summary>
    /// Picks the Japanese or English sign-in text using GameArchive's region check.
    /// </summary>
    public static void MessagePlzLogin()
    {
        if (GameArchive.I.RegionIsJapan())
        {
            CommonDialog.I.AddText("GooglePlay Game Serviceへログインしてください",3.0f);
        }
        else
        {
            CommonDialog.I.AddText("Please login to GooglePlay Game Service.",3.0f);
        }
    }

    public static void ShowLeaderboardUI()
    {
        // When not signed in, the board is not opened after Auth; the player has to call this
        // again once sign-in succeeds.
        if (GameArchive.I.m_IsLogin)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // ログインしてない場合、ログイン誘導メッセージを表示する
            MessagePlzLogin();
            Auth();
        }
    }

    // シーン終了時に呼ばれる。
    public static void ReportScore()
    {
        // Each ReportScoreFromType call checks login as well; this early return just skips all
        // eleven calls.
        if( !GameArchive.I.m_IsLogin ){
            return;
        }
        ReportScoreFromType(LEADERBOARD.SurviveScore);
        ReportScoreFromType(LEADERBOARD.SurvivePlanet);
        ReportScoreFromType(LEADERBOARD.VoyageScore);
        ReportScoreFromType(LEADERBOARD.TowardsTerraTime);
        ReportScoreFromType(LEADERBOARD.TowardsTerraFarTime);
        ReportScoreFromType(LEADERBOARD.DuelRating);
        ReportScoreFromType(LEADERBOARD.SurviveScoreFottun);
        ReportScoreFromType(LEADERBOARD.SurvivePlanetFottun);
        ReportScoreFromType(LEADERBOARD.WingmansScore);
        ReportScoreFromType(LEADERBOARD.CockpitSurvive);
        ReportScoreFromType(LEADERBOARD.ZoneScore);
    }

    // 引数で指定されたスコアを、ランキングシステムへ送信。
    public static void ReportScoreFromType(LEADERBOARD _scoreType)
    {
        if( !GameArchive.I.m_IsLogin ){
            return;
        }
        string key = string.Empty;

        // The LEADERBOARD value is used directly as the array index, so it has to be below 11.
        key = ANDROID_LEADERBOARD_ID[(int)_scoreType];

        long score = 0;

        switch( _scoreType ){
            case LEADERBOARD.SurviveScore:
                score = LocalDataMgr.I.m_RankingData.NewHighscore;
                break;
            case LEADERBOARD.SurvivePlanet:
                score = LocalDataMgr.I.m_RankingData.NewSurvivePlanet;
                break;
            case LEADERBOARD.VoyageScore:
                score = LocalDataMgr.I.m_RankingData.NewHighYoyageScore;
                break;
            case LEADERBOARD.TowardsTerraTime:
                // Times are sent as hundredths: 12.345 becomes 1234.5 and the cast truncates it to
                // 1234.
                score = (long)(LocalDataMgr.I.m_RankingData.NewTerraHighScoreTime * 100);
                break;
            case LEADERBOARD.TowardsTerraFarTime:
                score = (long)(LocalDataMgr.I.m_RankingData.NewTerraLongHighScoreTime * 100);
                break;
            case LEADERBOARD.DuelRating:
                //0勝0敗ならスコアは0扱いで記録する
                if(LocalDataMgr.I.m_GameData.m_WinCount <= 0 && LocalDataMgr.I.m_GameData.m_LoseCount <= 0)
                {
                    // Load raises a rating of 0 or less to 1500, so without this check a player
                    // with no duel games would report 1500.
                    score = 0;
                }
                else
                {
                    score = LocalDataMgr.I.m_RankingData.m_DuelRating;
                }
                break;
            case LEADERBOARD.SurviveScoreFottun:
                score = LocalDataMgr.I.m_RankingData.NewHighscoreFottun;
                break;
            case LEADERBOARD.SurvivePlanetFottun:
                score = LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun;
                break;
            case LEADERBOARD.WingmansScore:
                score = LocalDataMgr.I.m_RankingData.m_WingmansScore;
                break;
            case LEADERBOARD.CockpitSurvive:
                score = LocalDataMgr.I.m_RankingData.m_HighCockpitSurviveScore;
                break;
            case LEADERBOARD.ZoneScore:
                score = LocalDataMgr.I.m_RankingData.m_ZoneHighScore;
                break;
        }

        if( key != string.Empty ){
            // Reporting is asynchronous; the lambda only logs the outcome, and a failure is not
            // retried.
            Social.ReportScore(score, key, (bool success) => {
                // 報告の結果を何かに使いたいときは、２つ目の引数の={の続きに記載する。
                Debug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
            });
        }
    }

    public static void ShowAchievementsUI()
    {
        if (!GameArchive.I.m_IsLogin)
        {
            // ログインしてない場合、ログイン誘導メッセージを表示する
            MessagePlzLogin();
            Auth();
            return;
        }
        Social.ShowAchievementsUI();
    }

    //実績の報告。ステージClear時に、インデックス指定して呼んでください。
    public static void ReportProgress(ACHIEVEMENT achievementType, float percent, System.Action<bool> callBack = null)
    {
        // Percent arrives as a fraction; zero or negative values return before the login check and
        // send nothing.
        if( percent <= 0.0f )
        {
            return;
        }

        if( !GameArchive.I.m_IsLogin )
        {
            return;
        }

        string key = string.Empty;
        key = ANDROID_ACHIEVEMENT_KEY[(int)achievementType];

        //渡されたkeyが存在しない場合は何もせずに戻る
        if(key == string.Empty)
        {
            return;
        }

        //割合を百分率に変換し、100を超えないように補正しておく
        percent *= 100f;
        // For example 0.5 becomes 50, while 1.3 becomes 130 and is clamped to 100 here.
        if (percent > 100)
        {
            percent = 100;
        }

        // クリアしたことを google play に送信
        IAchievement unlocAchiv = Social.CreateAchievement();
        // The achievement object carries only id and percentCompleted; ReportProgress sends both
        // and passes the result to callBack.
        unlocAchiv.id = key;
        unlocAchiv.percentCompleted = percent;
        // 報告の結果を何かに使いたいときは、２つ目の引数の={の続きに記載する。
        if(callBack == null)
        {
            callBack = (bool success) =>
            {
                // Operator precedence joins the concatenation to the false branch only, so the
                // achievement name appears in the failure log and not in the success log.
                Debug.Log(success ? "進捗送信成功" : "進捗送信失敗" + achievementType.ToString());
            };
        }
        unlocAchiv.ReportProgress(callBack);
    }
}
