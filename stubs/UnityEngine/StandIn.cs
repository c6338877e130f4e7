// Stand-in only (UnityEngine): the door through which the start program and the tests register scenes and drive the engine's frames.
using System;

namespace UnityEngine
{
    public static class StandIn
    {
        // One root object of a registered scene: its name, its tag, and the components put on it (in that order).
        public sealed class Root
        {
            public Root(string name, params Type[] components) { Name = name; Components = components; }
            public string Name { get; }
            public string Tag { get; set; } = "Untagged";
            public Type[] Components { get; }
        }

        public static void RegisterScene(string sceneName, params Root[] roots) => Engine.s_Scenes[sceneName] = roots;

        // Raised when a scene has been built: placeholders set, roots still inactive (no Awake yet).
        public static event Action<string, GameObject[]> SceneBuilt;

        internal static void RaiseSceneBuilt(string sceneName, GameObject[] roots) => SceneBuilt?.Invoke(sceneName, roots);

        // A fresh start on a data folder: every object goes at once without messages; PlayerPrefs are read from the folder.
        public static void SetDataPath(string folder) => Engine.Reset(folder);

        public static void Step(float delta) => Engine.Step(delta);

        public static void Run(float seconds, float step = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / step - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Step(step);
        }

        public static void PressKey(KeyCode key) => Input.s_NextKeys.Add(key);
        public static void SetTouches(params Touch[] touches) => Input.s_NextTouches = touches;
        public static void SetMousePosition(Vector3 position) => Input.s_NextMousePosition = position;
    }
}
