/*
 * Checks the dock's state machine DockFlow. From Wait, each dock object or button moves it to its
 * panel's state and shows that panel, Escape opens Setting, closing it returns to Wait, and
 * RcvGoOut leads to Scene_Main. A second test expects every handler and Escape to be refused while
 * the dock is still in its Tutorial state. The third drives the debug panel: it pauses time and
 * adds 100000 cash, and DebugDeleteData returns to Scene_GameStart with cash, tutorial and frame
 * rate reset, which a restart on the same folder still shows.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DockFlowTests
{
    [Fact]
    public void DockWaitsOpensEachPanelOpensSettingOnEscapeAndGoesOutToMain()
    {
        World.StartInDock((name, roots) =>
        {
            // The sensor is given the Ship upgrade so touching it has an upgrade panel to open.
            if (name == "Scene_Dock") World.Set(World.Find<DockObjSensor>(roots), "m_Upgrade", UPGRADE.Ship);
        });
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Wait));

        var panels = new (Action open, DockFlow.State state, Func<bool> shown)[]
        {
            (() => World.Touch(World.Find<DockObjSensor>()), DockFlow.State.UpGrade, () => !UiUpgrade.I.IsCurrentState(UiUpgrade.State.None)),
            (() => World.Touch(World.Find<DockObjModuleCard>()), DockFlow.State.ModuleCard, () => !UiModuleCard.I.IsCurrentState(UiModuleCard.State.None)),
            (() => World.Touch(World.Find<DockObjSelectPalette>()), DockFlow.State.SelectPalatte, () => !UiSelectPalette.I.IsCurrentState(UiSelectPalette.State.None)),
            (() => World.Touch(World.Find<DockObjDeliveryWeapon>()), DockFlow.State.DeliveryWeapon, () => !UiDeliveryWeapon.I.IsCurrentState(UiDeliveryWeapon.State.None)),
            (() => World.Touch(World.Find<DockObjWarpHole>()), DockFlow.State.SelectDifficulty, () => !UiSelectDifficulty.I.IsCurrentState(UiSelectDifficulty.State.None)),
            (() => World.Touch(World.Find<RandomSupportObj>()), DockFlow.State.RandomSupport, () => !UiRandomSupport.I.IsCurrentState(UiRandomSupport.State.None)),
            (() => DockFlow.I.PushDuel(), DockFlow.State.DuelPrepare, () => !UiDuelPrepare.I.IsCurrentState(UiDuelPrepare.State.None)),
            (() => DockFlow.I.PushPurchaseButton(), DockFlow.State.Purchase, () => !UiPurchase.I.IsCurrentState(UiPurchase.State.None)),
        };
        // Each panel gets a second to show, then the state is forced back to Wait so the next one
        // can open.
        foreach (var (open, state, shown) in panels)
        {
            open();
            Assert.True(DockFlow.I.IsCurrentState(state), state.ToString());
            World.Seconds(1f);
            Assert.True(shown(), state + " panel");
            DockFlow.I.ChangeState(DockFlow.State.Wait);
        }

        StandIn.PressKey(KeyCode.Escape);
        // Escape is read in the next frame, so one frame is enough for Setting.
        World.Frames(1);
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Setting));
        World.Seconds(1f);
        SettingUI.I.CloseSettingPanel();
        World.Seconds(1f);
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Wait));
        Assert.Equal("", World.Errors());

        DockFlow.I.RcvGoOut();
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.GoOut));
        World.Seconds(2f);
        Assert.Equal("Scene_Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DockHandlersAndEscapeAreRefusedOutsideWait()
    {
        World.StartIn(SCENE.Dock);
        World.Frames(1);
        DockFlow.I.RcvDockObjSensor(UPGRADE.Ship, WEAPON_TYPE.None);
        DockFlow.I.RcvRandomSupport();
        DockFlow.I.RcvPalette();
        DockFlow.I.PushDuel();
        DockFlow.I.PushPurchaseButton();
        DockFlow.I.RcvSetting();
        DockFlow.I.RcvGoOut();
        StandIn.PressKey(KeyCode.Escape);
        World.Seconds(0.9f);
        // The dock is still in Tutorial, and no panel, setting or scene change has come from the
        // calls above.
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Tutorial));
        Assert.True(UiUpgrade.I.IsCurrentState(UiUpgrade.State.None));
        Assert.True(SettingUI.I.IsCurrentState(SettingUI.State.None));
        Assert.Equal("Scene_Dock", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DockDebugPanelAddsCashPausesTimeAndDeletesData()
    {
        string folder = World.StartInDock((name, roots) =>
        {
            if (name != "Scene_Dock") return;
            // m_CashText is replaced with a Text so the cash display can be read.
            World.Set(World.Find<DockFlow>(roots), "m_CashText", new GameObject("Cash").AddComponent<Text>());
        });
        var panel = World.Find<UiDockDebug>();
        panel.SwitchDebugPanel();
        Assert.Equal(0f, Time.timeScale);
        int cash = LocalDataMgr.I.m_GameData.m_Cash;
        panel.DebugAddMoney();
        Assert.Equal(cash + 100000, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal((cash + 100000).ToString(), World.Get<Text>(DockFlow.I, "m_CashText").text);
        panel.SwitchDebugPanel();
        Assert.Equal(1f, Time.timeScale);

        // The frame rate is changed before deleting, so the FPS_60 checks below test what
        // DebugDeleteData leaves behind.
        GameArchive.I.ChangeFPS();
        panel.SwitchDebugPanel();
        panel.DebugDeleteData();
        // Deleting while paused still puts timeScale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Scene_GameStart", SceneManager.GetActiveScene().name);
        Assert.Equal(cash, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.False(LocalDataMgr.I.m_TutorialData.m_TutoDock);
        Assert.Equal(FRAMERATE.FPS_60, GameArchive.I.CurrentTargetFps);

        // A restart on the same folder shows that the deletion was saved.
        World.StartIn(SCENE.GameStart, folder: folder);
        Assert.Equal(cash, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(FRAMERATE.FPS_60, GameArchive.I.CurrentTargetFps);
    }
}
