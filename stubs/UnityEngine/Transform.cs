// Engine stand-in: Unity's Transform - the hierarchy with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            // When worldPositionStays is true, Unity also changes localScale to keep the world
            // scale. This stub keeps only position and rotation and leaves localScale as it was.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (gameObject.activeInHierarchy) Engine.Activated(gameObject);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : (parentTransform.rotation * localRot).Normalized();
            set => localRot = parentTransform == null ? value.Normalized() : (Quaternion.Inverse(parentTransform.rotation) * value.Normalized()).Normalized();
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(scale, p);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, scale.x), Div(v.y, scale.y), Div(v.z, scale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        // Поиск по пути "A/B/C" среди детей, неактивные тоже.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
