// Stand-in for Unity 4's GameObject: a named, tagged object in the scene with a Transform and
// components. Engine.Asset makes one outside the scene (a prefab or a resource).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool keepOnLoad;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            Attach(transform);
            if (!asset) Engine.scene.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool Live { get { return !isAsset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.ActivationChanged(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (Live) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null); }

        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }

        /// <summary>
        /// Unity reads a name containing a slash as a path down the hierarchy. This stub compares
        /// the whole string with each object's name and returns the first active object in
        /// Engine.scene whose name matches exactly.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }
}
