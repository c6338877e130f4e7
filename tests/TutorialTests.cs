/*
 * Checks the first-run tutorial in Scene_Main and the dock tutorial. It covers which page is
 * shown, when MainFlow or DockFlow takes over, and that each seen flag is written to the saved
 * TUTORIAL_DATA. Pages are read as GameObject fields of the tutorial UI.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static GameObject Page(string field) => World.Get<GameObject>(UiMainTutorial.I, field);

    [Fact]
    public void FirstRunShowsEachTutorialPageInOrderSavesTheFlagAndTheNextRunSkipsIt()
    {
        var pages = new[] { "m_TutoMainObj", "m_TutoControlObj", "m_TutoStageObj", "m_TutoPracticeObj" };
        string folder = World.StartIn(SCENE.Main);
        World.Until(MainFlow.State.Tutorial);
        // The tutorial pauses the game with a time scale of zero.
        Assert.Equal(0f, Time.timeScale);

        for (int i = 0; i < pages.Length; i++)
        {
            // Page i must be the only page shown, and MainFlow is already in Gaming while the last
            // page is up, but not before.
            for (int j = 0; j < pages.Length; j++) Assert.Equal(i == j, Page(pages[j]).activeSelf);
            Assert.Equal(i == pages.Length - 1, MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
            UiMainTutorial.I.PushOk();
        }
        Assert.False(Page("m_TutoPracticeObj").activeSelf);
        Assert.True(UiMainTutorial.I.IsCurrentState(UiMainTutorial.State.None));
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        Assert.True(LocalSaveData.LoadLocalData<TutorialData>(true, "TUTORIAL_DATA").m_TutoMain);

        // The rescue and treasure pages are opened by hand from the Tutorial state; OK hides each
        // one and returns to Gaming.
        foreach (var (page, field) in new[] { (UiMainTutorial.State.Rescue, "m_TutoRescue"), (UiMainTutorial.State.Treasure, "m_TutoTreasure") })
        {
            MainFlow.I.ChangeState(MainFlow.State.Tutorial);
            UiMainTutorial.I.OpenPanel(page);
            Assert.True(Page(field).activeSelf);
            UiMainTutorial.I.PushOk();
            Assert.False(Page(field).activeSelf);
            Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        }
        var saved = LocalSaveData.LoadLocalData<TutorialData>(true, "TUTORIAL_DATA");
        Assert.True(saved.m_TutoRescue && saved.m_TutoTreasure);
        Assert.Equal("", World.Errors());

        // Restarting on the same folder reads the saved flags, so after three seconds the run must
        // be in Gaming rather than held by the tutorial.
        World.StartIn(SCENE.Main, folder: folder);
        World.Seconds(3f);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
    }

    [Fact]
    public void DockTutorialShowsOnceItsOkSavesTheFlagAndHandsTheDockBack()
    {
        // A fresh data folder has no dock flag, so the dock tutorial shows on the first frame.
        World.StartIn(SCENE.Dock);
        World.Frames(1);
        var page = World.Get<GameObject>(UiTutoDock.I, "m_TutoDockObj");
        Assert.True(UiTutoDock.I.IsCurrentState(UiTutoDock.State.Dock));
        Assert.True(page.activeSelf);

        // OK hides the page, shows the first recommendation object and hands control back to
        // DockFlow's Wait; UiTutoDock itself reaches None one frame later.
        UiTutoDock.I.PushOk();
        Assert.False(page.activeSelf);
        Assert.True(World.Get<GameObject>(UiTutoDock.I, "m_FirstRecommendObj").activeSelf);
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Wait));
        Assert.True(LocalSaveData.LoadLocalData<TutorialData>(true, "TUTORIAL_DATA").m_TutoDock);
        World.Frames(1);
        Assert.True(UiTutoDock.I.IsCurrentState(UiTutoDock.State.None));
        Assert.Equal("", World.Errors());
    }
}
