using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The inspector data that the scenes hold in the game, as plain test data: every serialized
/// array that the scene left empty gets blank entries (a scene's arrays of buttons, icons, master
/// data rows and prefabs are filled in the inspector), each made by the engine stand-in's own
/// placeholder rules. A test sets the values that its job reads on top of this.
/// </summary>
public static class TestData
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
        foreach (var root in roots)
        {
            foreach (var c in root.GetComponentsInChildren<MonoBehaviour>())
            {
                FillArrays(c, c.gameObject, roots, 0);
            }
        }
        if (scene == "Scene_Main")
        {
            MainData.Fill(roots);
        }
        if (scene == "Scene_Dock")
        {
            // The dock's sticks steer the dock ship.
            foreach (var root in roots)
            {
                foreach (var stick in root.GetComponentsInChildren<TouchController>()) World.Set(stick, "IsDockScene", true);
            }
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
}
