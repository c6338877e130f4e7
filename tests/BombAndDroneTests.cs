/*
 * Exercises the timed helpers of a combat run: the player's bomb, the stage bomb set off by its
 * switch, and drones started from a drone button. Each test builds its run through
 * CombatTests.Run, advances time with World.Seconds and reads private fields through World.Get.
 * Where hit points matter, a SingleShot weapon is attached first, and its hit points show whether
 * a shot got through. Every test ends by asserting World.Errors() is empty, so an error logged
 * during the frames fails it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BombAndDroneTests
{
    [Fact]
    public void ThePlayersBombShieldsTheShipBlastsEnemiesRefusesASecondUseAndEndsAfterItsTime()
    {
        CombatTests.Run();
        var weapon = CombatTests.Attach();
        var enemy = CombatTests.Spawn(new Vector2(4, 4));
        // The count is expected to read 1 after one use and 0 after a later use, one less each
        // time.
        MainManager.I.AddBomb(1);

        MainManager.I.RcvUseBomb();
        Assert.Equal(1, MainManager.I.BombNum);
        Assert.Equal("1", World.Get<Text>(MainManager.I, "m_BombNumText").text);
        Assert.True(MainManager.I.IsNoDamage);
        Assert.True(MainManager.I.m_SieldTranf.gameObject.activeSelf);
        // One touch of the bomb's attack area on the enemy's weak collider is enough to deactivate
        // the enemy.
        World.Touch(Area(MainManager.I.PlayerBomb), CombatTests.Weak(enemy));
        Assert.False(enemy.gameObject.activeSelf);
        // While the bomb shields the ship, an enemy shot leaves the attached weapon at its full 3
        // hit points.
        World.Touch(weapon, CombatTests.EnemyShot());
        Assert.Equal(3, weapon.m_Hp);

        // A second use while the first bomb is still running is refused: the count stays 1.
        MainManager.I.RcvUseBomb();
        Assert.Equal(1, MainManager.I.BombNum);

        // By 1.1 s the bomb has ended, so shield, bomb area and no-damage are all off and a third
        // use is accepted.
        World.Seconds(1.1f);
        Assert.False(MainManager.I.IsNoDamage);
        Assert.False(MainManager.I.m_SieldTranf.gameObject.activeSelf);
        Assert.False(MainManager.I.PlayerBomb.gameObject.activeSelf);
        MainManager.I.RcvUseBomb();
        Assert.Equal(0, MainManager.I.BombNum);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void TheStageBombGoesOffAtItsSwitchAndEndsWithoutEndingThePlayersBomb()
    {
        CombatTests.Run();
        var stageBomb = World.Get<StageBomb>(StageMgr.I, "m_StageBomb");
        var bombSwitch = stageBomb.GetComponentInChildren<BombSwitch>();
        var enemy = CombatTests.Spawn(new Vector2(4, 4));
        // The stage bomb's attack area stays inactive until its switch is touched.
        Assert.False(Area(stageBomb).gameObject.activeSelf);

        // Touching the switch with no collider argument sets the stage bomb off.
        World.Touch(bombSwitch);
        Assert.True(Area(stageBomb).gameObject.activeSelf);
        World.Touch(Area(stageBomb), CombatTests.Weak(enemy));
        Assert.False(enemy.gameObject.activeSelf);

        // The player's bomb starts 0.5 s into the stage bomb; at 1.1 s the stage bomb is gone
        // while the player's bomb, only 0.6 s old, still gives no-damage, and at 1.6 s (1.1 s old)
        // it has ended too.
        World.Seconds(0.5f);
        MainManager.I.RcvUseBomb();
        World.Seconds(0.6f);
        Assert.False(stageBomb.gameObject.activeSelf);
        Assert.True(MainManager.I.IsNoDamage);
        World.Seconds(0.5f);
        Assert.False(MainManager.I.IsNoDamage);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void ADroneButtonStartsItsDroneOnceWhichActsAndEnds()
    {
        CombatTests.Run(roots =>
        {
            // The inspector runs inside Run's Scene_Main callback after Run's own set-up, so the
            // drone button prefab, two drone prefabs and a DubbleShot pool for the Shot4Way drone
            // are added here.
            World.Get<UpGradeValueAndCost[]>(UpgradeMaster.I, "m_DroneType")[0].Value = 0;
            var main = World.Find<MainManager>(roots);
            World.Set(main, "m_DroneButtonPrefab", Layout.Prefab("DroneButton", typeof(DroneButton), typeof(Image)));
            var drones = World.Get<DronePrefabData[]>(main, "m_DroneDataArray");
            drones[(int)DRONE_TYPE.Repair].Prefab = Drone(DRONE_TYPE.Repair);
            drones[(int)DRONE_TYPE.Shot4Way].Prefab = Drone(DRONE_TYPE.Shot4Way, typeof(ShotBullet));
            World.Set(drones[(int)DRONE_TYPE.Shot4Way].Prefab.GetComponent<ShotBullet>(), "m_BulletType", PLAYER_BULLET.DubbleShot);
            CombatTests.Pool(main, PLAYER_BULLET.DubbleShot, WEAPON_TYPE.DubbleShot);
        });
        var weapon = CombatTests.Attach();
        World.Touch(weapon, CombatTests.EnemyShot());
        World.Touch(weapon, CombatTests.EnemyShot());
        var button = World.Get<Transform>(MainManager.I, "m_DroneButtonParent").GetComponentInChildren<DroneButton>();
        // After two enemy shots the weapon is at 1 hit point, and one drone with its button is
        // expected to be available.
        Assert.Equal(1, MainManager.I.HaveDroneNum);

        button.PushDroneButton();
        Assert.False(button.gameObject.activeSelf);
        Assert.Equal(0, MainManager.I.HaveDroneNum);
        var drone = StageMgr.I.m_WeaponParent.GetComponentInChildren<DroneData>();
        Assert.NotNull(drone);
        World.Seconds(0.5f);
        // Which drone comes is not fixed, so either outcome passes: a Repair drone takes the
        // weapon from 1 to 2 hit points, a Shot4Way drone has DubbleShot bullets active in the
        // pool.
        if (drone.m_DroneType == DRONE_TYPE.Repair) Assert.Equal(2, weapon.m_Hp);
        else Assert.Contains(MainManager.I.GetBulletData(PLAYER_BULLET.DubbleShot).m_BulletPool, b => b.activeSelf);

        // The drone's timer is 1 s, so by 2.5 s it is destroyed; == is used because a destroyed
        // object is still a live C# reference and only the engine's equality reports it null.
        World.Seconds(2f);
        Assert.True(drone == null);
        // The button, hidden after its first push, starts no second drone.
        button.PushDroneButton();
        Assert.Null(StageMgr.I.m_WeaponParent.GetComponentInChildren<DroneData>());
        Assert.Equal("", World.Errors());
    }

    /// <summary>
    /// Reads the bomb's attack collider from its private field; used for both the stage bomb and
    /// MainManager's player bomb.
    /// </summary>
    static PlayerAttackCollBomb Area(StageBomb bomb) => World.Get<PlayerAttackCollBomb>(bomb, "m_AttackColl");

    /// <summary>
    /// Builds a prefab named after the type (for example "RepairDrone") with DroneData first, then
    /// the extra components. It sets the type, points m_Transf at the prefab's own transform and
    /// gives a 1 s timer, which the 2 s wait in the drone test relies on.
    /// </summary>
    static GameObject Drone(DRONE_TYPE type, params System.Type[] more)
    {
        var prefab = Layout.Prefab(type + "Drone", new[] { typeof(DroneData) }.Concat(more).ToArray());
        var drone = prefab.GetComponent<DroneData>();
        drone.m_DroneType = type;
        World.Set(drone, "m_Transf", prefab.transform);
        World.Set(drone, "m_DroneTimer", 1f);
        return prefab;
    }
}
