// Stands in for the Unity engine: the Transform, which keeps its pose local to its parent.
using System;
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// No scale is kept, so world and local positions differ only by the parents' rotations and
        /// positions; Unity's Transform also applies scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.rotation * localPosition + parent.position; }
            set { localPosition = parent == null ? value : (Quaternion)N.Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : (Quaternion)N.Quaternion.Inverse(parent.rotation) * value; }
        }

        // The angles that Quaternion.Euler turns back into this rotation, each from 0 to 360.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = rotation;
                Vector3 radians = new Vector3((float)Math.Asin(Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1)),
                    (float)Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y)),
                    (float)Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z)));
                return new Vector3(Degrees(radians.x), Degrees(radians.y), Degrees(radians.z));
            }
        }

        static float Degrees(float radians) { return (radians * 180 / (float)Math.PI + 360) % 360; }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Transform root { get { return parent == null ? this : parent.root; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

        public void SetAsLastSibling()
        {
            // With no parent this throws, where Unity moves a root object to the end of the
            // scene's roots.
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            N.Vector3 f = worldPosition - position;
            if (f == N.Vector3.Zero)
                return;
            f = N.Vector3.Normalize(f);
            N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(worldUp, f)), u = N.Vector3.Cross(f, r);
            rotation = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }
}
