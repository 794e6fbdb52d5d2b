// Stand-in for Unity 4's UnityEngine.Object: a name, and Unity's rule that a destroyed object
// compares equal to null. Instantiate, Destroy and DontDestroyOnLoad are carried out by Engine.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Unity's Object.ToString puts the type in parentheses after the name. This stub returns
        /// the name alone, or null when no name was set.
        /// </summary>
        public override string ToString() { return name; }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }
}
