/*
 * Checks the result screen a run reaches when it ends: shown score and cash, saved high scores,
 * cash and experience, social reports, interstitial ads, and the retry and quit buttons. Each test
 * starts a run with World.StartRun, seeding the archive and ranking data when "Scene_Main" loads,
 * then waits for Gaming. The run ends through LoseTheLastShip, or for Terra by reaching the
 * target. An 8-second wait lets the result finish before Shown reads its texts and the saved data
 * is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    static void LoseTheLastShip(int score, int cash)
    {
        // Score, cash and remaining ships are set directly, so with no ships left a single miss
        // ends the run in Result.
        World.Set(MainManager.I, "m_Score", score);
        World.Set(MainManager.I, "m_Cash", cash);
        World.Set(MainManager.I, "m_PlayerRemain", 0);
        MainManager.I.RcvPlayerMiss();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Result));
    }

    static string Shown(string field) => World.Get<Text>(UiResult.I, field).text;

    [Fact]
    public void ResultSavesTheHighScoreAndDoubledCashAddsExperienceUnlocksAShipReportsAndRetriesAfterAnAd()
    {
        World.StartRun((name, roots) =>
        {
            if (name != "Scene_Main") return;
            // Double cash is bought and the ad counter set one short of the trigger, so this
            // result reaches it.
            GameArchive.I.PurchaseDoubleCash();
            GameArchive.I.m_InterAdCount = CommonDefine.TriggerCountShowAd - 1;
        });
        World.Until(MainFlow.State.Gaming);
        LoseTheLastShip(1500000, 1234);
        World.Seconds(8f);

        Assert.Equal("1,500,000", Shown("m_ScoreResultText"));
        // The 1234 cash doubles to 2468 and is added to the 15000 start.
        Assert.Equal("2468", Shown("m_MoneyResultText"));
        var game = LocalSaveData.LoadLocalData<GameData>(true, "GAME_DATA");
        Assert.Equal(15000 + 2468, game.m_Cash);
        Assert.Equal(100, game.m_Exp);
        Assert.Equal(2, game.m_ShipUnlockLv);
        Assert.Equal(1500000, LocalSaveData.LoadLocalData<RankingData>(true, "RANKING_DATA").NewHighscore);
        Assert.Equal(1500000, Social.ReportedScores["YOUR_LEADERBOARD_ID_01"]);
        Assert.Equal(75.0, Social.ReportedProgress["YOUR_ACHIEVEMENT_ID_07"], 3);
        Assert.Contains("AdMobInterstitial: ad shown and closed", World.Log.ToString());
        // After the interstitial is shown, the counter restarts at 0.
        Assert.Equal(0, GameArchive.I.m_InterAdCount);
        Assert.Equal(CommonDefine.GetShipTypeName((SHIP_TYPE)2), Shown("m_NewShipsNameText"));

        // The first retry press opens the unlocked-ship panel instead. After it closes, a second
        // press reloads the main scene into ChangingStage.
        UiResult.I.PushedRetry();
        Assert.True(UiResult.I.IsCurrentState(UiResult.State.UnlockShip));
        UiResult.I.CloseUnlockPanel();
        World.Seconds(1f);
        UiResult.I.PushedRetry();
        World.Seconds(2f);
        Assert.Equal("Scene_Main", SceneManager.GetActiveScene().name);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.ChangingStage));
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void WithNoAdsTheResultShowsNoInterstitial()
    {
        World.StartRun((name, roots) =>
        {
            if (name != "Scene_Main") return;
            GameArchive.I.PurchaseNoAds();
            // The counter already stands at the trigger, yet with no-ads bought no interstitial
            // appears.
            GameArchive.I.m_InterAdCount = CommonDefine.TriggerCountShowAd;
        });
        World.Until(MainFlow.State.Gaming);
        LoseTheLastShip(300, 0);
        World.Seconds(8f);
        Assert.Equal("300", Shown("m_ScoreResultText"));
        Assert.DoesNotContain("AdMobInterstitial", World.Log.ToString());
        Assert.Equal("", World.Errors());
    }

    /// <summary>
    /// Main keeps the 500 record over 300, and Voyage replaces 5000 with 7000. Zone keeps 5 but
    /// shows this run's 3 elites. In Terra, lower is better, so a run that reaches Terra at once
    /// replaces 999 with its short time.
    /// </summary>
    [Theory]
    [InlineData(MODE.Main, 300, 500, "300", 500f, 500f)]
    [InlineData(MODE.Voyage, 7000, 5000, "7,000", 7000f, 7000f)]
    [InlineData(MODE.Zone, 3, 5, "3  elites", 5f, 5f)]
    [InlineData(MODE.TowardsTerra, 0, 999, null, 0.01f, 10f)]
    public void EachModeShowsItsScoreKeepsTheBetterRecordAndQuitsToTheDock(MODE mode, int score, int record, string shown, float low, float high)
    {
        World.StartRun((name, roots) =>
        {
            if (name != "Scene_Main") return;
            GameArchive.I.SetMode(mode);
            GameArchive.I.SetTerraDistance(TERRA_DISTANCE.Long);
            var ranking = LocalDataMgr.I.m_RankingData;
            // One record value seeds every mode's high score and is saved before the run starts.
            ranking.NewHighscore = ranking.NewHighYoyageScore = ranking.m_ZoneHighScore = record;
            ranking.NewTerraLongHighScoreTime = record;
            LocalDataMgr.I.Save(LOCAL_DATA.RankingData);
        });
        World.Until(MainFlow.State.Gaming);
        if (mode == MODE.TowardsTerra)
        {
            // Moving the player onto Terra ends a Terra run without a loss.
            MainBinder.I.m_PlayerTransf.position = MainBinder.I.m_TerraTranf.position;
        }
        else
        {
            World.Set(MainManager.I, "m_ZoneScore", score);
            LoseTheLastShip(score, 0);
        }
        World.Seconds(8f);
        var ranking = LocalSaveData.LoadLocalData<RankingData>(true, "RANKING_DATA");
        // Indexing by (int)mode assumes Main, Voyage, TowardsTerra and Zone are 0 to 3 in that
        // order.
        float saved = new float[] { ranking.NewHighscore, ranking.NewHighYoyageScore, ranking.NewTerraLongHighScoreTime, ranking.m_ZoneHighScore }[(int)mode];
        Assert.InRange(saved, low, high);
        // Terra's expected text is the saved time followed by " sec".
        Assert.Equal(shown ?? saved + " sec", Shown("m_ScoreResultText"));

        UiResult.I.PushedQuit();
        World.Seconds(2f);
        Assert.Equal("Scene_Dock", SceneManager.GetActiveScene().name);
        Assert.Equal("", World.Errors());
    }
}
