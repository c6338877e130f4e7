/*
 * Exercises the dock upgrade panel with hand-built UI rows: upgrading, unlocking and resetting
 * weapons, purchases refused for cash or level, and the upgrade counts that open the duel, Terra
 * and the zone. Setup runs through World.StartInDock's callback, which is called once for each
 * scene built. Cost tables are replaced in the Scene_GameStart call, where UpgradeMaster is found,
 * and rows are plugged into UiUpgrade in the Scene_Dock call. OpenAt then opens the panel through
 * the dock sensor, and results are read from LocalDataMgr, the saved files and the row's texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    [Fact]
    public void UpgradeFromTheSensorRaisesTheLevelTakesTheCostSavesAndRedrawsTheRow()
    {
        UpgradeWeaponSetter row = null;
        World.StartInDock((name, roots) =>
        {
            // The override has to happen in the Scene_GameStart call, since that scene holds
            // UpgradeMaster; the Scene_Dock call builds the row.
            if (name == "Scene_GameStart") World.Set(World.Find<UpgradeMaster>(), "m_ShipsRemain", Costs(0, 1200, 3000));
            if (name != "Scene_Dock") return;
            row = Row(UPGRADE.Ship, WEAPON_TYPE.None);
            World.Get<UpgradeWeaponUiData>(World.Find<UiUpgrade>(), "m_UpgradeShipSetter").m_UpgradeWeaponSetter = row;
        });
        OpenAt(UPGRADE.Ship, WEAPON_TYPE.None);
        // Three cost entries give two levels to buy. The cost shown is the next entry: 1200 at
        // level 0, then 3000 at level 1, and at level 2 the text reads MAX and the button is
        // hidden.
        Assert.Equal("Lv.0/2", Element(row, 0).m_LvText.text);
        Assert.Equal("1200", Element(row, 0).m_CostText.text);

        // One purchase raises RemainLv to 1, takes 1200 from the starting 15000 cash and counts
        // one upgrade. Both UPGRADE_DATA and GAME_DATA must already hold the new values on disk.
        Element(row, 0).m_UpgradeButton.PushedUpgrade();
        Assert.Equal(1, LocalDataMgr.I.m_UpgradeData.RemainLv);
        Assert.Equal(15000 - 1200, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(1, LocalDataMgr.I.m_GameData.m_UpgradeNum);
        Assert.Equal(1, LocalSaveData.LoadLocalData<UpgradeData>(true, "UPGRADE_DATA").RemainLv);
        Assert.Equal(15000 - 1200, LocalSaveData.LoadLocalData<GameData>(true, "GAME_DATA").m_Cash);
        Assert.Equal("Lv.1/2", Element(row, 0).m_LvText.text);
        Assert.Equal("3000", Element(row, 0).m_CostText.text);

        Element(row, 0).m_UpgradeButton.PushedUpgrade();
        Assert.Equal("Lv.2/2", Element(row, 0).m_LvText.text);
        Assert.Equal("MAX", Element(row, 0).m_CostText.text);
        Assert.False(Element(row, 0).m_UpgradeButton.gameObject.activeSelf);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void UnlockBuysAWeaponAndResetLocksItAgain()
    {
        UpgradeWeaponSetter row = null;
        World.StartInDock((name, roots) =>
        {
            if (name != "Scene_Dock") return;
            row = Row(UPGRADE.Weapon, WEAPON_TYPE.Laser);
            World.Get<UpgradeWeaponUiData[]>(World.Find<UiUpgrade>(), "m_UpgradeWeaponUiSetter")[(int)WEAPON_TYPE.Laser].m_UpgradeWeaponSetter = row;
        });
        // The laser's unlock price comes from entry 1 of its appearance-rate table, set here to
        // 2500 after the dock has loaded but before the panel opens.
        World.Get<UpGradeValueAndCostWeapon>(UpgradeMaster.I, "m_WeaponLaser").m_AppearRate[1].Cost = 2500;
        OpenAt(UPGRADE.Weapon, WEAPON_TYPE.Laser);
        Assert.Equal("2500", World.Get<Text>(UiUpgrade.I, "m_UnlockCostText").text);

        // Unlocking sets the appearance-rate level to 1, charges 2500, and shows the row with
        // Lv.1/5; the panel is back in Wait after a second.
        UiUpgrade.I.PushUnlock();
        World.Seconds(1f);
        Assert.True(UiUpgrade.I.IsCurrentState(UiUpgrade.State.Wait));
        Assert.Equal(1, LocalSaveData.LoadLocalData<UpgradeData>(true, "UPGRADE_DATA").m_LaserData.AppearanceRateLv);
        Assert.Equal(15000 - 2500, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.True(row.gameObject.activeSelf);
        Assert.Equal("Lv.1/5", Element(row, 0).m_LvText.text);

        // Reset takes two presses, the row's button and then the panel's confirm, and brings the
        // level back to 0 both in the saved data and on the row.
        World.Get<ResetAndLockButton>(row, "m_ResetAndLockButton").PushResetAndLock();
        UiUpgrade.I.PushDicideReset();
        World.Seconds(1f);
        Assert.Equal(0, LocalSaveData.LoadLocalData<UpgradeData>(true, "UPGRADE_DATA").m_LaserData.AppearanceRateLv);
        Assert.Equal("Lv.0/5", Element(row, 0).m_LvText.text);
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Wait));
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void UpgradeCountOpensTheDuelAfterTenTerraAtFifteenAndTheZoneAtThirty()
    {
        World.StartInDock((name, roots) =>
        {
            if (name != "Scene_Dock") return;
            // The count is set in the Scene_Dock callback, and each successful UpgradeRemain
            // counts one more. So 10 becomes 11 and the button reads DUEL!!, 14 becomes 15 and
            // Terra's trigger turns on, and 29 becomes 30 and the zone's trigger turns on.
            LocalDataMgr.I.m_GameData.m_UpgradeNum = 10;
        });
        var terra = World.Get<Collider2D>(World.Find<DockObjTerra>(), "m_TriggerColl");
        var zone = World.Get<Collider2D>(World.Find<UnlockZone>(), "m_TriggerColl");
        var duel = World.Get<Text>(UiDuelPrepare.I, "m_ButtonText");
        OpenAt(UPGRADE.Ship, WEAPON_TYPE.None);
        Assert.NotEqual("DUEL!!", duel.text);
        Assert.False(terra.enabled);

        UpgradeRemain();
        Assert.Equal("DUEL!!", duel.text);
        LocalDataMgr.I.m_GameData.m_UpgradeNum = 14;
        UpgradeRemain();
        Assert.True(terra.enabled);
        Assert.False(zone.enabled);
        LocalDataMgr.I.m_GameData.m_UpgradeNum = 29;
        UpgradeRemain();
        Assert.True(zone.enabled);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void UpgradeAndUnlockRefuseWithTooLittleCashAndUpgradeRefusesAtTheTopLevel()
    {
        World.StartInDock((name, roots) =>
        {
            // Ship costs of 0 and 300 against 299 cash leave both the unlock and the upgrade one
            // short, so nothing is bought and the cash stays at 299.
            if (name == "Scene_GameStart") World.Set(World.Find<UpgradeMaster>(), "m_ShipsRemain", Costs(0, 300));
            if (name != "Scene_Dock") return;
            LocalDataMgr.I.m_GameData.m_Cash = 299;
        });
        OpenAt(UPGRADE.Weapon, WEAPON_TYPE.Laser);
        UiUpgrade.I.PushUnlock();
        Assert.True(UiUpgrade.I.IsCurrentState(UiUpgrade.State.Wait));
        Assert.Equal(0, LocalDataMgr.I.m_UpgradeData.m_LaserData.AppearanceRateLv);
        UpgradeRemain();
        Assert.Equal(0, LocalDataMgr.I.m_UpgradeData.RemainLv);
        Assert.Equal(299, LocalDataMgr.I.m_GameData.m_Cash);

        // With RemainLv at 1 the two-entry table is at its top level, so even with 1000 cash the
        // upgrade is refused and the count stays 0.
        LocalDataMgr.I.m_UpgradeData.RemainLv = 1;
        LocalDataMgr.I.m_GameData.m_Cash = 1000;
        UpgradeRemain();
        Assert.Equal(1, LocalDataMgr.I.m_UpgradeData.RemainLv);
        Assert.Equal(1000, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(0, LocalDataMgr.I.m_GameData.m_UpgradeNum);
        Assert.Equal("", World.Errors());
    }

    static void OpenAt(UPGRADE upgrade, WEAPON_TYPE weapon)
    {
        // Sets the sensor's upgrade kind and weapon, opens the panel with a default "Player"
        // contact, and waits a second for it to reach Wait.
        var sensor = World.Find<DockObjSensor>();
        World.Set(sensor, "m_Upgrade", upgrade);
        World.Set(sensor, "m_WeaponType", weapon);
        World.Touch(sensor);
        World.Seconds(1f);
        Assert.True(UiUpgrade.I.IsCurrentState(UiUpgrade.State.Wait));
    }

    /// <summary>
    /// Bypasses the row's buttons and calls RcvUpGrade directly for the ship's Remain upgrade on
    /// element 0.
    /// </summary>
    static void UpgradeRemain() =>
        UiUpgrade.I.RcvUpGrade(UPGRADE.Ship, WEAPON_TYPE.None, 0, UPGRADE_SHIP.Remain, UPGRADE_BOMB.None);

    static UpGradeValueAndCost[] Costs(params int[] costs)
    {
        // Only Cost is filled in, and entry 0 is level 0, so Costs(0, 1200, 3000) gives two levels
        // to buy.
        var rows = new UpGradeValueAndCost[costs.Length];
        for (int i = 0; i < costs.Length; i++) rows[i] = new UpGradeValueAndCost { Cost = costs[i] };
        return rows;
    }

    static UpgradeWeaponSetter.ElementUi Element(UpgradeWeaponSetter row, int i) =>
        World.Get<UpgradeWeaponSetter.ElementUi[]>(row, "m_Elements")[i];

    // An upgrade row as the scene holds it: three elements with their texts and buttons, and the reset button.
    static UpgradeWeaponSetter Row(UPGRADE upgrade, WEAPON_TYPE weapon)
    {
        var row = new GameObject("Row").AddComponent<UpgradeWeaponSetter>();
        // The row is parented under UiUpgrade's object, so it sits in the dock scene's tree beside
        // the panel.
        row.transform.SetParent(World.Find<UiUpgrade>().transform, false);
        var elements = new UpgradeWeaponSetter.ElementUi[3];
        for (int i = 0; i < elements.Length; i++)
        {
            var button = new GameObject("Button" + i).AddComponent<UpgradeButton>();
            button.transform.SetParent(row.transform, false);
            World.Set(button, "m_UpgradeType", upgrade);
            World.Set(button, "m_WeaponType", weapon);
            World.Set(button, "m_UpgradeElementNo", i);
            // Ship buttons get UPGRADE_SHIP value i + 1, so element 0 has 1 and element 2 has 3;
            // weapon buttons leave it unset.
            if (upgrade == UPGRADE.Ship) World.Set(button, "m_UpgradeShipType", (UPGRADE_SHIP)(i + 1));
            elements[i] = new UpgradeWeaponSetter.ElementUi
            {
                m_LvText = new GameObject("Lv" + i).AddComponent<Text>(),
                m_CostText = new GameObject("Cost" + i).AddComponent<Text>(),
                m_UpgradeButton = button,
            };
        }
        // The reset button carries only the weapon type; the row points at it through
        // m_ResetAndLockButton, which is how the unlock test finds and presses it.
        var reset = new GameObject("Reset").AddComponent<ResetAndLockButton>();
        reset.transform.SetParent(row.transform, false);
        World.Set(reset, "m_WeaponType", weapon);
        World.Set(row, "m_UpgradeType", upgrade);
        World.Set(row, "m_WeaponType", weapon);
        World.Set(row, "m_Elements", elements);
        World.Set(row, "m_ResetAndLockButton", reset);
        return row;
    }
}
