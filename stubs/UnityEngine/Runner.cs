// Stand-in only (UnityEngine): a kept object whose Update drives a stand-in library (DOTween, the Photon stand-in) once per frame.
using System;

namespace UnityEngine
{
    internal sealed class Runner : MonoBehaviour
    {
        Action m_Update;

        void Update() { m_Update(); }

        // A fresh start (StandIn.SetDataPath) destroys it; its owner then finds it null and starts afresh.
        internal static Runner Create(string name, Action update)
        {
            var go = new GameObject(name);
            DontDestroyOnLoad(go);
            Runner runner = go.AddComponent<Runner>();
            runner.m_Update = update;
            return runner;
        }
    }
}
