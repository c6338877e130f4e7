// Stand-in for Unity's UnityEvent (UnityEngine.Events): its listeners are set in the inspector, which the blank scenes leave empty.
namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent
    {
        // No listeners: nothing to call.
        public void Invoke() { }
    }
}
