// Stands in for the Unity engine: the UI components the scripts fill and the events they listen to.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        float current;
        public float maxValue = 1;

        public float value { get { return current; } set { current = Math.Clamp(value, 0, maxValue); } }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }

    public class UnityEvent<T>
    {
        Action<T> calls;

        public void AddListener(Action<T> call) { calls += call; }
        public void Invoke(T arg) { calls?.Invoke(arg); }
    }
}

namespace UnityEngine.Analytics
{
    // No analytics service is reached from here: each event goes to the log.
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, System.Collections.Generic.IDictionary<string, object> eventData)
        {
            Debug.Log(customEventName + " " + string.Join(", ", eventData));
        }
    }
}
