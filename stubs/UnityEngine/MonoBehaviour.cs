// Stand-in for Unity's MonoBehaviour (UnityEngine): the base of scripts; its messages are called by the engine loop (Engine.cs).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.s_Coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }

        public void Invoke(string methodName, float time) => Engine.s_Invokes.Add(new Engine.Invocation(this, methodName, Engine.s_Time + time));
    }
}
