/*
 * Drives stage content in live runs and checks the results through score, saved counters, coin
 * objects and the player log: rescue pods, treasure, stage items, asteroids, supernovas and the
 * Terra goal. Each test starts a run with RunTests.Start, whose callback swaps simple prefabs into
 * the scene's StageMgr before the run begins. It then waits for MainFlow to reach Gaming or
 * Tutorial, spawns or finds the object, and touches it with World.Touch. Objects are found with
 * World.Live, and a destroyed one shows up through Unity's overloaded null comparison.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageContentTests
{
    [Fact]
    public void RescuePodLetsItsFourHumansOutAndEachRescueScoresUntilThePodPaysOut()
    {
        RunTests.Start(MODE.Voyage, null, roots =>
        {
            var pod = Layout.Prefab("RescuePod", typeof(RescuePod));
            // The pod prefab gets four Human children, each with a CircleCollider2D, and this
            // array is written into the pod's m_Human field.
            var humans = new Human[4];
            for (int i = 0; i < humans.Length; i++)
            {
                var human = new GameObject("Human" + i);
                human.transform.SetParent(pod.transform, false);
                human.AddComponent<CircleCollider2D>();
                humans[i] = human.AddComponent<Human>();
            }
            World.Set(pod.GetComponent<RescuePod>(), "m_Human", humans);
            World.Set(World.Find<StageMgr>(roots), "m_RescuePosPrefab", pod);
            SensorPrefab(roots);
        });
        World.Until(MainFlow.State.Gaming);

        StageMgr.I.SpawnRescuePod();
        World.Frames(1);
        // Single() fails the test if the spawn made no pod or more than one.
        var rescue = World.Live<RescuePod>().Single();
        // The pod is opened by a default "Player" contact, and its humans are found and touched
        // only after 22.5 seconds of simulated time.
        World.Touch(rescue);
        World.Seconds(22.5f);
        foreach (var human in rescue.GetComponentsInChildren<Human>())
        {
            World.Touch(human);
        }
        World.Seconds(0.5f);

        Assert.Equal(4, LocalDataMgr.I.m_GameData.m_RescueNum);
        Assert.Equal(4 * CommonDefine.HUMAN_SCORE_VALUE, MainManager.I.Score);
        // rescue == null relies on Unity's overloaded == being true for a destroyed object, so
        // this passes only once the pod has paid out and been destroyed.
        Assert.True(rescue == null);
        Assert.Equal(24, ActiveCoins());
    }

    [Fact]
    public void TreasureOpensOnAPlayerContactForScoreAndCoins()
    {
        RunTests.Start(MODE.Voyage, null, roots =>
        {
            World.Set(World.Find<StageMgr>(roots), "m_TreasurePrefab", Layout.Prefab("Treasure", typeof(CircleCollider2D), typeof(Treasure)));
            SensorPrefab(roots);
        });
        World.Until(MainFlow.State.Gaming);

        StageMgr.I.SpawnTreasure();
        World.Frames(1);
        var treasure = World.Live<Treasure>().Single();
        // A contact from a collider named "PlayerWeak" must not open the chest, so the score stays
        // 0; only the default "Player" collider that World.Touch makes opens it.
        World.Touch(treasure, World.Collider("PlayerWeak"));
        Assert.Equal(0, MainManager.I.Score);

        World.Touch(treasure);
        World.Seconds(0.5f);
        Assert.Equal(CommonDefine.VOYAGE_TREASURE_SCORE, MainManager.I.Score);
        Assert.True(treasure == null);
        Assert.Equal(25, ActiveCoins());
    }

    [Fact]
    public void AStageItemsScoreGoesToTheRunsScoreInVoyage()
    {
        RunTests.Start(MODE.Voyage);
        World.Until(MainFlow.State.Gaming);
        // An effect other than score can come up, so the test tries up to 200 times and checks
        // only the first try whose newest log line reads "+N SCORE!". For a log line "+150 SCORE!"
        // and a score of 40 before the call, the score must become 190.
        for (int i = 0; i < 200; i++)
        {
            int score = MainManager.I.Score;
            MainManager.I.ActivteStageItemEffect(Vector2.zero);
            // Only the last log line is matched, so an older score line cannot satisfy the check.
            var got = Regex.Match(World.Get<Text>(UiMainPlayerLog.I, "m_LogText").text.Split('\n').Last(), @"^\+(\d+) SCORE!$");
            if (!got.Success) continue;
            Assert.Equal(score + int.Parse(got.Groups[1].Value), MainManager.I.Score);
            return;
        }
        // Reached only if none of the 200 tries logged a score line.
        Assert.Fail("The stage item never gave score");
    }

    [Fact]
    public void StageItemCountsOnlyPlayerAttacksAndGivesItsEffectAtZero()
    {
        RunTests.Start(MODE.Main, null, roots =>
        {
            // m_TutoMain is cleared so the tutorial runs; its four pages take four PushOk calls,
            // after which MainFlow must be in Gaming.
            LocalDataMgr.I.m_TutorialData.m_TutoMain = false;
            World.Set(World.Find<StageMgr>(roots), "m_StageItemPrefab", Layout.Prefab("StageItem", typeof(StageItem)));
        });
        World.Until(MainFlow.State.Tutorial);
        for (int i = 0; i < 4; i++) UiMainTutorial.I.PushOk();
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));

        var item = World.Live<StageItem>().Single();
        // The counter starts at 10. A contact from a collider without PlayerAttackColl leaves it
        // at 10, nine attack contacts bring it to 1, and the tenth reaches zero and fires the
        // effect.
        Assert.Equal("10", MainBinder.I.m_StageItemText.text);
        World.Touch(item);
        Assert.Equal("10", MainBinder.I.m_StageItemText.text);

        var attack = World.Collider();
        attack.gameObject.AddComponent<PlayerAttackColl>();
        for (int i = 0; i < 9; i++) World.Touch(item, attack);
        Assert.Equal("1", MainBinder.I.m_StageItemText.text);
        World.Touch(item, attack);
        World.Seconds(0.5f);

        // The last log line must name one of the item's effects; the counter text is emptied once
        // the item is destroyed, and no exception may have been logged.
        Assert.Matches(new Regex(@"^(\+ BOMB|\+\d+ CASH|\+\d+ SCORE|REPAIR|FIND WEAPON|\+2 SLOT|\+ DRONE)!$"),
            World.Get<Text>(UiMainPlayerLog.I, "m_LogText").text.Split('\n').Last());
        Assert.True(item == null);
        Assert.Equal("", MainBinder.I.m_StageItemText.text);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void VoyageAsteroidsFlyAtThePlayerAndASupernovaGrowsThenGoes()
    {
        RunTests.Start(MODE.Voyage, null, roots =>
        {
            var stage = World.Find<StageMgr>(roots);
            // Only one asteroid prefab is given, so every asteroid the stage spawns is this
            // Rigidbody2D body.
            World.Set(stage, "m_AsteroidObjArray", new[] { Layout.Prefab("Asteroid", typeof(Rigidbody2D), typeof(AsteroidMove)) });
            World.Set(stage, "m_SupernovaPrefab", Layout.Prefab("Supernova", typeof(CircleCollider2D), typeof(Supernova)));
        });
        World.Until(MainFlow.State.Gaming);
        var asteroids = World.Live<AsteroidMove>();
        // Two asteroids exist as soon as Gaming starts, each moving within one degree of the
        // straight line to the player; 20 seconds later there are three.
        Assert.Equal(2, asteroids.Length);
        foreach (var asteroid in asteroids)
        {
            var toPlayer = (Vector2)(MainBinder.I.m_PlayerTransf.position - asteroid.transform.position);
            Assert.True(Vector2.Angle(asteroid.GetComponent<Rigidbody2D>().velocity, toPlayer) < 1f);
        }
        World.Seconds(20f);
        Assert.Equal(3, World.Live<AsteroidMove>().Length);

        StageMgr.I.SpawnNovaVoyage();
        World.Seconds(6f);
        var nova = World.Live<Supernova>().Single();
        // The collider is kept from before the nova is destroyed, so its enabled flag can still be
        // read and must stay as it was over three half-second steps.
        var novaColl = nova.GetComponent<Collider2D>();
        Assert.InRange(nova.transform.localScale.x, 100f, 249f);
        World.Seconds(8f);
        Assert.True(nova == null);
        bool collOn = novaColl.enabled;
        for (int i = 0; i < 3; i++)
        {
            World.Seconds(0.5f);
            Assert.Equal(collOn, novaColl.enabled);
        }

        // Moving the player 1000 units away must clear every asteroid within two frames.
        PlayerControler.I.GetPlayerTransf.position = new Vector3(1000f, 0f);
        World.Frames(2);
        Assert.Empty(World.Live<AsteroidMove>());
    }

    [Fact]
    public void TerraBringsBonusCashAndBossesOnTheWayAndReachingItAfterThemEndsTheRunAsAWin()
    {
        RunTests.Start(MODE.TowardsTerra);
        World.Until(MainFlow.State.Gaming);
        Vector2 terra = MainBinder.I.m_TerraTranf.position;
        // Terra's distance from the origin is compared with GOAL_DISTANCE_TERRA to one decimal
        // place.
        Assert.Equal(CommonDefine.GOAL_DISTANCE_TERRA, Vector2.Distance(terra, Vector2.zero), 1);

        // Lerp with t = 100 / GOAL_DISTANCE_TERRA puts the player on the line from Terra to the
        // origin, 100 units short of Terra. With a distance of 1000, t is 0.1 and the player
        // stands at 0.9 of Terra's position. Within five frames that brings 80 active coins and at
        // least one boss.
        MainBinder.I.m_PlayerTransf.position = Vector2.Lerp(terra, Vector2.zero, 100f / CommonDefine.GOAL_DISTANCE_TERRA);
        World.Frames(5);
        Assert.Equal(4 * 20, ActiveCoins());
        Assert.NotEmpty(MainManager.I.m_BossParams);

        // Reaching Terra while bosses live keeps the run in Gaming.
        MainBinder.I.m_PlayerTransf.position = terra;
        World.Frames(2);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Gaming));
        // Distinct damages each boss once, and ToArray copies first so the loop does not enumerate
        // m_BossParams itself while bosses are damaged. With every boss dead the run must end in
        // Result with the player alive.
        foreach (var boss in MainManager.I.m_BossParams.Distinct().ToArray()) boss.Damage(int.MaxValue);
        World.Frames(2);
        Assert.True(MainFlow.I.IsCurrentState(MainFlow.State.Result));
        Assert.False(MainManager.I.IsPlayerDeath);
        Assert.Equal("", World.Errors());
    }

    /// <summary>
    /// Gives MainBinder a bare WeaponSensorEffect object as its weapon sensor prefab; the rescue
    /// and treasure tests call this from their setup callback.
    /// </summary>
    static void SensorPrefab(GameObject[] roots)
    {
        World.Find<MainBinder>(roots).m_WeaponSensorPrefab = Layout.Prefab("WeaponSensor", typeof(WeaponSensorEffect));
    }

    /// <summary>
    /// Only active children of MainManager's m_MoneyParent are counted, so deactivated coins do not
    /// add to the total.
    /// </summary>
    static int ActiveCoins()
    {
        return World.Get<Transform>(MainManager.I, "m_MoneyParent").Cast<Transform>().Count(coin => coin.gameObject.activeSelf);
    }
}
