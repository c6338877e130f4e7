using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' world: a fresh start on a new data folder, the scenes as the start program
/// registers them with the inspector data a scene would hold, frames, and the fields a scene's
/// inspector would set.
/// </summary>
public static class World
{
    static bool s_Registered;

    /// <summary>The roots of each scene as last built.</summary>
    public static readonly Dictionary<string, GameObject[]> Roots = new Dictionary<string, GameObject[]>();

    /// <summary>A test's own inspector data, set up after the defaults when a scene is built.</summary>
    public static Action<string, GameObject[]> Inspector;

    /// <summary>Everything the log printed since the last fresh start.</summary>
    public static StringWriter Log = new StringWriter();

    /// <summary>A fresh start on a new (or the given) data folder; returns the folder.</summary>
    public static string Fresh(string folder = null)
    {
        if (!s_Registered)
        {
            Scenes.Register();
            StandIn.SceneBuilt += (name, roots) =>
            {
                Roots[name] = roots;
                TestData.Fill(name, roots);
                Inspector?.Invoke(name, roots);
            };
            s_Registered = true;
        }
        Inspector = null;
        Roots.Clear();
        Log = new StringWriter();
        Console.SetOut(Log);
        folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        StandIn.SetDataPath(folder);
        return folder;
    }

    /// <summary>Loads a scene and runs its first frame (Start).</summary>
    public static void Load(SCENE scene)
    {
        SceneManager.LoadScene(CommonDefine.GetSceneString(scene));
        Frames(1);
    }

    /// <summary>A fresh start in a scene, with the managers of Scene_GameStart loaded first as the game does.</summary>
    public static string StartIn(SCENE scene, Action<string, GameObject[]> inspector = null, string folder = null)
    {
        folder = Fresh(folder);
        Inspector = inspector;
        SceneManager.LoadScene(CommonDefine.GetSceneString(SCENE.GameStart));
        if (scene != SCENE.GameStart)
        {
            SceneManager.LoadScene(CommonDefine.GetSceneString(scene));
        }
        Frames(1);
        return folder;
    }

    /// <summary>A fresh start in the dock of a player who has seen the dock tutorial.</summary>
    public static string StartInDock(Action<string, GameObject[]> inspector = null)
    {
        string folder = StartIn(SCENE.GameStart);
        LocalDataMgr.I.m_TutorialData.m_TutoDock = true;
        LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);
        return StartIn(SCENE.Dock, inspector, folder);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) StandIn.Step(1f / 60f);
    }

    public static void Seconds(float seconds) => StandIn.Run(seconds);

    /// <summary>The first component of that type in the active scene's roots or on GameArchive's object.</summary>
    public static T Find<T>() where T : Component
    {
        foreach (var roots in Roots.Values)
        {
            foreach (var root in roots)
            {
                if (root == null) continue;
                var found = root.GetComponentInChildren<T>();
                if (found != null) return found;
            }
        }
        return null;
    }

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

    /// <summary>The exceptions the frames logged.</summary>
    public static string Errors()
    {
        var lines = new List<string>();
        foreach (var line in Log.ToString().Split('\n'))
        {
            if (line.StartsWith("ERROR: ") && line.Contains("Exception")) lines.Add(line);
        }
        return string.Join("\n", lines);
    }
}
