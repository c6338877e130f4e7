// Stand-in for Unity's Component and Behaviour (UnityEngine): the parts put on a GameObject; a Behaviour can be enabled and disabled.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_On;        // OnEnable called and OnDisable not yet
        internal bool m_Awoken;
        internal bool m_Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!m_GameObject.activeInHierarchy) return;
                if (value) Engine.TurnOn(this); else Engine.TurnOff(this);
            }
        }
    }
}
