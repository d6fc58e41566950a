// Stands in for the Unity engine: bodies, sphere colliders, rays, the camera, the animator's flags
// and sound; there is no simulation, rendering or audio.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        // A force acts for one fixed step of 0.02 seconds.
        public void AddForce(Vector3 force)
        {
            // The velocity changes at once, where Unity applies the force during the next physics
            // step.
            velocity = velocity + force / mass * 0.02f;
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Rigidbody rigidbody;
    }

    public static class Physics
    {
        // The nearest active sphere that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = float.MaxValue;
            foreach (SphereCollider s in Engine.Active<SphereCollider>())
            {
                Vector3 m = origin - s.transform.position;
                float b = N.Vector3.Dot(m, d), disc = b * b - m.sqrMagnitude + s.radius * s.radius;
                float t = -b - (float)Math.Sqrt(disc);
                if (disc < 0 || t < 0 || t > maxDistance || t >= nearest)
                    continue;
                nearest = t;
                hitInfo.point = origin + d * t;
                hitInfo.rigidbody = s.GetComponentInParent<Rigidbody>();
            }
            return nearest < float.MaxValue;
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get { return Engine.Active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// An unknown name gives false with no message; Unity also returns false but warns that the
        /// parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class AudioSource : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
