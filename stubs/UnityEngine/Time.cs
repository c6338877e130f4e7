// Stand-in for Unity's Time (UnityEngine): the frame's deltas, set by the engine loop, and the time scale.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
