/*
 * Follows a first launch from Scene_GameStart at 1.5 s to a Main-mode run on Maqula at
 * SpaceTrucker difficulty, then, once the dock tutorial is saved as done, expects the next launch
 * on the same data folder to reach Scene_Dock.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstLaunchGoesFromBootToATutorialRunAndLaterToTheDock()
    {
        string folder = World.Fresh();
        SceneManager.LoadScene(Scenes.Boot);
        World.Seconds(1.5f);
        Assert.Equal("Scene_GameStart", SceneManager.GetActiveScene().name);
        World.Seconds(2.5f);
        Assert.Equal("Scene_Main", SceneManager.GetActiveScene().name);
        Assert.Equal(MODE.Main, GameArchive.I.CurrentMode);
        Assert.Equal(STAR_SYSTEM.Maqula, GameArchive.I.CurrentStarSystem);
        Assert.Equal(DIFFICULTY.SpaceTrucker, GameArchive.I.CurrentDifficulty);

        LocalDataMgr.I.m_TutorialData.m_TutoDock = true;
        LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);
        // Reuses the folder returned above so the saved tutorial flag is read back.
        World.Fresh(folder);
        SceneManager.LoadScene(Scenes.Boot);
        World.Seconds(4f);
        Assert.Equal("Scene_Dock", SceneManager.GetActiveScene().name);
    }
}
