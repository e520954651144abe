// Stand-in for the Unity engine: the animator's parameters and state callbacks. Nothing plays:
// the host calls a StateMachineBehaviour's OnStateEnter, OnStateUpdate and OnStateExit, and sets
// the root motion, the transition flag and the reset of triggers as the animator would.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<string, int> s_hashes = new Dictionary<string, int>();
        private readonly Dictionary<int, float> m_values = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public Vector3 deltaPosition { get; set; }

        /// <summary>Set by the host while a transition plays.</summary>
        public bool inTransition { get; set; }

        public static int StringToHash(string name)
        {
            if (!s_hashes.TryGetValue(name, out int hash))
            {
                hash = s_hashes.Count + 1;
                s_hashes.Add(name, hash);
            }
            return hash;
        }

        public bool IsInTransition(int layerIndex) { return inTransition; }

        public float GetFloat(int id) { return m_values.TryGetValue(id, out float value) ? value : 0f; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public void SetFloat(int id, float value) { m_values[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        /// <summary>Moves the value toward the target as a lag of dampTime seconds would.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            float step = dampTime > 0f ? 1f - (float)System.Math.Exp(-deltaTime / dampTime) : 1f;
            SetFloat(name, current + (value - current) * step);
        }

        public bool GetBool(int id) { return GetFloat(id) != 0f; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public void SetBool(int id, bool value) { SetFloat(id, value ? 1f : 0f); }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        /// <summary>A trigger reads true through GetBool until it is reset.</summary>
        public void SetTrigger(string name) { SetBool(name, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
