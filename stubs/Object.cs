// Stands in for the Unity engine: the scene's objects, their components and the messages they get.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;

        public virtual string name { get; set; }

        static bool Dead(Object o) { return o is null || o.dead; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || Dead(a) && Dead(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static void Destroy(Object obj, float t = 0)
        {
            // The cast throws when given a component, where Unity's Destroy removes just that
            // component.
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active<T>().FirstOrDefault();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = Owner(original);
            GameObject copy = Clone(source, null);
            Engine.Refresh(copy);
            return copy as T ?? copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = Owner(copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        static GameObject Owner(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                // The copy is shallow, so a field that refers to something inside the source
                // hierarchy still refers to the source, where Unity points such references at the
                // matching part of the copy.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is Behaviour b)
                    b.awake = b.live = b.started = false;
                copy.components.Add(k);
            }
            foreach (Transform child in source.transform)
                Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get; private set; } = true;
        internal bool inScene { get { return Engine.objects.Contains(this); } }
        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return new T[0];
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null, and so does a tag that is not defined,
            // unlike Unity, which throws for an undefined tag.
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>()
        {
            Transform t = transform;
            while (t.parent != null && t.GetComponent<T>() == null)
                t = t.parent;
            return t.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, live, started;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; Refresh(); } }

        // Awake comes the first time the object is active in the scene; OnEnable and OnDisable
        // whenever the behaviour starts or stops taking part in the frame.
        internal void Refresh()
        {
            bool active = !dead && gameObject.inScene && gameObject.activeInHierarchy;
            if (active && !awake)
            {
                awake = true;
                Send("Awake");
            }
            if ((active && enabled) != live)
            {
                live = !live;
                Send(live ? "OnEnable" : "OnDisable");
            }
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // On an inactive object the coroutine silently never runs, where Unity logs an error
            // instead; nothing is returned, where Unity returns a Coroutine.
            Engine.Resume(new Engine.Routine { owner = this, it = routine });
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Call(methodName, time));
        }

        IEnumerator Call(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
