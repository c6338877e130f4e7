/*
 * Runs duel and co-op games with PhotonStandIn playing the other side. It opens rooms, makes
 * players join and leave, delivers RPCs, and records every RPC this client sends in SentRpcs. The
 * tests follow MainFlow states, room properties, saved ratings and result text. Start builds each
 * run on RunTests.Start, adding enemy buttons, enemy groups and the other player's prefab, and
 * Sent returns the arguments of the latest RPC with a given method. Duel tests check rating
 * changes by rating gap and their bounds. Co-op tests cover a host whose partner joins and leaves,
 * a host pausing while alone, and a guest that follows the host's stage until the host is lost.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
    [Fact]
    public void DuelOpensARoomStartsWhenTheOpponentJoinsTradesRpcsAndEnemiesAndAWinRaisesTheRating()
    {
        // With no room open, this client creates one, becomes master client and waits in
        // BattleWait.
        string folder = Start(true);
        World.Frames(3);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.BattleWait));
        Assert.False(MainBinder.I.m_ConnectingTextObj.activeSelf);

        // The opponent's join closes the room and sends this player's rating, 1500 on a fresh
        // save, as the first RcvOtherRating argument.
        PhotonStandIn.OtherPlayerJoins();
        World.Frames(1);
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.Equal(BATTLE_RESULT.NotYetResult, MainManager.I.m_BattleResult);
        Assert.Equal(1500, Sent("RcvOtherRating")[0]);
        // Delivering the opponent's rating of 1700 lets the duel reach Gaming.
        PhotonStandIn.DeliverRpc("RcvOtherRating", 1700, 3f, 2f);
        World.Until(MainFlow.State.Gaming);
        PhotonStandIn.DeliverRpc("RcvPlayerName", "Rival", 1700);
        Assert.Equal("Rival: 1700", MainBinder.I.m_DuelistNameText.text);

        var buttons = World.Get<EnemyButton[]>(MainManager.I, "m_EnemyButtonArray");
        var filled = buttons.Where(button => button.m_HaveEnemy == 2).ToArray();
        Assert.Equal(2, filled.Length);
        // Exactly two buttons start filled with m_HaveEnemy 2, and pushing one sends its index, 2
        // and false to the opponent.
        filled[0].PushedEnemyButton();
        Assert.Equal(new object[] { Array.IndexOf(buttons, filled[0]), 2, false }, Sent("RcvOtherPlayerPushEnemyButton"));
        // A second push before the cooldown ends is ignored: that button stays filled and only one
        // push RPC exists. After 3.1 seconds the buttons work again.
        filled[1].PushedEnemyButton();
        Assert.Equal(2, filled[1].m_HaveEnemy);
        Assert.Single(PhotonStandIn.SentRpcs, rpc => rpc.Method == "RcvOtherPlayerPushEnemyButton");
        World.Seconds(3.1f);
        Assert.True(MainManager.I.m_CanUseEnemyButton);

        // The opponent's push activates the first pooled enemy of that number on this side.
        PhotonStandIn.DeliverRpc("RcvOtherPlayerPushEnemyButton", (int)EnemyNo.ZakoMove, 1, false);
        Assert.True(World.Get<EnemyData[]>(EnemyMgr.I, "m_EnemyData")[(int)EnemyNo.ZakoMove].m_PoolObjs[0].activeSelf);

        // The opponent's death ends the duel as a win. Rated 1500 against 1700, the player gains
        // 24, shown as "R: 1524 (+24)".
        PhotonStandIn.DeliverRpc("RcvOtherPlayerDeath");
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Result));
        Assert.Equal("R: 1524 (+24)", World.Get<Text>(UiResult.I, "m_ScoreResultText").text);
        Assert.Equal("", World.Errors());

        // Restarting at game start from the saved folder shows that the rating and a win count of
        // 1 were written.
        World.StartIn(SCENE.GameStart, null, folder);
        Assert.Equal(1524, LocalDataMgr.I.m_RankingData.m_DuelRating);
        Assert.Equal(1, LocalDataMgr.I.m_GameData.m_WinCount);
    }

    /// <summary>
    /// Traced cases: 2500 beating 1000 when the opponent leaves gains 1, and 1700 losing to 1500
    /// loses 24. 2500 losing to 1000 loses 50, while a rating of 1 losing to 2000 stays 1 and the
    /// text shows no change.
    /// </summary>
    [Theory]
    [InlineData(2500, 1000, "leaves", 2501, "R: 2501 (+1)")]
    [InlineData(1700, 1500, "lose", 1676, "R: 1676 (-24)")]
    [InlineData(2500, 1000, "lose", 2450, "R: 2450 (-50)")]
    [InlineData(1, 2000, "lose", 1, "R: 1")]
    public void TheDuelRatingMovesByTheRatingGapWithinItsLimits(int mine, int other, string end, int rating, string shown)
    {
        Start(true, roots => LocalDataMgr.I.m_RankingData.m_DuelRating = mine);
        World.Frames(3);
        PhotonStandIn.OtherPlayerJoins();
        World.Frames(1);
        PhotonStandIn.DeliverRpc("RcvOtherRating", other, 1f, 1f);
        World.Until(MainFlow.State.Gaming);

        // A loss is forced by emptying the remaining ships and calling a miss, which must send
        // RcvOtherPlayerDeath. The opponent leaving counts as a win.
        if (end == "leaves") PhotonStandIn.OtherPlayerLeaves();
        if (end == "lose")
        {
            World.Set(MainManager.I, "m_PlayerRemain", 0);
            MainManager.I.RcvPlayerMiss();
            Assert.NotNull(Sent("RcvOtherPlayerDeath"));
        }
        World.Until(MainFlow.State.Result);
        Assert.Equal(end == "lose" ? BATTLE_RESULT.Lose : BATTLE_RESULT.Win, MainManager.I.m_BattleResult);
        Assert.Equal(rating, LocalDataMgr.I.m_RankingData.m_DuelRating);
        Assert.Equal(shown, World.Get<Text>(UiResult.I, "m_ScoreResultText").text);
    }

    [Fact]
    public void CoopHostFliesAloneTakesAPartnerTradesStageAndCardsAndFliesOnWhenThePartnerLeaves()
    {
        // In co-op with no room open, this client hosts a room marked isMulti and flies alone
        // until a partner arrives.
        Start(false);
        World.Frames(3);
        Assert.True(MultiCoopMgr.I.IsHost);
        Assert.Equal(true, PhotonNetwork.room.CustomProperties["isMulti"]);
        World.Until(MainFlow.State.Gaming);

        // A partner's join closes the room and puts co-op into Wait until the next stage change.
        PhotonStandIn.OtherPlayerJoins();
        World.Frames(1);
        Assert.Equal(CoopState.Wait, MultiCoopMgr.I.m_CurrentCoopState);
        Assert.False(PhotonNetwork.room.IsOpen);

        // The next stage change is shared: RcvChangeStage is sent, the room holds stage 2 and the
        // difficulty, and co-op becomes Multi.
        World.Until(MainFlow.State.ChangingStage);
        World.Until(MainFlow.State.Gaming);
        Assert.NotNull(Sent("RcvChangeStage"));
        Assert.Equal(2, PhotonNetwork.room.CustomProperties["stano"]);
        Assert.Equal((int)DIFFICULTY.StarFighter, PhotonNetwork.room.CustomProperties["diff"]);
        Assert.Equal(CoopState.Multi, MultiCoopMgr.I.m_CurrentCoopState);
        Assert.Equal(GameArchive.I.PlayerName, Sent("RcvPlayerName")[0]);
        // GiftCash is marked active in the card master before the partner's active-card RPC
        // arrives. The test then expects a gift line in the player log.
        World.Get<ModuleParam[]>(ModuleCardMaster.I, "m_ModuleParams")[(int)MODULE_CARD_EFFECT.GiftCash].isActiveCard = true;
        PhotonStandIn.DeliverRpc("RcvUseActiveCardModule", (int)MODULE_CARD_EFFECT.GiftCash, 200);
        Assert.EndsWith("Gift from a rival", World.Get<Text>(UiMainPlayerLog.I, "m_LogText").text);

        // When the partner leaves, the host switches to SoloAfterMulti within 1.1 seconds and
        // stays in Gaming.
        PhotonStandIn.OtherPlayerLeaves();
        World.Seconds(1.1f);
        Assert.Equal(CoopState.SoloAfterMulti, MultiCoopMgr.I.m_CurrentCoopState);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void ACoopHostStillWaitingAloneWhoPausesTheAppFliesOnAlone()
    {
        Start(false);
        World.Until(MainFlow.State.Gaming);
        // Pausing while still alone in its own room leaves the room, and the game stays in Gaming.
        MultiCoopMgr.I.gameObject.SendMessage("OnApplicationPause", true);
        World.Frames(2);
        Assert.Null(PhotonNetwork.room);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        Assert.Equal("", World.Errors());
    }

    [Theory]
    [InlineData(true, "death", "Scene_Main")]
    [InlineData(true, "leaves", "Scene_Main")]
    [InlineData(false, "death", "Scene_Dock")]
    [InlineData(false, "leaves", "Scene_Dock")]
    public void CoopGuestFollowsTheHostsStageAndEndsItsRunWhenTheHostIsLost(bool synced, string end, string scene)
    {
        // Opening an unlocked multi room before the run starts makes this client join it as a
        // guest, so it waits in BattleWait.
        Start(false, roots => PhotonStandIn.OpenRoom(new ExitGames.Client.Photon.Hashtable { { "isLock", false }, { "isMulti", true } }));
        World.Frames(3);
        Assert.False(MultiCoopMgr.I.IsHost);
        Assert.Equal(CoopState.Wait, MultiCoopMgr.I.m_CurrentCoopState);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.BattleWait));

        if (synced)
        {
            // The guest takes star system, stage, difficulty and scores from these room properties
            // when the host's RcvChangeStage arrives.
            PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable
            {
                { "sys", (int)STAR_SYSTEM.Fottun }, { "stano", 3 }, { "enenext", new int[0] }, { "presc", 900 }, { "stasc", 50 },
                { "objno", 0 }, { "diff", (int)DIFFICULTY.SpaceTrucker },
            });
            PhotonStandIn.DeliverRpc("RcvChangeStage");
            World.Until(MainFlow.State.Gaming);
            Assert.Equal(3, MainManager.I.CurrentStageNo);
            Assert.Equal(STAR_SYSTEM.Fottun, GameArchive.I.CurrentStarSystem);
            Assert.Equal(DIFFICULTY.SpaceTrucker, GameArchive.I.CurrentDifficulty);
            Assert.Equal(CoopState.Multi, MultiCoopMgr.I.m_CurrentCoopState);

            // A mutated BossCircle hit for 10001 must report the damage to the host through
            // RcvBossDamage.
            var prefab = Layout.Prefab("Boss", typeof(EnemyCommonParam)).GetComponent<EnemyCommonParam>();
            prefab.MyEnmeyNo = EnemyNo.BossCircle;
            prefab.m_IsMutation = true;
            var boss = UnityEngine.Object.Instantiate(prefab, new Vector3(30f, 30f), Quaternion.identity);
            boss.Damage(10001);
            Assert.NotNull(Sent("RcvBossDamage"));
            UnityEngine.Object.Destroy(boss.gameObject);
        }

        // The host is lost by death (sent with 2000 and stage 4) or by leaving. A synced guest
        // shows its result in the main scene, at stage 4 after a death, while an unsynced guest
        // leaves the room and returns to the dock.
        if (end == "death") PhotonStandIn.DeliverRpc("RcvHostDeath", 2000, 4);
        else PhotonStandIn.OtherPlayerLeaves();
        World.Seconds(2.5f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        if (synced) Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Result));
        if (synced && end == "death") Assert.Equal(4, MainManager.I.CurrentStageNo);
        if (!synced) Assert.Null(PhotonNetwork.room);
        Assert.Equal("", World.Errors());
    }

    /// <summary>A duel or co-op run on the test stage data, with the enemy buttons and the other player's prefab; returns the data folder.</summary>
    static string Start(bool battle, Action<GameObject[]> inspector = null)
    {
        return RunTests.Start(MODE.Main, DIFFICULTY.StarFighter, roots =>
        {
            if (battle) GameArchive.I.SetBattle(true); else GameArchive.I.SetCoop(true);
            var main = World.Find<MainManager>(roots);
            World.Set(main, "m_EnemyButtonObj", Layout.Prefab("EnemyButton", typeof(EnemyButton)));
            // Each enemy sprite entry gets MaxNum 5, and group i gets enemy number i, so the
            // button groups map to enemies by index.
            foreach (var data in main.m_EnemySpriteData) data.MaxNum = 5;
            var groups = World.Get<EnemyGroupData[]>(World.Find<StageMgr>(roots), "m_BattleEnemyButtonGroupDataArray");
            for (int i = 0; i < groups.Length; i++) groups[i].m_EnemyNo = (EnemyNo)i;
            var other = Layout.Prefab("OtherPlayer", typeof(OtherPlayer));
            // The duel and co-op managers share one prefab for the other player.
            World.Set(World.Find<MultiBattleMgr>(roots), "m_OtherPlayerPrefab", other);
            World.Set(World.Find<MultiCoopMgr>(roots), "m_OtherPlayerPrefab", other);
            // The caller's inspector runs last, after all of this setup.
            inspector?.Invoke(roots);
        });
    }

    /// <summary>
    /// Last throws if no RPC with that method was sent.
    /// </summary>
    static object[] Sent(string method) => PhotonStandIn.SentRpcs.Last(rpc => rpc.Method == method).Args;
}
