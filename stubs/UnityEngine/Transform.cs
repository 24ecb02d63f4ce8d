// Plain stand-in for Unity's Transform and RectTransform (parent/child hierarchy with local and
// world position, rotation and scale; RectTransform's anchoredPosition is stored in localPosition),
// not the real engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined here, and Transform.Rotate ignores its relativeTo argument and always
    /// turns the transform about its local axes; Unity also defines Space.World, where Rotate turns
    /// it about world axes instead.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        internal void CopyLocalTo(Transform t) { t.lp = lp; t.lr = lr; t.ls = ls; }

        // ---- hierarchy ----
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            if (!(p is null) && p.IsChildOf(this)) { Debug.LogError("SetParent: a Transform cannot be parented to itself or its child."); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            SceneData oldScene = go.RootScene;
            parentT?.children.Remove(this);
            parentT = p;
            if (p is null) go.sceneData = oldScene; else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            Engine.RefreshHierarchy(go);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x != 0 ? a.x / b.x : 0, b.y != 0 ? a.y / b.y : 0, b.z != 0 ? a.z / b.z : 0);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // ---- world space ----
        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lr * Vector3.Scale(ls, p) + lp;
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        // ---- movement ----
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => localRotation = lr * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public RectTransform() { }

        /// <summary>Stored as localPosition's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
