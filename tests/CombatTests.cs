/*
 * Tests a StarFighter combat run end to end and holds the helpers the other combat tests share.
 * Run starts a run and, when Scene_Main is built, swaps in test prefabs made with Layout.Prefab
 * and private fields set through World.Set, then waits for MainFlow's Gaming state; an optional
 * inspector gets the roots last to add its own set-up. Attach takes the first weapon not yet set
 * and touches it to the first setter whose collider is active, while Spawn, Weak and EnemyShot
 * supply an enemy and the colliders with which hits are simulated.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    [Fact]
    public void AWeaponAttachesAtASetterShootsFromThePoolHitsAnEnemyAndBreaksAfterThreeHits()
    {
        Run();
        var weapon = Attach();
        Assert.True(weapon.m_IsSet);
        Assert.Same(World.Get<Transform>(MainManager.I, "m_WeaponParent"), weapon.transform.parent);
        Assert.Equal(1, MainManager.I.EquipedWeaponNum);

        World.Set(MainManager.I, "m_AddWeaponHp", 1);
        StageMgr.I.SpawnWeapon(new Vector2(5, 5));
        var refused = Loose();
        // The ship has one slot, so a second weapon touched to a setter is refused and the
        // equipped count stays 1.
        World.Touch(refused, OpenSetter().GetComponent<Collider2D>());
        Assert.False(refused.m_IsSet);
        Assert.Equal(1, MainManager.I.EquipedWeaponNum);
        World.Frames(1);
        // With the bonus hit point set above, restoring the refused weapon is expected to bring it
        // to 4, one more than the three hits that break the attached weapon below.
        refused.RestoreHp(1);
        Assert.Equal(4, refused.m_Hp);

        // A second of Gaming gives the attached weapon time to fire at least one shot from its
        // pool.
        World.Seconds(1f);
        var shot = MainManager.I.GetBulletData(PLAYER_BULLET.SingleShot).m_BulletPool.First(b => b.activeSelf);
        var enemy = Spawn(new Vector2(6, 6));
        int hp = enemy.m_Hp;
        World.Touch(shot.transform, Weak(enemy));
        // One shot on the weak collider takes exactly the SingleShot damage off the enemy's hit
        // points.
        Assert.Equal(hp - MainManager.I.GetWeaponsDamage(WEAPON_TYPE.SingleShot), enemy.m_Hp);

        // Three enemy shots break the weapon; after a frame its object is gone and the slot is
        // free again.
        for (int i = 0; i < 3; i++) World.Touch(weapon, EnemyShot());
        World.Frames(1);
        Assert.True(weapon == null);
        Assert.Equal(0, MainManager.I.EquipedWeaponNum);
        Assert.True(MainManager.I.CanEquip);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void EnemiesSpawnFromThePoolMoveDieOnceForScoreAndTheirCoinsCashAtTheSensor()
    {
        Run();
        var weapon = Attach();
        // Sixteen enemies 0.05 s apart all spawn within the next second (16 × 0.05 = 0.8 s), which
        // fills the pool of sixteen that Run sets up.
        var group = new EnemyGroupData { m_EnemyNo = EnemyNo.ZakoMove, m_EnemyNum = 16, m_Interval = 0.05f, m_SpawnArea = ENEMY_SPAWN_AREA.Free };
        EnemyMgr.I.StartCoroutine(EnemyMgr.I.SpawnCycle(group));
        World.Seconds(1f);
        var pool = World.Get<EnemyData[]>(EnemyMgr.I, "m_EnemyData")[(int)EnemyNo.ZakoMove].m_EnemyParam;
        var enemies = pool.Where(e => e.gameObject.activeSelf).ToArray();
        Assert.Equal(16, enemies.Length);

        var spawned = enemies.Select(e => e.transform.position).ToArray();
        World.Seconds(1.5f);
        for (int i = 0; i < enemies.Length; i++) Assert.NotEqual(spawned[i], enemies[i].transform.position);

        // Damage returns true on a kill; a second hit on a dead enemy returns false, so the score
        // text holds the total for sixteen kills and nothing more.
        foreach (var enemy in enemies) Assert.True(enemy.Damage(enemy.m_Hp));
        Assert.False(enemies[0].Damage(100));
        Assert.All(enemies, e => Assert.False(e.gameObject.activeSelf));
        Assert.Equal("4560", World.Get<Text>(MainManager.I, "m_StageScoreText").text);

        var coins = World.Get<Transform[]>(MainManager.I, "m_MoneyPoolTransf").Where(c => c.gameObject.activeSelf).ToArray();
        foreach (var coin in coins) World.Touch(weapon.m_MoneySensor, coin.GetComponent<Collider2D>());
        // Each coin cashed at the weapon's money sensor is worth 15, for example 4 coins give 60.
        Assert.Equal(15 * coins.Length, MainManager.I.Cash);
        World.Seconds(1f);
        Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));

        var prefab = Layout.Prefab("Pirate", typeof(AiPirate));
        World.Set(prefab.GetComponent<AiPirate>(), "m_MyTransf", prefab.transform);
        var target = MainManager.I.EnemyTargetTransf.position;
        // The pirate starts 5 units below the enemy target and is expected to be between 1.5 and
        // 2.5 units from it after 0.2 s.
        var pirate = UnityEngine.Object.Instantiate(prefab, target + new Vector3(0f, -5f), Quaternion.identity).transform;
        World.Seconds(0.2f);
        Assert.InRange(Vector2.Distance(pirate.position, target), 1.5f, 2.5f);
        Assert.Equal("", World.Errors());
    }

    /// <summary>
    /// A fresh StarFighter run past the tutorials, played up to Gaming, with the prefabs these
    /// jobs take from the scene: every stage weapon a SingleShot weapon (a ship of one slot), its
    /// shot pool and ZakoMove enemies in a pool of sixteen.
    /// </summary>
    internal static void Run(Action<GameObject[]> inspector = null)
    {
        World.StartRun((name, roots) =>
        {
            // Only Scene_Main is changed; other scenes passed on the way are left as built.
            if (name != "Scene_Main") return;
            GameArchive.I.SetDifficulty(DIFFICULTY.StarFighter);

            var main = World.Find<MainManager>(roots);
            Pool(main, PLAYER_BULLET.SingleShot, WEAPON_TYPE.SingleShot);
            var weapons = World.Get<GameObject[]>(World.Find<StageMgr>(roots), "m_WeaponPrefab");
            var weapon = Weapon();
            // Every slot shares one prefab, so any weapon StageMgr spawns is a SingleShot.
            for (int i = 0; i < weapons.Length; i++) weapons[i] = weapon;
            World.Get<EnemyData[]>(World.Find<EnemyMgr>(roots), "m_EnemyData")[(int)EnemyNo.ZakoMove] =
                new EnemyData { m_EnemyNo = EnemyNo.ZakoMove, m_EnemyPrefab = Enemy(), m_CanPoolNum = 16 };
            // The inspector runs after this set-up, so it can add to or replace what was set here.
            inspector?.Invoke(roots);
        });
        World.Until(MainFlow.State.Gaming);
    }

    /// <summary>
    /// Builds a shot prefab for a weapon type and gives it a pool of eight in main's bullet data
    /// for that bullet; the type goes on both Bullet and PlayerAttackColl.
    /// </summary>
    internal static void Pool(MainManager main, PLAYER_BULLET bullet, WEAPON_TYPE type)
    {
        var prefab = Layout.Prefab(type + "Shot", typeof(CircleCollider2D), typeof(Bullet), typeof(PlayerAttackColl));
        World.Set(prefab.GetComponent<Bullet>(), "m_Type", type);
        World.Set(prefab.GetComponent<Bullet>(), "m_Transf", prefab.transform);
        prefab.GetComponent<PlayerAttackColl>().m_Type = type;
        var data = World.Get<BulletData[]>(main, "m_BulletDataArray")[(int)bullet];
        data.m_Prefab = prefab;
        data.m_PoolNum = 8;
    }

    static GameObject Weapon()
    {
        var prefab = Layout.Prefab("SingleShot", typeof(SpriteRenderer), typeof(WeaponData), typeof(ShotBullet));
        var data = prefab.GetComponent<WeaponData>();
        data.m_WeaponType = WEAPON_TYPE.SingleShot;
        // The coin test touches coins to this sensor, so it needs a MoneySensor.
        data.m_MoneySensor.gameObject.AddComponent<MoneySensor>();
        World.Set(prefab.GetComponent<ShotBullet>(), "m_WeaponType", WEAPON_TYPE.SingleShot);
        return prefab;
    }

    /// <summary>
    /// The weak child is tagged EnemyWeak and its circle collider is the one listed in m_Colls;
    /// SetParent with false keeps its local values at the prefab root.
    /// </summary>
    static GameObject Enemy()
    {
        var prefab = Layout.Prefab("ZakoMove", typeof(EnemyCommonParam), typeof(AiZakoMove));
        var weak = new GameObject("Weak") { tag = "EnemyWeak" };
        weak.transform.SetParent(prefab.transform, false);
        var param = prefab.GetComponent<EnemyCommonParam>();
        param.MyEnmeyNo = EnemyNo.ZakoMove;
        param.m_ThisTransf = prefab.transform;
        World.Set(param, "m_Colls", new Collider2D[] { weak.AddComponent<CircleCollider2D>() });
        World.Set(prefab.GetComponent<AiZakoMove>(), "m_MyTransf", prefab.transform);
        return prefab;
    }

    /// <summary>
    /// Throws if no weapon is loose, because Loose uses First.
    /// </summary>
    internal static WeaponData Attach()
    {
        var weapon = Loose();
        World.Touch(weapon, OpenSetter().GetComponent<Collider2D>());
        return weapon;
    }

    static WeaponData Loose() => StageMgr.I.m_WeaponParent.GetComponentsInChildren<WeaponData>().First(w => !w.m_IsSet);

    /// <summary>
    /// Gives null when no setter has an active collider.
    /// </summary>
    static WeaponSetter OpenSetter() =>
        World.Get<Transform>(MainManager.I, "m_WeaponSetterParent").GetComponentsInChildren<WeaponSetter>().FirstOrDefault(s => s.GetCollActive());

    internal static EnemyCommonParam Spawn(Vector2 position) =>
        EnemyMgr.I.InstanceEnemy(EnemyNo.ZakoMove, position).GetComponent<EnemyCommonParam>();

    internal static Collider2D Weak(EnemyCommonParam enemy) => enemy.GetComponentInChildren<Collider2D>();

    internal static Collider2D EnemyShot() => World.Collider("EnemyShot", "EnemyWeapon");
}
