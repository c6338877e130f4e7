// Stand-in for Unity's Resources (UnityEngine): there are no assets, so Load gives a blank one.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // A new blank asset; a GameObject (or a component on one) comes inactive.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(GameObject) && !typeof(Component).IsAssignableFrom(typeof(T)))
                return (T)Activator.CreateInstance(typeof(T), true);
            var go = new GameObject(Path.GetFileName(path));
            go.SetActive(false);
            return typeof(T) == typeof(GameObject) ? (T)(Object)go : (T)(Object)Engine.AddComponent(go, typeof(T));
        }
    }
}
