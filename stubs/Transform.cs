// Stand-in for Unity's Transform: a local pose under an optional parent, with world values
// derived from it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        /// <summary>
        /// Internal in this stub, whereas Unity's Transform.lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => parentTransform ? Vector3.Scale(parentTransform.lossyScale, scale) : scale;

        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos) : localPos;
            set => localPos = parentTransform ? Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale) : value;
        }

        public Quaternion rotation
        {
            get => parentTransform ? parentTransform.rotation * localRot : localRot;
            set => localRot = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform root => parentTransform ? parentTransform.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                Reparent(value);
                position = p;
                rotation = r;
                scale = value ? Divide(s, value.lossyScale) : s;
            }
        }

        void Reparent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        // Places a clone under its parent with the local pose of the original.
        internal void SetParentLocal(Transform value, Transform original)
        {
            Reparent(value);
            localPos = original.localPos;
            localRot = original.localRot;
            scale = original.scale;
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
    }
}
