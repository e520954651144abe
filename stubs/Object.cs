// Stand-in for the Unity engine: objects, components and the attributes the game's scripts use.
// Nothing is rendered; the host (the example or a test) builds the scene and steps its frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.IsDestroyed;
        }

        internal bool IsDestroyed { get; set; }

        /// <summary>Destroys a GameObject or a Component at the end of the current step.</summary>
        public static void Destroy(Object obj)
        {
            Scene.QueueDestroy(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            transform = AddComponent<Transform>();
            Scene.Register(this);
        }

        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }

        public void SetActive(bool value)
        {
            // Only sets the flag: no OnEnable or OnDisable is called, unlike Unity, where
            // activating or deactivating an object calls them on its behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_components.Add(component);
            // A behaviour is only queued here and gets Awake at the next Scene.Step, unlike Unity,
            // where AddComponent calls Awake at once on an active object.
            Scene.Added(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in m_components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Calls the named method, private or not, on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is skipped silently, unlike Unity, whose SendMessage
            // by default logs an error when nothing receives it.
            foreach (Component component in m_components.ToArray())
            {
                Scene.Invoke(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Scene.Resume(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        internal MonoBehaviour Owner { get; }
        internal IEnumerator Routine { get; }
        internal float ResumeTime { get; set; }
        internal int Frame { get; set; }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
