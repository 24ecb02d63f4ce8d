// Plain stand-in for Unity's UnityEngine.Object (naming, destroyed-equals-null, Destroy,
// Instantiate, FindObjectOfType, DontDestroyOnLoad), not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    /// <summary>
    /// Gives engine objects a name, plus a destroyed flag that makes == and the bool conversion
    /// treat them as null. Destroy queues an object for the end of the frame or on a timed list,
    /// DontDestroyOnLoad moves a root object into the ddol scene, and the Find methods search
    /// Engine's live objects. Instantiate goes through Cloner, which builds the copied hierarchy
    /// while Awake and OnEnable are held back. It then copies script fields, turning references to
    /// originals into references to their copies, before Engine.RefreshObjects wakes the new
    /// objects. Unlike Unity, which copies only serialized fields, Cloner copies every instance
    /// field that a script class declares, private and NonSerialized ones included. A reference
    /// whose type it cannot copy keeps the value the clone's own constructor gave it.
    /// </summary>
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }

        internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return !la && !lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        // ---- destruction ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) Engine.timedDestroy.Add(new KeyValuePair<Object, double>(obj, Engine.time + t));
            else if (!Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            if (go.sceneData != Engine.prefabScene) go.sceneData = Engine.ddolScene;
        }

        // ---- instantiation ----
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, position, rotation);

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // ---- finding ----
        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjects(typeof(T), false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
    }
#pragma warning restore CS0660, CS0661

    /// <summary>Instantiate's copy of a hierarchy: fields copied, references inside the copy remapped.</summary>
    internal static class Cloner
    {
        sealed class Ctx
        {
            public readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        }

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot is null)
            {
                if (original is ScriptableObject so)
                {
                    var ctx0 = new Ctx();
                    var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                    ctx0.map[so] = copy;
                    CopyFields(so, copy, typeof(ScriptableObject), ctx0);
                    copy.name = so.name + "(Clone)";
                    return copy;
                }
                Object c = original.ShallowCopy();
                c.name = original.name + "(Clone)";
                return c;
            }
            var ctx = new Ctx();
            var created = new List<GameObject>();
            Engine.suspend++;
            GameObject root;
            try
            {
                root = CreateObjects(srcRoot, ctx, created);
                foreach (var pair in ctx.map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyComponent(sc, (Component)pair.Value, ctx);
                root.name = srcRoot.name + "(Clone)";
                Transform rt = root.transform;
                rt.localPosition = srcRoot.transform.localPosition;
                rt.localRotation = srcRoot.transform.localRotation;
                rt.localScale = srcRoot.transform.localScale;
                if (parent != null) rt.SetParent(parent, false);
                else root.sceneData = Engine.activeScene;
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            }
            finally { Engine.suspend--; }
            Engine.RefreshObjects(created);
            return (Object)ctx.map[original];
        }

        static GameObject CreateObjects(GameObject src, Ctx ctx, List<GameObject> created)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            created.Add(go);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelf;
            ctx.map[src] = go;
            ctx.map[src.transform] = go.transform;
            src.transform.CopyLocalTo(go.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                ctx.map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                GameObject cc = CreateObjects(child.gameObject, ctx, created);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Ctx ctx)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
            CopyFields(src, dst, typeof(Component), ctx);
        }

        static bool IsEngineCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ScriptableObject) || t == typeof(object);

        static void CopyFields(object src, object dst, Type stopAt, Ctx ctx)
        {
            for (Type t = src.GetType(); t != null && !IsEngineCore(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    if (TryConvert(v, ctx, out object nv)) f.SetValue(dst, nv);
                }
            }
        }

        static bool IsSerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
            && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);

        /// <summary>Gives the clone's value for v; false when the field keeps the clone's own value.</summary>
        static bool TryConvert(object v, Ctx ctx, out object result)
        {
            result = v;
            if (v is null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { result = ctx.map.TryGetValue(o, out object m) ? m : o; return true; }
            if (ctx.map.TryGetValue(v, out object done)) { result = done; return true; }
            Type t = v.GetType();
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                ctx.map[v] = na;
                for (int i = 0; i < arr.Length; i++) if (TryConvert(arr.GetValue(i), ctx, out object e)) na.SetValue(e, i);
                result = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var nl = (IList)Activator.CreateInstance(t);
                ctx.map[v] = nl;
                foreach (object item in src) nl.Add(TryConvert(item, ctx, out object e) ? e : item);
                result = nl; return true;
            }
            if (v is UnityEventBase ev) { result = ev.CloneRemapped(x => x is Object xo && ctx.map.TryGetValue(xo, out object m) ? m : x); ctx.map[v] = result; return true; }
            if (IsSerializableClass(t))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                ctx.map[v] = copy;
                CopyFields(v, copy, typeof(object), ctx);
                result = copy; return true;
            }
            return false;
        }
    }
}
