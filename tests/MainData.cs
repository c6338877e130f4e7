using UnityEngine;

/// <summary>
/// Scene_Main's inspector data that a run needs on top of TestData's blank arrays: the prefabs
/// with the components the code takes from their copies, the player's bomb and body, Terra's
/// guide line and the stage's bounds.
/// </summary>
public static class MainData
{
    public static void Fill(GameObject[] roots)
    {
        var main = World.Find<MainManager>(roots);
        World.Set(main, "m_WeaponSetterPrefab", TestData.Prefab("WeaponSetter", typeof(CircleCollider2D), typeof(WeaponSetter)));
        World.Set(main, "m_MoneyPrefab", TestData.Prefab("Money", typeof(SpriteRenderer), typeof(CircleCollider2D)));
        World.Set(main, "m_BombTransf", UnityEngine.Object.Instantiate(TestData.Prefab("PlayerBomb", typeof(StageBomb)), main.transform).transform);
        World.Find<PlayerControler>(roots).gameObject.AddComponent<Rigidbody2D>();
        new GameObject("Guide").AddComponent<LineRenderer>().transform.SetParent(World.Find<MainBinder>(roots).m_TerraWay.transform, false);
        World.Set(World.Find<EffectMgr>(roots), "m_Prefab", TestData.Prefab("DeathCircle", typeof(SpriteRenderer)));
        World.Set(World.Find<UiWeaponStats>(roots), "m_SetImage", TestData.Prefab("SetImage", typeof(UnityEngine.UI.Image)));
        World.Set(World.Find<RythmParticle>(roots), "m_Prefab", TestData.Prefab("Rythm", typeof(SpriteRenderer)));
        foreach (var root in roots)
        {
            foreach (var rainbow in root.GetComponentsInChildren<RainbowText>())
            {
                rainbow.gameObject.AddComponent<UnityEngine.UI.Text>();
            }
        }
        var stage = World.Find<StageMgr>(roots);
        World.Get<Transform>(stage, "m_MinPos").position = new Vector3(-12, -20);
        World.Get<Transform>(stage, "m_MaxPos").position = new Vector3(12, 20);
        World.Get<Transform>(stage, "m_PlayerMinPos").position = new Vector3(-10, -18);
        World.Get<Transform>(stage, "m_PlayerMaxPos").position = new Vector3(10, 18);
    }
}
