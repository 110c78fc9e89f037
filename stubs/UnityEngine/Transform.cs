// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, with positions,
// Euler rotations (applied z, then x, then y, as in Unity) and scales through the parents.
// Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] Vector3 m_localPosition;
        [SerializeField] Vector3 m_localEulerAngles;
        [SerializeField] Vector3 m_localScale = Vector3.one;
        Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            m_parent?.m_children.Remove(this);
            m_parent = newParent;
            m_parent?.m_children.Add(this);
            // Only the position is kept; Unity's SetParent with worldPositionStays also keeps
            // world rotation and scale.
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localEulerAngles
        {
            // Returns the angles as set, so -90 stays -90; Unity stores a rotation and reads back
            // angles in 0 to 360, giving 270.
            get { return m_localEulerAngles; }
            set { m_localEulerAngles = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Vector3 up => TransformDirection(Vector3.up);

        public Vector3 forward => TransformDirection(Vector3.forward);

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = m_localPosition + Rotate(m_localEulerAngles, Vector3.Scale(m_localScale, point), false);
            return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_parent == null ? point : m_parent.InverseTransformPoint(point);
            Vector3 local = Rotate(m_localEulerAngles, inParent - m_localPosition, true);
            return new Vector3(local.x / m_localScale.x, local.y / m_localScale.y, local.z / m_localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            Vector3 inParent = Rotate(m_localEulerAngles, direction, false);
            return m_parent == null ? inParent : m_parent.TransformDirection(inParent);
        }

        static Vector3 Rotate(Vector3 euler, Vector3 v, bool inverse)
        {
            if (inverse)
            {
                v = RotateY(v, -euler.y);
                v = RotateX(v, -euler.x);
                return RotateZ(v, -euler.z);
            }
            v = RotateZ(v, euler.z);
            v = RotateX(v, euler.x);
            return RotateY(v, euler.y);
        }

        static Vector3 RotateX(Vector3 v, float degrees)
        {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x, c * v.y - s * v.z, s * v.y + c * v.z);
        }

        static Vector3 RotateY(Vector3 v, float degrees)
        {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(c * v.x + s * v.z, v.y, -s * v.x + c * v.z);
        }

        static Vector3 RotateZ(Vector3 v, float degrees)
        {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax = Vector2.one;
    }
}
