using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    public static string StartInDock(Action<string, GameObject[]> inspector = null, string folder = null)
    {
        folder = StartIn(SCENE.GameStart, null, folder);
        LocalDataMgr.I.m_TutorialData.m_TutoDock = true;
        LocalDataMgr.I.Save(LOCAL_DATA.TutorialData);
        return StartIn(SCENE.Dock, inspector, folder);
    }

    /// <summary>A fresh start in Scene_Main by a player past both tutorials: a plain run, first ChangingStage.</summary>
    public static string StartRun(Action<string, GameObject[]> inspector = null)
    {
        return StartIn(SCENE.Main, (name, roots) =>
        {
            if (name == "Scene_Main")
            {
                LocalDataMgr.I.m_TutorialData.m_TutoMain = true;
                LocalDataMgr.I.m_TutorialData.m_TutoDock = true;
            }
            inspector?.Invoke(name, roots);
        });
    }

    /// <summary>Frames until MainFlow is in that state (at most 10 seconds).</summary>
    public static void Until(MainFlow.State state)
    {
        for (int i = 0; i < 600 && !MainFlow.I.IsCurrentState(state); i++) Frames(1);
        Assert.True(MainFlow.I.IsCurrentState(state), "MainFlow never reached " + state);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) StandIn.Step(1f / 60f);
    }

    public static void Seconds(float seconds) => StandIn.Run(seconds);

    /// <summary>The first component of that type in the built scenes' roots.</summary>
    public static T Find<T>() where T : Component
    {
        foreach (var roots in Roots.Values)
        {
            var found = Find<T>(roots);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The first component of that type in these roots (a scene's, in the inspector callback).</summary>
    public static T Find<T>(GameObject[] roots) where T : Component => Layout.Find<T>(roots);

    /// <summary>The behaviours of that type on active objects, wherever they stand (the engine's own list).</summary>
    public static T[] Live<T>() where T : Behaviour
    {
        var all = (List<Behaviour>)typeof(StandIn).Assembly.GetType("UnityEngine.Engine")
            .GetField("s_Behaviours", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return all.OfType<T>().Where(b => b != null && b.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>A collider on a new object of that name and tag.</summary>
    public static Collider2D Collider(string name = "Player", string tag = "Untagged") =>
        new GameObject(name) { tag = tag }.AddComponent<CircleCollider2D>();

    /// <summary>A contact: the collider (a new "Player" one if none is given) enters the target's trigger.</summary>
    public static void Touch(Component target, Collider2D with = null) =>
        target.gameObject.SendMessage("OnTriggerEnter2D", with ?? Collider());

    public static T Get<T>(object owner, string field) => Layout.Get<T>(owner, field);

    public static void Set(object owner, string field, object value) => Layout.Set(owner, field, value);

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
