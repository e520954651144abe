// Stand-in for the Unity engine: the frame loop that Unity runs, stepped here by the host.
// A step wakes new components (Awake, then Start), runs FixedUpdate, Update and OnAnimatorMove,
// resumes coroutines, and ends with the destroys asked for during the step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Scene
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Component> s_toAwake = new List<Component>();
        private static readonly List<Component> s_toStart = new List<Component>();
        private static readonly List<Component> s_started = new List<Component>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Object> s_toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        private static int s_frame;

        public static IEnumerable<GameObject> Objects { get { return s_objects; } }

        /// <summary>Empties the scene and resets the clock, the input and the engine's statics.</summary>
        public static void Clear()
        {
            s_objects.Clear();
            s_toAwake.Clear();
            s_toStart.Clear();
            s_started.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            s_frame = 0;
            Input.Reset();
            EventSystem.current = null;
            Terrain.activeTerrain = null;
        }

        /// <summary>Advances one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            s_frame++;

            foreach (Component component in s_toAwake.ToArray())
            {
                if (component.gameObject.activeSelf)
                {
                    s_toAwake.Remove(component);
                    s_toStart.Add(component);
                    Invoke(component, "Awake");
                }
            }
            foreach (Component component in s_toStart.ToArray())
            {
                if (IsRunning(component))
                {
                    s_toStart.Remove(component);
                    s_started.Add(component);
                    Invoke(component, "Start");
                }
            }
            // Each message runs exactly once per step with the step's deltaTime, whereas Unity
            // runs FixedUpdate on its own fixed timestep, zero or more times a frame.
            foreach (string message in new[] { "FixedUpdate", "Update", "OnAnimatorMove" })
            {
                foreach (Component component in s_started.ToArray())
                {
                    if (IsRunning(component))
                    {
                        Invoke(component, message);
                    }
                }
            }
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                // A disabled behaviour loses its coroutines here for good, unlike Unity, where
                // setting enabled to false leaves them running and only deactivating or destroying
                // the object stops them.
                if (!IsRunning(coroutine.Owner))
                {
                    s_coroutines.Remove(coroutine);
                }
                else if (coroutine.Frame < s_frame && Time.time >= coroutine.ResumeTime)
                {
                    s_coroutines.Remove(coroutine);
                    Resume(coroutine);
                }
            }

            Input.EndFrame();
            foreach (Object obj in s_toDestroy.ToArray())
            {
                Destroy(obj);
            }
            s_toDestroy.Clear();
        }

        internal static void Register(GameObject gameObject)
        {
            s_objects.Add(gameObject);
        }

        internal static void Added(Component component)
        {
            if (component is Behaviour)
            {
                s_toAwake.Add(component);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            s_toDestroy.Add(obj);
        }

        /// <summary>Runs the routine to its next yield and schedules when it goes on.</summary>
        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.Routine.MoveNext())
            {
                return;
            }
            // Any yield other than WaitForSeconds, including a yielded Coroutine or nested
            // routine, waits only until the next step, unlike Unity, which waits for a yielded
            // Coroutine to finish.
            WaitForSeconds wait = coroutine.Routine.Current as WaitForSeconds;
            coroutine.ResumeTime = wait == null ? 0f : Time.time + wait.Seconds;
            coroutine.Frame = s_frame;
            s_coroutines.Add(coroutine);
        }

        internal static void Invoke(Component component, string methodName, object value = null)
        {
            MethodInfo method = FindMessage(component.GetType(), methodName);
            if (method != null)
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>Finds a message as Unity does: by name, private or not, on the class or its bases.</summary>
        private static MethodInfo FindMessage(Type componentType, string methodName)
        {
            if (s_messages.TryGetValue((componentType, methodName), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = componentType; type != null && found == null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.Name == methodName && method.GetParameters().Length <= 1)
                    {
                        found = method;
                    }
                }
            }
            s_messages[(componentType, methodName)] = found;
            return found;
        }

        private static bool IsRunning(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            return !component.IsDestroyed && component.gameObject.activeSelf && (behaviour == null || behaviour.enabled);
        }

        private static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            Component[] components = gameObject != null ? gameObject.m_components.ToArray() : new[] { (Component)obj };
            foreach (Component component in components)
            {
                if (s_toStart.Contains(component) || s_started.Contains(component))
                {
                    Invoke(component, "OnDestroy");
                }
                component.IsDestroyed = true;
                component.gameObject.m_components.Remove(component);
                s_toAwake.Remove(component);
                s_toStart.Remove(component);
                s_started.Remove(component);
            }
            if (gameObject != null)
            {
                gameObject.IsDestroyed = true;
                s_objects.Remove(gameObject);
            }
        }
    }
}
