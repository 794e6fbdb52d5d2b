// Stand-in for Unity 4's Transform: local position, rotation and scale under a parent, so that
// children move with it; world position and rotation are worked out through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            // Parents' localScale is ignored, unlike in Unity. Under an unrotated parent scaled 2,
            // a child at local (1, 0, 0) sits 1 unit from the parent here and 2 in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }
}
