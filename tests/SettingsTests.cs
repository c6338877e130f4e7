/*
 * Drives the settings panel in the dock. OpenSettings starts in the dock, gives SettingUI new
 * sliders and texts, and opens the panel through DockFlow.RcvSetting. Tests press the panel's
 * buttons and check its labels and the values in GameArchive and SoundMgr, then either save, which
 * reloads the dock, or cancel. Restarting in the same folder shows what was kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    /// <summary>The dock after the tutorial, with the settings panel's own sliders and texts; the panel is open.</summary>
    static string OpenSettings()
    {
        string folder = World.StartInDock((name, roots) =>
        {
            if (name != "Scene_Dock") return;
            // Each slider and text field of the scene's SettingUI gets a new control before the
            // scene uses it, so the tests can set and read them through Field.
            var ui = World.Find<SettingUI>(roots);
            foreach (var field in new[] { "m_BgmSlider", "m_SeSlider", "m_LeftStickSizeSlider", "m_RightStickSizeSlider" })
            {
                World.Set(ui, field, new GameObject(field).AddComponent<Slider>());
            }
            foreach (var field in new[] { "m_FpsButtonText", "m_LanguageButtonText", "m_VibrateText" })
            {
                World.Set(ui, field, new GameObject(field).AddComponent<Text>());
            }
        });
        DockFlow.I.RcvSetting();
        // One second lets the panel open before its buttons are pressed.
        World.Seconds(1f);
        return folder;
    }

    /// <summary>
    /// Reads a private field, by name, from the current SettingUI.
    /// </summary>
    static T Field<T>(string name) => World.Get<T>(SettingUI.I, name);

    [Fact]
    public void SettingsChosenInTheDockAreSavedAndLoadedOnTheNextStart()
    {
        string folder = OpenSettings();
        var ui = SettingUI.I;
        // The labels start at 60 FPS and English.
        Assert.Equal("FPS : 60", Field<Text>("m_FpsButtonText").text);
        Assert.Equal("English", Field<Text>("m_LanguageButtonText").text);

        ui.PushFpsButton();
        ui.PushQuality();
        ui.PushedLanguageButton();
        ui.ChangeViewButton();
        ui.ChangeVibrate();
        // Each button is pressed once; the saved results are checked after the restart.
        ui.PushStick();
        ui.ChangeSppedSetting();
        Assert.Equal("FPS : 30", Field<Text>("m_FpsButtonText").text);
        Assert.Equal("Japanese", Field<Text>("m_LanguageButtonText").text);
        // With Japanese chosen, the vibration label is shown in Japanese.
        Assert.Equal("振動 : Off", Field<Text>("m_VibrateText").text);

        ui.PushMoveControler();
        World.Seconds(0.5f);
        // The stick positions are set while the move-controller screen is open.
        Field<RectTransform>("m_LeftStickRectTransf").anchoredPosition = new Vector2(250, 400);
        Field<RectTransform>("m_RightStickRectTransf").anchoredPosition = new Vector2(-260, 410);
        Field<Slider>("m_LeftStickSizeSlider").value = 1.4f;
        ui.ChangeStickSize(0);
        Field<Slider>("m_RightStickSizeSlider").value = 1.25f;
        ui.ChangeStickSize(1);
        // A right size of 1.25 gives a distance of 93.75, that is 75 × 1.25.
        Assert.Equal(93.75f, World.Get<TouchController>(DockFlow.I, "m_RightTouch").m_CurrentDistanceMax);
        // The size 1.02 set here loads back as 1.
        Field<Slider>("m_RightStickSizeSlider").value = 1.02f;
        ui.ChangeStickSize(1);
        ui.PushOkMoveControler();
        World.Seconds(0.5f);
        // OK copies the left stick's position to the dock's fixed base.
        Assert.Equal(new Vector2(250, 400), World.Get<RectTransform>(DockFlow.I, "m_LeftFixityBasPosRect").anchoredPosition);

        Field<Slider>("m_BgmSlider").value = 0f;
        // A BGM slider at 0 is stored as volume 1, and an SE slider at 0.2 as 20.
        ui.ChangedBgmVolByUser();
        Field<Slider>("m_SeSlider").value = 0.2f;
        ui.ChangedSeVolByUser();
        var flow = DockFlow.I;
        ui.SaveSettingData();
        // Saving reloads the dock: the loop waits up to 300 frames for a new DockFlow, then one
        // more frame before checking its state.
        for (int i = 0; i < 300 && DockFlow.I == flow; i++) World.Frames(1);
        World.Frames(1);
        Assert.Equal("Scene_Dock", SceneManager.GetActiveScene().name);
        Assert.NotSame(flow, DockFlow.I);
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Wait));
        Assert.Equal("", World.Errors());

        World.StartIn(SCENE.Dock, folder: folder);
        var archive = GameArchive.I;
        // After the restart every choice is back: 30 FPS, low quality, Japanese, view 2, no
        // vibration, fixed sticks, speed 1.2 and the stick positions and sizes.
        Assert.Equal(FRAMERATE.FPS_30, archive.CurrentTargetFps);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(QUALITY.Low, archive.CurrentQuality);
        Assert.True(archive.RegionIsJapan());
        Assert.Equal(2, archive.m_ViewNo);
        Assert.False(archive.IsVibrate);
        Assert.True(archive.FixedStick);
        Assert.Equal(1.2f, archive.CurrentGameSpeedSetting);
        Assert.Equal(new Vector2(250, 400), archive.m_LeftStickAnchor);
        Assert.Equal(new Vector2(-260, 410), archive.m_RigntStickAnchor);
        Assert.Equal(1.4f, archive.StickSizeLeft);
        Assert.Equal(1f, archive.StickSizeRight);
        Assert.Equal(1, SoundMgr.I.m_BgmUserVol);
        Assert.Equal(20, SoundMgr.I.m_SeUserVol);
    }

    [Fact]
    public void CancelledSettingsRestoreTheVolumesAndKeepTheDock()
    {
        string folder = OpenSettings();
        var ui = SettingUI.I;
        Field<Slider>("m_BgmSlider").value = 0.3f;
        ui.ChangedBgmVolByUser();
        Field<Slider>("m_SeSlider").value = 0.2f;
        ui.ChangedSeVolByUser();
        Assert.Equal(30, SoundMgr.I.m_BgmUserVol);

        // Cancel puts both volumes back to 100 and the BGM slider back to 1.
        ui.CancelSetting();
        Assert.Equal(100, SoundMgr.I.m_BgmUserVol);
        Assert.Equal(100, SoundMgr.I.m_SeUserVol);
        Assert.Equal(1f, Field<Slider>("m_BgmSlider").value);
        var flow = DockFlow.I;
        World.Seconds(1f);
        Assert.True(flow.IsCurrentState(DockFlow.State.Wait));
        // Cancel does not reload the dock: the same DockFlow returns to Wait.
        Assert.Same(flow, DockFlow.I);

        // Nothing was saved, so a restart still has volume 100.
        World.StartIn(SCENE.Dock, folder: folder);
        Assert.Equal(100, SoundMgr.I.m_BgmUserVol);
        Assert.Equal(100, SoundMgr.I.m_SeUserVol);
    }

    [Fact]
    public void SettingButtonsCycleTheirValuesAndAreIgnoredWhileTheSettingsAreClosed()
    {
        OpenSettings();
        var ui = SettingUI.I;
        var speeds = new float[3];
        var views = new int[3];
        for (int i = 0; i < 3; i++)
        {
            ui.ChangeSppedSetting();
            speeds[i] = GameArchive.I.CurrentGameSpeedSetting;
            ui.ChangeViewButton();
            views[i] = GameArchive.I.m_ViewNo;
        }
        // Speed cycles 1.2, 0.9, 1, and the view switches between 2 and 0.
        Assert.Equal(new[] { 1.2f, 0.9f, 1f }, speeds);
        Assert.Equal(new[] { 2, 0, 2 }, views);

        // With the panel closed, the buttons below change nothing: 60 FPS, speed 1 and vibration
        // on remain.
        ui.CloseSettingPanel();
        World.Seconds(1f);
        ui.PushFpsButton();
        ui.ChangeSppedSetting();
        ui.ChangeVibrate();
        Assert.Equal(FRAMERATE.FPS_60, GameArchive.I.CurrentTargetFps);
        Assert.Equal(1f, GameArchive.I.CurrentGameSpeedSetting);
        Assert.True(GameArchive.I.IsVibrate);
    }
}
