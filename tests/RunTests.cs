/*
 * Plays main, zone, voyage and Terra runs on shortened stage data. It checks stage changes, when a
 * run ends, each mode's stage title and timer, and the debug panel. Start, also used by
 * OnlineTests, rewrites the main scene's stage and enemy tables when "Scene_Main" loads. It then
 * passes the roots to an optional inspector for extra setup. Tests wait for MainFlow states with
 * World.Until or advance time with World.Seconds.
 */
using System;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void MainRunWarpsToStageOneThenTheStageTimerWarpsToStageTwo()
    {
        // A run opens in ChangingStage while it moves to stage 1.
        Start(MODE.Main);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.ChangingStage));

        World.Until(MainFlow.State.Gaming);
        Assert.Equal(1, MainManager.I.CurrentStageNo);
        Assert.Equal("Planet 1", MainBinder.I.m_ZoneText.text);
        // Stage 1 uses array entry 1, whose timer is 1 + 2 = 3 seconds; stage 2 gets 4.
        Assert.Equal(3f, MainManager.I.StageTimer, 1);

        // Waiting past the 3-second timer moves to stage 2 through ChangingStage.
        World.Seconds(3.1f);
        Assert.Equal(2, MainManager.I.CurrentStageNo);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.ChangingStage));
        World.Until(MainFlow.State.Gaming);
        Assert.Equal("Planet 2", MainBinder.I.m_ZoneText.text);
        Assert.Equal(4f, MainManager.I.StageTimer, 1);
        Assert.Equal("", World.Errors());
    }

    /// <summary>
    /// Setting the stage number and a 0.1-second timer forces the next stage. On SpaceTrucker,
    /// reaching stage 16 ends the run, and on StarFighter the run goes on after 15 but ends after
    /// 25. Zone keeps going after 25, and in every case the player is still alive.
    /// </summary>
    [Theory]
    [InlineData(MODE.Main, DIFFICULTY.SpaceTrucker, 15, MainFlow.State.Result)]
    [InlineData(MODE.Main, DIFFICULTY.StarFighter, 15, MainFlow.State.Gaming)]
    [InlineData(MODE.Main, DIFFICULTY.StarFighter, 25, MainFlow.State.Result)]
    [InlineData(MODE.Zone, DIFFICULTY.StarFighter, 25, MainFlow.State.Gaming)]
    public void TheRunEndsAfterTheLastStageOfItsDifficultyAndZoneGoesOn(MODE mode, DIFFICULTY difficulty, int stage, MainFlow.State after)
    {
        Start(mode, difficulty);
        World.Until(MainFlow.State.Gaming);
        World.Set(MainManager.I, "m_CurrentStageNo", stage);
        World.Set(MainManager.I, "m_StageTimer", 0.1f);

        World.Until(MainFlow.State.ChangingStage);
        World.Until(after);
        Assert.Equal(stage + 1, MainManager.I.CurrentStageNo);
        Assert.False(MainManager.I.IsPlayerDeath);
    }

    [Theory]
    [InlineData(MODE.Zone, 30f, "Planet 1")]
    [InlineData(MODE.Voyage, 99f, "Take a Voyage")]
    [InlineData(MODE.TowardsTerra, 99f, "Towards Terra")]
    public void ZoneVoyageAndTerraEachSetTheirStage(MODE mode, float timer, string title)
    {
        // Zone's 30-second timer differs from the 3 seconds the rewritten main arrays give stage
        // 1.
        Start(mode);
        World.Until(MainFlow.State.Gaming);
        Assert.Equal(mode, GameArchive.I.CurrentMode);
        Assert.Equal(timer, StageMgr.I.GetCurrentStageData.Timer);
        Assert.Equal(title, MainBinder.I.m_ZoneText.text);
        World.Seconds(1f);
        Assert.Equal(1, MainManager.I.CurrentStageNo);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void MainDebugPanelSwitchesApply()
    {
        Start(MODE.Main, DIFFICULTY.StarFighter);
        World.Until(MainFlow.State.Gaming);
        var debug = World.Find<UiMainDebug>();
        var panel = World.Get<GameObject>(debug, "m_MainPanel");

        // Opening the debug panel sets timeScale to 0, and closing it restores 1.
        debug.SwitchDebugPanel();
        Assert.True(panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        debug.SwitchDebugPanel();
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        int remain = MainManager.I.PlayerRemain;
        // Adding a ship shows remain + 1 in the HP text.
        debug.SendDebugAddRemain();
        Assert.Equal((remain + 1).ToString(), MainBinder.I.m_PlayerHp.text);

        // Invincibility hides the weak marker and makes a miss cost no ship, so the run stays in
        // Gaming.
        debug.PushMuteki();
        Assert.False(World.Get<GameObject>(debug, "m_PlayerWeak").activeSelf);
        MainManager.I.RcvPlayerMiss();
        Assert.Equal(remain + 1, MainManager.I.PlayerRemain);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));

        // The no-death-enemy switch drops laser damage to 0.
        debug.PushNoDeathEnemy();
        Assert.Equal(0, MainManager.I.GetWeaponsDamage(WEAPON_TYPE.Laser));

        // With the times-100 switch, a pickup worth 1 adds 100 cash.
        debug.SendDebugMoneyx100();
        MainManager.I.GetMoney(1, new GameObject("Coin").AddComponent<CircleCollider2D>());
        Assert.Equal(100, MainManager.I.Cash);

        // Hiding the debug button sets its canvas alpha to 0.
        debug.UnVisibleDebugButton();
        Assert.Equal(0f, World.Get<CanvasGroup>(debug, "m_DebugButtonCanves").alpha);
    }

    /// <summary>
    /// A fresh run of this mode past the tutorials, on test stage data: stage n of the fixed
    /// arrays lasts n + 2 seconds, Voyage and Terra stages 99; every enemy has a pool of one.
    /// Returns the data folder.
    /// </summary>
    internal static string Start(MODE mode, DIFFICULTY? difficulty = null, Action<GameObject[]> inspector = null)
    {
        return World.StartRun((name, roots) =>
        {
            if (name != "Scene_Main") return;
            GameArchive.I.SetMode(mode);
            if (difficulty.HasValue) GameArchive.I.SetDifficulty(difficulty.Value);

            var stage = World.Find<StageMgr>(roots);
            // Voyage stages get 99 seconds and main stages index + 2, and every stage's enemy
            // groups are emptied.
            foreach (var field in new[] { "m_StageDataArray", "m_StageDataArrayMorneseala", "m_VoyageStageData" })
            {
                var data = World.Get<StageData[]>(stage, field);
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].Timer = field == "m_VoyageStageData" ? 99 : i + 2;
                    data[i].m_EnemyGroups = new EnemyGroupData[0];
                }
            }
            // Each enemy entry gets number i, a pool of one and a prefab named "Enemy" + i
            // carrying that number. The duel test finds a pushed enemy at pool slot 0 through this
            // setup.
            var enemies = World.Get<EnemyData[]>(World.Find<EnemyMgr>(roots), "m_EnemyData");
            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].m_EnemyNo = (EnemyNo)i;
                enemies[i].m_CanPoolNum = 1;
                enemies[i].m_EnemyPrefab = Layout.Prefab("Enemy" + i, typeof(EnemyCommonParam));
                enemies[i].m_EnemyPrefab.GetComponent<EnemyCommonParam>().MyEnmeyNo = (EnemyNo)i;
            }
            // The inspector runs after these tables are rewritten, so it can override them.
            inspector?.Invoke(roots);
        });
    }
}
