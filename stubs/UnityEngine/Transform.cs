// Stand-in for UnityEngine's Transform and RectTransform (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    // Position, rotation and scale in a parent's space, and the ordered children.
    // Local Euler angles are kept beside the rotation, so rotations about z stay exact (2D UI).
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = new Vector3(0, 0, 0);
        Quaternion m_LocalRotation = new Quaternion(0, 0, 0, 1);
        Vector3 m_LocalEuler = new Vector3(0, 0, 0);
        Vector3 m_LocalScale = new Vector3(1, 1, 1);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform cannot be its own ancestor.");
                    return;
                }
            }
            Vector3 position = this.position;
            float worldZ = 0f;
            bool flat = TryWorldZ(out worldZ);
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            GameObject go = m_GameObject;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(go);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                if (parent.m_GameObject.m_InScene != go.m_InScene)
                {
                    Engine.SetInScene(go, parent.m_GameObject.m_InScene);
                }
            }
            else if (go.m_InScene)
            {
                Engine.AddRoot(go);
            }
            if (worldPositionStays)
            {
                this.position = position;
                float parentZ = 0f;
                if (flat && (parent == null || parent.TryWorldZ(out parentZ)))
                {
                    SetZ(worldZ - parentZ);
                }
                else
                {
                    this.rotation = rotation;
                }
                Vector3 ps = parent != null ? parent.lossyScale : new Vector3(1, 1, 1);
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Refresh(go);
        }

        void SetZ(float z)
        {
            localEulerAngles = new Vector3(0, 0, z);
        }

        // Direct children by name; "a/b/c" walks a path. Inactive children count.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in cur.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                cur = next;
            }
            return cur;
        }

        List<Transform> Siblings()
        {
            // Root order is not kept (draw order only matters under a canvas).
            return m_Parent != null ? m_Parent.m_Children : null;
        }

        /// <summary>
        /// A transform without a parent returns here and keeps its place, so SetSiblingIndex,
        /// SetAsFirstSibling and SetAsLastSibling do nothing on root objects in this stub, unlike
        /// Unity, where they reorder the roots within their scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings();
            if (s == null)
            {
                return;
            }
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = Normalize(value);
                m_LocalEuler = m_LocalRotation.eulerAngles;
            }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(Deg(m_LocalEuler.x), Deg(m_LocalEuler.y), Deg(m_LocalEuler.z)); }
            set
            {
                m_LocalEuler = new Vector3(Deg(value.x), Deg(value.y), Deg(value.z));
                m_LocalRotation = Quaternion.Euler(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                float z;
                if (TryWorldZ(out z))
                {
                    return Quaternion.Euler(0, 0, z);
                }
                return m_Parent == null ? m_LocalRotation : Normalize(m_Parent.rotation * m_LocalRotation);
            }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get
            {
                float z;
                return TryWorldZ(out z) ? new Vector3(0, 0, Deg(z)) : rotation.eulerAngles;
            }
            set
            {
                float parentZ = 0f;
                if (value.x == 0 && value.y == 0 && (m_Parent == null || m_Parent.TryWorldZ(out parentZ)))
                {
                    localEulerAngles = new Vector3(0, 0, value.z - parentZ);
                }
                else
                {
                    rotation = Quaternion.Euler(value);
                }
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        // Rotation by Euler angles in local space.
        public void Rotate(Vector3 eulers)
        {
            if (eulers.x == 0 && eulers.y == 0 && IsFlat())
            {
                SetZ(m_LocalEuler.z + eulers.z);
            }
            else
            {
                localRotation = m_LocalRotation * Quaternion.Euler(eulers);
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (axis.x == 0 && axis.y == 0)
            {
                // About z (or a zero axis: no turn); in a flat chain world z and local z agree.
                float z;
                if (axis.z != 0 && IsFlat() && (relativeTo == Space.Self || TryWorldZ(out z)))
                {
                    SetZ(m_LocalEuler.z + (axis.z > 0 ? angle : -angle));
                    return;
                }
                if (axis.z == 0)
                {
                    return;
                }
            }
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
            {
                localRotation = m_LocalRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        // Moves along the local axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            Vector3 d = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
            return new Vector3(Div(d.x, m_LocalScale.x), Div(d.y, m_LocalScale.y), Div(d.z, m_LocalScale.z));
        }

        bool IsFlat()
        {
            return m_LocalEuler.x == 0 && m_LocalEuler.y == 0;
        }

        // The world z angle when this and every parent turn about z only.
        internal bool TryWorldZ(out float z)
        {
            double sum = 0;
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (!t.IsFlat())
                {
                    z = 0;
                    return false;
                }
                sum += t.m_LocalEuler.z;
            }
            z = Deg(sum);
            return true;
        }

        static float Deg(double d)
        {
            d %= 360.0;
            if (d < 0)
            {
                d += 360.0;
            }
            return d >= 360.0 ? 0f : (float)d;
        }

        static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        static Quaternion Normalize(Quaternion q)
        {
            double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
            return n < 1e-9 ? new Quaternion(0, 0, 0, 1) : new Quaternion((float)(q.x / n), (float)(q.y / n), (float)(q.z / n), (float)(q.w / n));
        }

        // Copies position, rotation and scale (Instantiate).
        internal virtual void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalEuler = src.m_LocalEuler;
            m_LocalScale = src.m_LocalScale;
        }

        // Takes the place of another transform of the same object (Transform -> RectTransform).
        internal void TakeOver(Transform old)
        {
            CopyFrom(old);
            m_Parent = old.m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = this;
                m_Children.Add(child);
            }
            old.m_Children.Clear();
        }
    }

    // The transform of UI objects. Simple model: anchors at the parent's centre, so localPosition.xy == anchoredPosition.
    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100, 100);
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        /// <summary>
        /// The rectangle's size is sizeDelta alone in this stub. Unity adds the anchors' spread
        /// times the parent's size, which agrees with this only while anchorMin equals anchorMax.
        /// </summary>
        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>
        /// This is simply localPosition's x and y, whatever the anchors and pivot are. In Unity it
        /// is the pivot's offset from the anchor reference point, so it drifts away from
        /// localPosition when the anchors or the parent's rectangle change.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Anchors and pivot are only stored: setting them moves nothing and resizes nothing in
        /// this stub, unlike Unity, which recomputes the rectangle from them.
        /// </summary>
        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        // In local space, around the pivot, sized by sizeDelta.
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                m_SizeDelta = r.m_SizeDelta;
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_Pivot = r.m_Pivot;
            }
        }
    }
}
