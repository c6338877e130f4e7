// Stand-in for Unity's Object (UnityEngine): names, ids, Destroy at the end of the frame, Instantiate, and the == that makes a destroyed object null.
namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;

        internal string m_Name = "";
        internal bool m_Destroyed;
        readonly int m_Id = ++s_NextId;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        public int GetInstanceID() => m_Id;

        public static void Destroy(Object obj) { if (obj) Engine.s_PendingDestroys.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.Root(Engine.GameObjectOf(target)).m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            Transform src = Engine.GameObjectOf(original).transform;
            Vector3 position = src.position;
            Quaternion rotation = src.rotation;
            return (T)Engine.Clone(original, parent, worldPositionStays, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Engine.Clone(original, parent, true, position, rotation);

        public static implicit operator bool(Object o) => o != null;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed, bNull = (object)b == null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only the same reference counts as equal here, so a destroyed object does not equal null;
        /// Unity's Equals treats a destroyed object as null, as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => m_Id;

        /// <summary>
        /// Gives the short type name, such as "Player (GameObject)"; Unity gives the full name,
        /// such as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
    }
}
