// Stands in for the Unity engine: time, the log, prefabs under Resources/, what coroutines yield,
// and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    // A prefab is a text file: a line a GameObject, two more spaces for each level under its
    // parent, as "Name: Component, Component" with the components named by their class.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Type[] types = typeof(Object).Assembly.GetTypes().Concat(Assembly.Load("Assembly-CSharp").GetTypes()).ToArray();
            List<Transform> parents = new List<Transform>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(':');
                GameObject go = new GameObject(parts[0]);
                Engine.objects.Remove(go);
                parents.RemoveRange(depth, parents.Count - depth);
                go.transform.SetParent(depth > 0 ? parents[depth - 1] : null);
                parents.Add(go.transform);
                foreach (string c in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    go.AddComponent(types.First(t => t.Name == c));
            }
            return parents[0].gameObject as T;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class SerializeFieldAttribute : Attribute { }

    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type requiredComponent, Type requiredComponent2) { }
    }
}
