/*
 * Checks the dock's exits: the warp hole's difficulty picker, each gate that starts a run, and the
 * duel setup. Each test reads the resulting run settings from GameArchive. UntilLoaded steps
 * frames until the active scene leaves Scene_Dock, so a test can assert which scene came next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WarpTests
{
    [Fact]
    public void WarpHoleRefusesALockedDifficultyThenSetsTheChosenOneWithCoopAndLoadsTheRun()
    {
        World.StartInDock((name, roots) =>
        {
            // The ranking value is set in the Scene_Dock callback so it is in place before the
            // hole is touched; with it, button 2 stays locked.
            if (name == "Scene_Dock") LocalDataMgr.I.m_RankingData.NewSurvivePlanetFottun = 8;
        });
        var hole = World.Find<DockObjWarpHole>();
        World.Set(hole, "m_StarSystem", STAR_SYSTEM.Fottun);
        World.Touch(hole);
        World.Seconds(1f);

        // A locked button leaves the picker in Wait and the difficulty at SpaceTrucker.
        UiSelectDifficulty.I.PushWarpButton(2);
        Assert.True(UiSelectDifficulty.I.IsCurrentState(UiSelectDifficulty.State.Wait));
        Assert.Equal(DIFFICULTY.SpaceTrucker, GameArchive.I.CurrentDifficulty);

        // Coop is confirmed before the warp, so the run loads with IsCoop set, Fottun as the star
        // system and StarFighter as the difficulty.
        UiSelectDifficulty.I.PushCoopOkButton();
        UiSelectDifficulty.I.PushWarpButton(1);
        Assert.Equal("Scene_Main", UntilLoaded());
        Assert.Equal(MODE.Main, GameArchive.I.CurrentMode);
        Assert.Equal(STAR_SYSTEM.Fottun, GameArchive.I.CurrentStarSystem);
        Assert.Equal(DIFFICULTY.StarFighter, GameArchive.I.CurrentDifficulty);
        Assert.True(GameArchive.I.IsCoop);
    }

    [Theory]
    [InlineData("DockObjWarpZone", MODE.Zone, false)]
    [InlineData("DockObjVoyage", MODE.Voyage, false)]
    [InlineData("DockObjTerra", MODE.TowardsTerra, false)]
    [InlineData("DockObjBattle", MODE.Main, true)]
    public void EachGateSetsItsRunAndLeavesTheDock(string gate, MODE mode, bool battle)
    {
        World.StartInDock();
        PlayerControlerDock.I.GetPlayerTransf.position = new Vector3(1f, 0f, 0f);
        // The dock ship is moved to (1, 0, 0) first; the gate named by the case then receives a
        // default "Player" contact.
        World.Touch(World.Roots["Scene_Dock"].Single(root => root.name == gate).transform);

        // Every gate sends DockFlow to GoOut with StarFighter and no coop. Only DockObjBattle sets
        // IsBattle, and Terra also sets the long distance.
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.GoOut));
        Assert.Equal(mode, GameArchive.I.CurrentMode);
        Assert.Equal(DIFFICULTY.StarFighter, GameArchive.I.CurrentDifficulty);
        Assert.Equal(battle, GameArchive.I.IsBattle);
        Assert.False(GameArchive.I.IsCoop);
        if (mode == MODE.TowardsTerra) Assert.Equal(TERRA_DISTANCE.Long, GameArchive.I.CurrentTerraDistance);
    }

    [Fact]
    public void DuelSetupSavesTheNameRefusesUntilMoreThanTenUpgradesThenLoadsADuelRun()
    {
        World.StartInDock((name, roots) =>
        {
            if (name == "Scene_Dock") LocalDataMgr.I.m_GameData.m_UpgradeNum = 10;
        });
        DockFlow.I.PushDuel();
        World.Seconds(1f);
        World.Get<InputField>(UiDuelPrepare.I, "m_PlayerNameText").text = "Ace";
        // ChangedPlayerName runs after the field's text is written and stores the name under
        // PLAYER_NAME_KEY in PlayerPrefs.
        UiDuelPrepare.I.ChangedPlayerName();
        Assert.Equal("Ace", PlayerPrefs.GetString("PLAYER_NAME_KEY", ""));

        // With exactly ten upgrades the duel is refused and no battle is set.
        UiDuelPrepare.I.PushDuelButton();
        Assert.True(UiDuelPrepare.I.IsCurrentState(UiDuelPrepare.State.Wait));
        Assert.False(GameArchive.I.IsBattle);

        LocalDataMgr.I.m_GameData.m_UpgradeNum = 11;
        // CheckCanBattle runs after the count is raised to 11 and before the second press; the run
        // then loads as a battle carrying the name Ace.
        UiDuelPrepare.I.CheckCanBattle();
        UiDuelPrepare.I.PushDuelButton();
        Assert.Equal("Scene_Main", UntilLoaded());
        Assert.True(GameArchive.I.IsBattle);
        Assert.Equal(MODE.Main, GameArchive.I.CurrentMode);
        Assert.Equal(DIFFICULTY.StarFighter, GameArchive.I.CurrentDifficulty);
        Assert.Equal("Ace", GameArchive.I.PlayerName);
    }

    // Frames until the next scene is loaded (at most 5 seconds); its run is other tests' business.
    static string UntilLoaded()
    {
        // The loop ends as soon as the active scene is not Scene_Dock; if nothing loads within 300
        // frames it returns Scene_Dock and the caller's assertion fails.
        for (int i = 0; i < 300 && SceneManager.GetActiveScene().name == "Scene_Dock"; i++) World.Frames(1);
        return SceneManager.GetActiveScene().name;
    }
}
