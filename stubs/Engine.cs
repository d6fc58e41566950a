// Stands in for the Unity engine: its frame loop, which runs the scene's messages, coroutines and
// destroys in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float due;
            public bool atEnd;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject go, float at)> destroys = new List<(GameObject, float)>();
        static List<Routine> routines = new List<Routine>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Send("Update");
            Run(r => !r.atEnd && r.due <= Time.time);
            Send("LateUpdate");
            Run(r => r.atEnd);
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(d);
                Kill(d.go);
            }
        }

        public static void Clear()
        {
            foreach (GameObject o in objects.ToArray())
                Kill(o);
            routines.Clear();
            destroys.Clear();
            Time.time = Time.deltaTime = 0;
        }

        internal static IEnumerable<GameObject> Active() { return objects.Where(o => o.activeInHierarchy); }
        internal static IEnumerable<T> Active<T>() { return Active().SelectMany(o => o.components).OfType<T>(); }

        internal static void Refresh(GameObject root)
        {
            foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true))
                b.Refresh();
        }

        // Runs a coroutine to its next yield and files it by what it waits for; it ends with its
        // behaviour or when its object is inactive.
        internal static void Resume(Routine r)
        {
            if (r.owner.dead || !r.owner.gameObject.activeInHierarchy || !r.it.MoveNext())
                return;
            // Only WaitForEndOfFrame and WaitForSeconds are told apart; any other yielded value, a
            // nested IEnumerator included, just waits for the next step, where Unity runs a
            // yielded IEnumerator as a nested coroutine and waits for it.
            r.atEnd = r.it.Current is WaitForEndOfFrame;
            r.due = Time.time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        static MonoBehaviour[] Behaviours() { return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray(); }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.live)
                    b.Send(message);
        }

        static void Run(Func<Routine, bool> due)
        {
            Routine[] now = routines.Where(due).ToArray();
            routines.RemoveAll(now.Contains);
            foreach (Routine r in now)
                Resume(r);
        }

        static void Kill(GameObject go)
        {
            GameObject[] all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            foreach (GameObject o in all)
            {
                o.dead = true;
                o.components.ForEach(c => c.dead = true);
            }
            // Destroyed behaviours get OnDisable but never OnDestroy, which Unity also sends.
            Refresh(go);
            objects.RemoveAll(all.Contains);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }
    }
}
