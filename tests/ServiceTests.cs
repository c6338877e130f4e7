/*
 * Checks leaderboard and achievement reporting through Social, whose ReportedScores and
 * ReportedProgress dictionaries record what was sent, and whose opened boards show in World.Log.
 * Whether a player is signed in is GameArchive.m_IsLogin. The remaining tests check the timed
 * message queue of CommonDialog, the stacked lines of the player log and the dock tip balloon that
 * follows a crew member.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void SignedInPlayerReportsScoresAndProgressAndOpensTheBoards()
    {
        World.StartInDock();
        Assert.True(GameArchive.I.m_IsLogin);
        LocalDataMgr.I.m_RankingData.NewHighscore = 123456;
        LocalDataMgr.I.m_RankingData.NewTerraHighScoreTime = 12.345f;

        RankingUtility.ReportScore();
        // The high score is sent unchanged; 12.345 s becomes 1234, that is hundredths of a second
        // with the rest dropped.
        Assert.Equal(123456, Social.ReportedScores["YOUR_LEADERBOARD_ID_01"]);
        Assert.Equal(1234, Social.ReportedScores["YOUR_LEADERBOARD_ID_04"]);
        // On the same scale, 99900 is 999 seconds.
        Assert.Equal(99900, Social.ReportedScores["YOUR_LEADERBOARD_ID_05"]);
        Assert.Equal(0, Social.ReportedScores["YOUR_LEADERBOARD_ID_06"]);

        RankingUtility.ReportProgress(ACHIEVEMENT.VoyageScore300000, 0.4f);
        RankingUtility.ReportProgress(ACHIEVEMENT.SaveTerraNear, 1.5f);
        // Progress is sent as a percentage: 0.4 gives 40, and 1.5 is capped at 100.
        Assert.Equal(40.0, Social.ReportedProgress["YOUR_ACHIEVEMENT_ID_10"], 3);
        Assert.Equal(100.0, Social.ReportedProgress["YOUR_ACHIEVEMENT_ID_13"], 3);

        DockFlow.I.PushRanking();
        // With a signed-in player both buttons open the boards, which leave their calls in the
        // log.
        DockFlow.I.PushAchievement();
        Assert.Contains("Social.ShowLeaderboardUI()", World.Log.ToString());
        Assert.Contains("Social.ShowAchievementsUI()", World.Log.ToString());
    }

    [Fact]
    public void SignedOutPlayerSendsNothingAndIsAskedToSignIn()
    {
        World.StartInDock();
        GameArchive.I.m_IsLogin = false;
        // TryGetValue leaves before at 0 if nothing was reported yet; the next score is one higher
        // so any report would change it.
        Social.ReportedScores.TryGetValue("YOUR_LEADERBOARD_ID_01", out long before);
        LocalDataMgr.I.m_RankingData.NewHighscore = (int)before + 1;

        RankingUtility.ReportScore();
        DockFlow.I.PushAchievement();
        Social.ReportedScores.TryGetValue("YOUR_LEADERBOARD_ID_01", out long after);
        Assert.Equal(before, after);
        Assert.DoesNotContain("Social.ShowAchievementsUI()", World.Log.ToString());
        // Instead of opening the board, the dialog asks the player to sign in, and m_IsLogin is
        // true afterwards.
        Assert.Contains("GooglePlay Game Service", World.Get<Text>(CommonDialog.I, "m_dialogText").text);
        Assert.True(GameArchive.I.m_IsLogin);
    }

    [Fact]
    public void CommonDialogShowsEachMessageOnceInTurnThenCloses()
    {
        World.StartIn(SCENE.Dock);
        var text = World.Get<Text>(CommonDialog.I, "m_dialogText");
        var panel = World.Get<Transform>(CommonDialog.I, "m_PanelTransf");
        CommonDialog.I.AddText("first", 1f);
        CommonDialog.I.AddText("second", 1f);
        // A repeat of "first" is queued behind "second"; the first message shows at once.
        CommonDialog.I.AddText("first", 1f);
        Assert.Equal("first", text.text);
        World.Seconds(0.6f);
        // After 0.6 s the panel is fully open, with y scale 1.
        Assert.Equal(1f, panel.localScale.y, 3);

        World.Seconds(1.0f);
        Assert.Equal("second", text.text);
        // "second" stays on screen and the panel closes, so the repeated "first" is not shown
        // again.
        World.Seconds(1.6f);
        Assert.Equal("second", text.text);
        Assert.Equal(0f, panel.localScale.y, 3);
    }

    [Fact]
    public void PlayerLogShowsStackedLinesThenHides()
    {
        World.StartIn(SCENE.Dock);
        var text = World.Get<Text>(UiMainPlayerLog.I, "m_LogText");
        UiMainPlayerLog.I.SetLog("Cash +100", 1f);
        UiMainPlayerLog.I.SetLog("Level up", 1f);
        Assert.True(text.gameObject.activeSelf);
        // Lines set close together are joined with a newline.
        Assert.Equal("Cash +100\nLevel up", text.text);
        World.Seconds(1.1f);
        Assert.False(text.gameObject.activeSelf);

        // After the log hides, a new line starts a fresh text instead of adding to the old one.
        UiMainPlayerLog.I.SetLog("Bomb", 1f);
        Assert.Equal("Bomb", text.text);
    }

    [Fact]
    public void DockTipShowsOverACrewMemberThenGoes()
    {
        World.StartIn(SCENE.Dock, (name, roots) =>
        {
            if (name == CommonDefine.GetSceneString(SCENE.GameStart))
            {
                var all = World.Get<TipsData[]>(World.Find<MasterData>(roots), "m_TipsDataArray");
                // Every tip gets the same text in both languages, so whichever tip is picked, the
                // shown text is known.
                for (int i = 0; i < all.Length; i++) all[i].TipsJp = all[i].TipsEN = "Upgrade often";
            }
        });
        var tips = World.Find<TipsMessage>();
        var text = World.Get<Text>(tips, "m_LogText");
        var balloon = World.Get<GameObject>(tips, "m_MessageObj");
        var follow = World.Get<RectFollowTransform>(tips, "m_Follow");
        Assert.False(balloon.activeSelf);

        // The balloon appears within 5.6 s at full scale, following one of the dock's crew
        // transforms.
        World.Seconds(5.6f);
        Assert.True(balloon.activeSelf);
        Assert.Equal(1f, balloon.transform.localScale.x, 3);
        Assert.Equal("Upgrade often", text.text);
        Assert.Contains(follow.m_TargetTransform, DockFlow.I.m_DockHumanTransfList);
        World.Seconds(6.7f);
        Assert.False(balloon.activeSelf);
        Assert.Equal("", World.Errors());
    }
}
