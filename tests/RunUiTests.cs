/*
 * Plays whole runs and checks the in-game UI: active module cards, buff meters, dropping weapons,
 * the pause menu, misses and revives, and upgrade modules. Each test starts a run with
 * World.StartRun, which can patch scene objects in a callback given each loading scene's name and
 * root objects. It then waits for the Gaming state with World.Until and drives singletons such as
 * MainFlow, MainManager and BuffMgr directly, advancing time with World.Seconds or World.Frames.
 * Private fields are read and written by name through World.Get and World.Set. Four of the seven
 * tests end by expecting World.Errors to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RunUiTests
{
    /// <summary>The card master's row for a card type (Scene_GameStart's inspector data).</summary>
    internal static ref ModuleParam Card(GameObject[] roots, MODULE_CARD_EFFECT type) =>
        ref World.Get<ModuleParam[]>(World.Find<ModuleCardMaster>(roots), "m_ModuleParams")[(int)type];

    static void OpenPause()
    {
        // The 1.5 s wait lets the pause panel settle; after the same wait, UiPause is in its Wait
        // state (checked in the pause-opening test), so its buttons can be pressed.
        MainFlow.I.PushPause();
        World.Seconds(1.5f);
    }

    [Fact]
    public void ActiveCardAppliesItsBuffWhilePlayingAndTheBuffRunsForItsTime()
    {
        World.StartRun((name, roots) =>
        {
            // Scene_GameStart loads before Scene_Main, so HeavyWeapon is already an active card
            // when the run's cards are built.
            if (name == "Scene_GameStart") Card(roots, MODULE_CARD_EFFECT.HeavyWeapon).isActiveCard = true;
            if (name != "Scene_Main") return;
            // The owned card and the active list are linked by ListId 1; the value 50 is what the
            // button's text shows and what sets the buff's size.
            LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Add(new ModuleCard { ListId = 1, ModuleCardTypeNo = (int)MODULE_CARD_EFFECT.HeavyWeapon, ModuleCardEffectValue = 50 });
            LocalDataMgr.I.m_ModuleCardData.m_SettingActiveModuleList.Add(1);
            // Without a meter template on BuffMgr, a started buff has nothing to show it.
            Meter(roots);
        });
        World.Until(MainFlow.State.Gaming);
        var card = World.Get<ActiveCardButton[]>(MainManager.I, "m_ActiveCardButtonArray")[0];
        Assert.Equal(MODULE_CARD_EFFECT.HeavyWeapon, card.m_Type);
        Assert.Equal("50", World.Get<Text>(card, "m_ValueText").text);

        // While paused, pressing the card does nothing, so m_Used stays false.
        OpenPause();
        card.PushButton();
        Assert.False(card.m_Used);
        UiPause.I.PushResume();
        // One second lets the resume finish before the card is pressed again.
        World.Seconds(1f);
        card.PushButton();
        Assert.True(card.m_Used);
        // A card value of 50 gives an attack rate of 1.5, that is 1 + 50 / 100.
        Assert.Equal(1.5f, BuffMgr.I.m_BuffAllWeaponAttackRate, 3);
        // Still 1.5 after 14.5 s but back to 1 one second later, so the buff ends between 14.5 and
        // 15.5 s after the press.
        World.Seconds(14.5f);
        Assert.Equal(1.5f, BuffMgr.I.m_BuffAllWeaponAttackRate, 3);
        World.Seconds(1f);
        Assert.Equal(1f, BuffMgr.I.m_BuffAllWeaponAttackRate, 3);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void EachRunningBuffShowsOnItsOwnMeterWithItsOwnLabel()
    {
        World.StartRun((name, roots) =>
        {
            if (name == "Scene_Main") Meter(roots);
        });
        World.Until(MainFlow.State.Gaming);
        // Muteki lasts only 1 s, so after the 1.2 s wait it has ended, and three buffs are running
        // once AllWeaponAttack starts.
        BuffMgr.I.GetBuff(BUFF_TYPE.Speed, BUFF_DEBUFF.Buff, 10, 3f);
        BuffMgr.I.GetBuff(BUFF_TYPE.Muteki, BUFF_DEBUFF.Buff, 0, 1f);
        BuffMgr.I.GetBuff(BUFF_TYPE.CounterEnemy, BUFF_DEBUFF.Buff, 0, 3f);
        World.Seconds(1.2f);
        BuffMgr.I.GetBuff(BUFF_TYPE.AllWeaponAttack, BUFF_DEBUFF.Buff, 50, 3f);
        // One frame lets the new buff's meter and label be set before they are read.
        World.Frames(1);

        var running = World.Get<List<BuffData>>(BuffMgr.I, "m_BuffList");
        var meters = World.Get<List<Image>>(BuffMgr.I, "m_BuffMaterImage");
        var labels = World.Get<List<Text>>(BuffMgr.I, "m_BuffMaterText");
        // BuffNo indexes both the meter and label lists, so distinct numbers mean each running
        // buff has its own slot.
        Assert.Equal(3, running.Select(buff => buff.BuffNo).Distinct().Count());
        foreach (var buff in running)
        {
            Assert.Equal(buff.BuffType.ToString(), labels[buff.BuffNo].text);
            Assert.True(meters[buff.BuffNo].gameObject.activeSelf);
        }
        // Four buffs were started but only three meters exist, matching the buffs running at one
        // time.
        Assert.Equal(3, meters.Count);
    }

    [Fact]
    public void DropSingleShotDropsTheSingleShotsOfLowestHpFirst()
    {
        World.StartRun();
        World.Until(MainFlow.State.Gaming);
        var equipped = World.Get<List<WeaponData>>(MainManager.I, "m_EquipedWeaponDataList");
        // Two SingleShots at hp 1, one at hp 2 and a DubbleShot at hp 3; only the SingleShots can
        // be dropped.
        var weapons = new[] { (WEAPON_TYPE.SingleShot, 1), (WEAPON_TYPE.SingleShot, 1), (WEAPON_TYPE.SingleShot, 2), (WEAPON_TYPE.DubbleShot, 3) }
            .Select(w =>
            {
                // Builds a GameObject named after the weapon type that carries a WeaponData.
                var data = Layout.Prefab(w.Item1.ToString(), typeof(WeaponData)).GetComponent<WeaponData>();
                data.m_WeaponType = w.Item1;
                data.m_Hp = w.Item2;
                return data;
            }).ToArray();
        equipped.AddRange(weapons);

        // Dropping 2 takes both hp-1 SingleShots, leaving the hp-2 SingleShot and the DubbleShot
        // in their original order.
        MainManager.I.DropSingleShot(2);
        Assert.Equal(new[] { weapons[2], weapons[3] }, equipped);
        // A dropped weapon is moved under StageMgr's weapon parent.
        Assert.Same(StageMgr.I.m_WeaponParent, weapons[1].transform.parent);
    }

    /// <summary>The buff meter prefab: a meter image with its label under it.</summary>
    static void Meter(GameObject[] roots)
    {
        var meter = Layout.Prefab("BuffMeter", typeof(Image));
        // The label is a child named "Name" with a Text; SetParent with false keeps its local
        // position and scale.
        var label = new GameObject("Name");
        label.AddComponent<Text>();
        label.transform.SetParent(meter.transform, false);
        // Assigns the template to the BuffMgr found among the scene's roots, before that scene's
        // objects start using it.
        World.Set(World.Find<BuffMgr>(roots), "m_MaterObjBase", meter);
    }

    [Fact]
    public void PauseStopsTimeThenResumeReplayAndQuitEachLeaveIt()
    {
        World.StartRun();
        World.Until(MainFlow.State.Gaming);
        OpenPause();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Pause));
        // Pause sets timeScale to 0, so the gaming timer is expected to stay frozen over the next
        // two seconds.
        Assert.Equal(0f, Time.timeScale);
        float played = GameArchive.I.m_GamingTimer;
        World.Seconds(2f);
        Assert.Equal(played, GameArchive.I.m_GamingTimer);

        UiPause.I.PushResume();
        World.Seconds(1f);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        // After resuming, time flows and the timer moves past the value saved at pause.
        Assert.True(GameArchive.I.m_GamingTimer > played);

        var run = MainFlow.I;
        OpenPause();
        // Replay reloads Scene_Main, giving a new MainFlow instance that begins in ChangingStage.
        UiPause.I.PushReplay();
        World.Seconds(2f);
        Assert.NotSame(run, MainFlow.I);
        Assert.Equal("Scene_Main", SceneManager.GetActiveScene().name);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.ChangingStage));

        // Three seconds let the new run leave ChangingStage before pausing to quit, which goes to
        // Scene_Dock.
        World.Seconds(3f);
        OpenPause();
        UiPause.I.PushQuit();
        World.Seconds(2f);
        Assert.Equal("Scene_Dock", SceneManager.GetActiveScene().name);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void PauseOpensOnlyWhilePlayingAndClosingRestoresTheGameSpeed()
    {
        World.StartRun((name, roots) =>
        {
            // One ChangeGameSpeed call sets the speed so play runs at timeScale 1.2.
            if (name == "Scene_Main") GameArchive.I.ChangeGameSpeed();
        });
        World.Until(MainFlow.State.Gaming);
        Assert.Equal(1.2f, Time.timeScale, 3);
        // Resume with no pause open is ignored and the run stays in Gaming.
        UiPause.I.PushResume();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        // Escape opens the pause within one frame, like PushPause.
        StandIn.PressKey(KeyCode.Escape);
        World.Frames(1);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Pause));
        // A second PushPause while paused does not close the pause; UiPause is in Wait after 1.5
        // s.
        MainFlow.I.PushPause();
        World.Seconds(1.5f);
        Assert.True(UiPause.I.IsCurrentState(UiPause.State.Wait));

        // Escape again closes the pause, and timeScale returns to the chosen 1.2, not to 1.
        StandIn.PressKey(KeyCode.Escape);
        World.Seconds(1f);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        Assert.Equal(1.2f, Time.timeScale, 3);

        // During a miss, PushPause does not open the pause: the flow stays in Miss and UiPause in
        // None.
        MainManager.I.RcvPlayerMiss();
        MainFlow.I.PushPause();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Miss));
        Assert.True(UiPause.I.IsCurrentState(UiPause.State.None));

        World.Seconds(5f);
        // With no lives left, a pause pressed just before the miss does not stop the run from
        // reaching Result.
        World.Set(MainManager.I, "m_PlayerRemain", 0);
        MainFlow.I.PushPause();
        MainManager.I.RcvPlayerMiss();
        World.Seconds(2f);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Result));
    }

    [Fact]
    public void AMissCostsALifeAndTheLastOffersOneReviveByAdThenTheResult()
    {
        World.StartRun();
        World.Until(MainFlow.State.Gaming);
        int lives = MainManager.I.PlayerRemain;
        // With auto-bomb on but bomb use sealed, the miss is expected to cost a life instead.
        World.Set(MainManager.I, "m_AutoBomb", true);
        BuffMgr.I.m_BuffSealedUseBomb = true;
        MainManager.I.RcvPlayerMiss();
        Assert.Equal(lives - 1, MainManager.I.PlayerRemain);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Miss));
        // The Miss state stops time, and three seconds later play resumes.
        Assert.Equal(0f, Time.timeScale);
        World.Seconds(3f);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));

        World.Set(MainManager.I, "m_CurrentStageNo", 3);
        // Each pass costs a life and waits 5 s so the Miss state ends before the next miss.
        while (MainManager.I.PlayerRemain > 0)
        {
            MainManager.I.RcvPlayerMiss();
            World.Seconds(5f);
        }
        int bombs = MainManager.I.BombNum;
        // A miss at zero lives offers a revive (WcallResurrect) instead of the result.
        MainManager.I.RcvPlayerMiss();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.WcallResurrect));
        World.Seconds(2.5f);
        UiResurrection.I.PushWatchAd();
        World.Seconds(3f);
        // Watching the ad resumes play with lives still at 0 and one more bomb.
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        Assert.Equal(0, MainManager.I.PlayerRemain);
        Assert.Equal(bombs + 1, MainManager.I.BombNum);

        int cash = LocalDataMgr.I.m_GameData.m_Cash;
        World.Set(MainManager.I, "m_Cash", 2000);
        World.Seconds(3f);
        // The revive is offered once; the next miss at zero lives goes straight to Result.
        MainManager.I.RcvPlayerMiss();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Result));
        World.Seconds(8f);
        Assert.Contains("AdMobReward: showing a rewarded ad", World.Log.ToString());
        // After the result's rewarded ad, the saved cash grows by the run's 2000 plus
        // GetAdBonus(2000).
        Assert.Equal(cash + 2000 + CommonDefine.GetAdBonus(2000), LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void AChosenUpgradeModuleRaisesTheWeaponItNames()
    {
        World.StartRun((name, roots) =>
        {
            if (name == "Scene_GameStart")
            {
                ref var param = ref Card(roots, MODULE_CARD_EFFECT.OneWeaponDamageRate);
                param.Type = MODULE_CARD_EFFECT.OneWeaponDamageRate;
                param.m_CanUpgradeModule = true;
                param.ValueForUpGrade = 30;
                // In the detail text, #ww# is replaced by the weapon name and #nn# by
                // ValueForUpGrade, so 30 shows as "<weapon name> +30%".
                param.DetailTextEn = param.DetailTextJp = "#ww# +#nn#%";
            }
        });
        World.Until(MainFlow.State.Gaming);
        UiUpgradeModule.I.AppearUpgradeModule();
        Assert.True(UiUpgradeModule.I.IsCurrentState(UiUpgradeModule.State.Select));
        var offered = World.Get<List<ModuleCard>>(UiUpgradeModule.I, "m_CurrentCardModuleList");
        int weapon = offered[1].WeaponNo;
        var shown = World.Get<UpgradeModuleButton[]>(UiUpgradeModule.I, "m_ModuleButton")[1].m_DetailText.text;
        Assert.Equal(CommonDefine.GetWeaponName((WEAPON_TYPE)weapon) + " +30%", shown);

        // Choosing button 1 raises only that weapon's damage rate to 1.3, that is 1 + 30 / 100;
        // every other rate stays 1.
        UiUpgradeModule.I.SelectedUpgradeModule(1);
        var rates = World.Get<float[]>(MainManager.I, "m_AllWeaponDamagesRate");
        for (int i = 0; i < rates.Length; i++) Assert.Equal(i == weapon ? 1.3f : 1f, rates[i], 3);
        Assert.True(UiUpgradeModule.I.IsCurrentState(UiUpgradeModule.State.None));
        // Once the panel is back in None, a further selection is ignored and the rate stays 1.3.
        UiUpgradeModule.I.SelectedUpgradeModule(0);
        Assert.Equal(1.3f, rates[weapon], 3);
        Assert.Equal("", World.Errors());
    }
}
