// Stand-in for the Unity engine's Transform and RectTransform: the parent/child hierarchy with local
// position and scale (no rotation); a RectTransform's anchoredPosition is its local x,y.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent => parentT;

        public int childCount => children.Count;

        /// <summary>
        /// An index outside the children throws the list's ArgumentOutOfRangeException here, where
        /// Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => Reparent(parent, true);

        internal void Reparent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position;
            Vector3 scale = LossyScale();
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 ps = parent == null ? new Vector3(1f, 1f, 1f) : parent.LossyScale();
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
            }
            if (was != gameObject.activeInHierarchy)
            {
                EngineLoop.Refresh(gameObject);
            }
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        internal Vector3 LossyScale()
        {
            Vector3 s = localScale;
            if (parentT == null)
            {
                return s;
            }
            Vector3 p = parentT.LossyScale();
            return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = LossyScale();
            Vector3 o = position;
            return new Vector3(o.x + point.x * s.x, o.y + point.y * s.y, o.z + point.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = LossyScale();
            Vector3 o = position;
            return new Vector3(Div(point.x - o.x, s.x), Div(point.y - o.y, s.y), Div(point.z - o.z, s.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Only stored: nothing here sizes a rect from it, while in Unity it changes the
        /// RectTransform's rect.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }
}
