// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local and world
// position, rotation and scale (world position ignores the parents' scale).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only position and rotation are carried over; localScale is left as it was, whereas Unity's
    /// parent setter also adjusts it so the world scale stays the same.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get { return parentField; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentField?.children.Remove(this);
                parentField = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root
        {
            get { return parentField == null ? this : parentField.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, whereas
            // Unity throws its own UnityException.
            return children[index];
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.position + parentField.rotation * localPosition; }
            set { localPosition = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * (value - parentField.position); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
