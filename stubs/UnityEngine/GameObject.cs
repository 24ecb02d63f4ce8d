// Plain stand-in for Unity's GameObject (hierarchy node with components, activation, tags,
// Find), not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal SceneData sceneData;
        Transform tr;
        string tagValue = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneData = Engine.activeScene;
            tr = components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
            AttachComponent(tr);
            Engine.objects.Add(this);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes "Untagged"; Unity throws a
        /// UnityException when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored as the layer here; Unity rejects values outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tagValue == t;

        internal SceneData RootScene { get { Transform t = tr; while (t.parentT != null) t = t.parentT; return t.gameObject.sceneData; } }
        internal bool IsTemplate => RootScene == Engine.prefabScene;
        internal bool ActiveChain { get { for (Transform t = tr; t != null; t = t.parentT) if (!t.gameObject.activeSelfFlag) return false; return true; } }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && ActiveChain && !IsTemplate;
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            activeSelfFlag = value;
            Engine.RefreshHierarchy(this);
        }

        // ---- components ----
        internal void AttachComponent(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return tr;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (c is MonoBehaviour mb) Engine.Refresh(mb);
            return c;
        }

        void ReplaceTransform(Transform n)
        {
            Transform old = tr;
            old.CopyLocalTo(n);
            n.go = this;
            n.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = n;
            n.children.AddRange(old.children);
            foreach (Transform c in n.children) c.parentT = n;
            old.children.Clear(); old.parentT = null; old.destroyed = true;
            components[components.IndexOf(old)] = n;
            tr = n;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeSelfFlag) yield break;
            yield return this;
            foreach (Transform c in tr.children.ToArray())
                foreach (GameObject g in c.gameObject.Subtree(includeInactive)) yield return g;
        }

        // ---- finding ----
        public static GameObject Find(string name) => Engine.FindByPath(name, false);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects(false).Where(g => g.tagValue == tag).ToArray();
    }
}
