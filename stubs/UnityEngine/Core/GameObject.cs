// Stand-in for Unity's GameObject: components, activation with Unity's messages, tag and layer, Find by name among active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal string m_Scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = SceneManagement.SceneManager.SceneForNewObjects;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.s_GameObjects.Add(this);
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        // Made by Instantiate: no components yet, no messages.
        internal GameObject(string name, bool bare)
        {
            this.name = name;
            m_Scene = SceneManagement.SceneManager.SceneForNewObjects;
            Engine.s_GameObjects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)m_Components[0]; } }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored as the layer here, while Unity only accepts layers in the range 0 to
        /// 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool parentActive = transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (parentActive) Engine.HierarchyActivationChanged(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform) == componentType)
            {
                if (!(transform is RectTransform)) Transform.ConvertToRect(this);
                return transform;
            }
            if (typeof(Transform) == componentType) return transform;
            Engine.AddRequiredComponents(this, componentType);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Components<T>(this).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list, true);
            return list.ToArray();
        }

        // The object asked is always searched; includeInactive decides about its children only.
        static void Collect<T>(Transform t, bool includeInactive, List<T> list, bool self = false)
        {
            if (!self && !includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(Components<T>(t.gameObject));
            foreach (var child in t.m_Children.ToList()) Collect(child, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && t.gameObject.activeInHierarchy) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(Components<T>(t.gameObject));
            return list.ToArray();
        }

        static IEnumerable<T> Components<T>(GameObject go)
        {
            return go.m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToList();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] path = name.TrimStart('/').Split('/');
            foreach (var go in Engine.s_GameObjects.ToList())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                if (name.StartsWith("/") && go.transform.m_Parent != null && path.Length == 1) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.name == path[i];
                }
                if (ok) return go;
            }
            return null;
        }
    }
}
