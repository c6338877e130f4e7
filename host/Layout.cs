using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes' inspector content, as the start program and the tests build it (the scene files
/// are not here): every serialized array that the scene left empty gets blank entries (a scene's
/// arrays of buttons, icons, master data rows and prefabs are filled in the inspector), each made
/// by the engine stand-in's own placeholder rules; then what the code needs of a scene to run: the
/// prefabs, the references between objects, the touch sticks and the objects a scene starts hidden.
/// </summary>
public static class Layout
{
    public const int Count = 64;

    static readonly Type s_Engine = typeof(StandIn).Assembly.GetType("UnityEngine.Engine");
    static readonly MethodInfo s_Fill = s_Engine.GetMethod("Fill", BindingFlags.NonPublic | BindingFlags.Static);
    static readonly MethodInfo s_Placeholder = s_Engine.GetMethod("Placeholder", BindingFlags.NonPublic | BindingFlags.Static);

    static GameObject s_Shelf;

    /// <summary>
    /// A prefab: an object with these components, kept on an inactive shelf (so it runs no
    /// messages itself), its serialized fields given the engine's placeholders.
    /// </summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        if (s_Shelf == null)
        {
            s_Shelf = new GameObject("Prefabs");
            s_Shelf.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(s_Shelf);
        }
        var go = new GameObject(name);
        go.transform.SetParent(s_Shelf.transform, false);
        foreach (var type in components)
        {
            Add(go, type, new[] { go });
        }
        return go;
    }

    public static void Fill(string scene, GameObject[] roots)
    {
        var upgradeModule = Find<UiUpgradeModule>(roots);
        if (upgradeModule != null)
        {
            // One button for each of the three modules offered.
            Set(upgradeModule, "m_ModuleButton", new UpgradeModuleButton[3]);
        }
        foreach (var root in roots)
        {
            foreach (var c in root.GetComponentsInChildren<MonoBehaviour>())
            {
                FillArrays(c, c.gameObject, roots, 0);
            }
        }
        if (scene == "Scene_Main")
        {
            FillMain(roots);
        }
        if (scene == "Scene_Dock")
        {
            FillDock(roots);
        }
    }

    /// <summary>
    /// Scene_Main: the prefabs with the components the code takes from their copies, the player's
    /// bomb and body, Terra's guide line, the stage's bounds and bomb switch, the sticks, and the
    /// panels that start hidden.
    /// </summary>
    static void FillMain(GameObject[] roots)
    {
        var main = Find<MainManager>(roots);
        Set(main, "m_WeaponSetterPrefab", Prefab("WeaponSetter", typeof(CircleCollider2D), typeof(WeaponSetter)));
        Set(main, "m_MoneyPrefab", Prefab("Money", typeof(SpriteRenderer), typeof(CircleCollider2D)));
        Set(main, "m_BombTransf", UnityEngine.Object.Instantiate(Prefab("PlayerBomb", typeof(StageBomb)), main.transform).transform);
        Find<PlayerControler>(roots).gameObject.AddComponent<Rigidbody2D>();
        new GameObject("Guide").AddComponent<LineRenderer>().transform.SetParent(Find<MainBinder>(roots).m_TerraWay.transform, false);
        Set(Find<EffectMgr>(roots), "m_Prefab", Prefab("DeathCircle", typeof(SpriteRenderer)));
        Set(Find<UiWeaponStats>(roots), "m_SetImage", Prefab("SetImage", typeof(UnityEngine.UI.Image)));
        Set(Find<RythmParticle>(roots), "m_Prefab", Prefab("Rythm", typeof(SpriteRenderer)));
        foreach (var root in roots)
        {
            foreach (var rainbow in root.GetComponentsInChildren<RainbowText>())
            {
                rainbow.gameObject.AddComponent<UnityEngine.UI.Text>();
            }
        }
        var stage = Find<StageMgr>(roots);
        Get<Transform>(stage, "m_MinPos").position = new Vector3(-12, -20);
        Get<Transform>(stage, "m_MaxPos").position = new Vector3(12, 20);
        Get<Transform>(stage, "m_PlayerMinPos").position = new Vector3(-10, -18);
        Get<Transform>(stage, "m_PlayerMaxPos").position = new Vector3(10, 18);
        var bomb = Get<StageBomb>(stage, "m_StageBomb");
        var bombSwitch = new GameObject("BombSwitch").AddComponent<BombSwitch>();
        bombSwitch.transform.SetParent(bomb.transform, false);
        Set(bombSwitch, "m_StageBomb", bomb);

        var result = Find<UiResult>(roots);
        Sticks(Find<MultiTouchReciever>(roots), Get<TouchController>(result, "m_LeftControler"), Get<TouchController>(result, "m_RightControler"));
        var tutorial = Find<UiMainTutorial>(roots);
        Hide(Find<UiMainDebug>(roots), "m_MainPanel");
        Hide(tutorial, "m_TutoMainObj", "m_TutoControlObj", "m_TutoStageObj", "m_TutoPracticeObj", "m_TutoRescue", "m_TutoTreasure");
        Get<UnityEngine.UI.Text>(Find<UiMainPlayerLog>(roots), "m_LogText").gameObject.SetActive(false);
    }

    /// <summary>Scene_Dock: the dock's sticks (also the settings' stick editor's) with the dock ship's bounds, and the panels that start hidden.</summary>
    static void FillDock(GameObject[] roots)
    {
        var dock = Find<DockFlow>(roots);
        var left = Get<TouchController>(dock, "m_LeftTouch");
        var right = Get<TouchController>(dock, "m_RightTouch");
        Set(left, "IsDockScene", true);
        Set(right, "IsDockScene", true);
        Sticks(dock.m_Touch, left, right);
        var setting = Find<SettingUI>(roots);
        Set(setting, "m_LeftCountroller", left);
        Set(setting, "m_RightCountroller", right);
        var ship = Find<PlayerControlerDock>(roots);
        Get<Transform>(ship, "m_MinPos").position = new Vector3(-10, -10);
        Get<Transform>(ship, "m_MaxPos").position = new Vector3(10, 10);

        Hide(Find<UiDockDebug>(roots), "m_MainPanel");
        Hide(Find<UiTutoDock>(roots), "m_TutoDockObj", "m_FirstRecommendObj");
        Hide(Find<TipsMessage>(roots), "m_MessageObj");
        Get<UnityEngine.UI.Text>(Find<UiMainPlayerLog>(roots), "m_LogText").gameObject.SetActive(false);
    }

    /// <summary>The touch receiver with its two sticks.</summary>
    static void Sticks(MultiTouchReciever touch, TouchController left, TouchController right)
    {
        Set(touch, "m_LeftCont", left);
        Set(touch, "m_RightCont", right);
        Set(right, "m_TouchSide", SIDE.Right);
    }

    static void Hide(Component owner, params string[] fields)
    {
        foreach (var field in fields)
        {
            Get<GameObject>(owner, field).SetActive(false);
        }
    }

    static void FillArrays(object owner, GameObject holder, GameObject[] scene, int depth)
    {
        for (var t = owner.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            if ((t.Namespace ?? "").StartsWith("UnityEngine")) break;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                var value = f.GetValue(owner);
                if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 && value is Array array)
                {
                    // An empty array gets Count entries; a sized one gets its missing entries.
                    var element = f.FieldType.GetElementType();
                    var filled = array.Length == 0 ? Array.CreateInstance(element, Count) : array;
                    for (int i = 0; i < filled.Length; i++)
                    {
                        if (filled.GetValue(i) == null) filled.SetValue(Blank(element, f.Name + i, holder, scene, depth), i);
                    }
                    f.SetValue(owner, filled);
                }
                else if (value != null && depth < 2 && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false)
                    && !(f.FieldType.Namespace ?? "").StartsWith("System") && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                {
                    FillArrays(value, holder, scene, depth + 1);
                }
            }
        }
    }

    static object Blank(Type type, string name, GameObject holder, GameObject[] scene, int depth)
    {
        if (type.IsValueType) return Activator.CreateInstance(type);
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type))
        {
            var go = new GameObject(name);
            go.transform.SetParent(holder.transform, false);
            return Add(go, type, scene);
        }
        var blank = s_Placeholder.Invoke(null, new object[] { type, name, holder, scene, 1 });
        if (blank != null && depth < 1 && !(blank is UnityEngine.Object) && !(blank is string) && !(blank is Array))
        {
            FillArrays(blank, holder, scene, depth + 1);
        }
        return blank;
    }

    /// <summary>A component of that type on the object, with the engine's placeholders in its fields.</summary>
    static object Add(GameObject go, Type type, GameObject[] scene)
    {
        var c = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        s_Fill.Invoke(null, new object[] { c, go, scene, 1 });
        return c;
    }

    /// <summary>The first component of that type in these roots.</summary>
    public static T Find<T>(GameObject[] roots) where T : Component
    {
        foreach (var root in roots)
        {
            if (root == null) continue;
            var found = root.GetComponentInChildren<T>();
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>A serialized field, as the scene's inspector reads and sets it.</summary>
    public static T Get<T>(object owner, string field) => (T)FieldOf(owner.GetType(), field).GetValue(owner);

    public static void Set(object owner, string field, object value) => FieldOf(owner.GetType(), field).SetValue(owner, value);

    static FieldInfo FieldOf(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, name);
    }
}
