/*
 * Base behaviour for a named character whose Animator parameters drive talking, walking and random
 * idle choices. Start subscribes to StoryManager's conversation events. When a conversation starts
 * that has a line for this character's name, the character is marked talking and, if standing
 * still, it and the player turn to face each other. Conversation end clears the talking flag, and
 * Update feeds a fresh random value to the animator every frame.
 */
using System;
using UnityEngine;

namespace APoM
{
    [RequireComponent(typeof(Animator))]
    public class NPC : MonoBehaviour
    {

        [SerializeField]
        private string _Name;

        [SerializeField]
        private float _lookAtAnimDuration = 0.5f;

        /// <summary>
        /// Parameter hashes are computed once and shared by every NPC, so property accesses avoid
        /// string lookups.
        /// </summary>
        private static readonly int _RandomParameter = Animator.StringToHash("random");
        private static readonly int _TalkingParameter = Animator.StringToHash("isTalking");
        private static readonly int _WalkingParameter = Animator.StringToHash("isWalking");

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public bool IsTalking
        {
            get
            {
                return Animator.GetBool(_TalkingParameter);
            }
            set
            {
                Animator.SetBool(_TalkingParameter, value);
            }
        }

        public bool IsWalking
        {
            get
            {
                return Animator.GetBool(_WalkingParameter);
            }
            set
            {
                Animator.SetBool(_WalkingParameter, value);
            }
        }

        protected Animator Animator { get; private set; }

        public void LookAt(Vector3 position)
        {
            // Rotates only about the y axis over _lookAtAnimDuration seconds at a linear rate, so
            // the character stays upright.
            iTween.LookTo(gameObject, iTween.Hash("looktarget", position, "time", _lookAtAnimDuration, "easetype", iTween.EaseType.linear, "axis", "y"));
        }

        protected void Awake()
        {
            Animator = GetComponent<Animator>();
        }

        protected void Start()
        {
            StoryManager.Instance.OnConversationStart += OnConversationStart;
            StoryManager.Instance.OnConversationEnd += OnConversationEnd;
        }

        protected void Update()
        {
            // Random.value lies in 0 to 1 inclusive and replaces the animator's random parameter
            // every frame.
            Animator.SetFloat(_RandomParameter, UnityEngine.Random.value);
        }

        protected virtual void OnConversationStart(System.Collections.Generic.IEnumerable<ConversationLine> conversation)
        {
            foreach (ConversationLine conversationLine in conversation)
            {
                // The name comparison ignores case and culture. The loop stops at the first
                // matching line, so the reaction happens at most once per conversation.
                if (conversationLine.Character.Equals(_Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    IsTalking = true;

                    // A walking NPC is marked talking, but neither it nor the player is turned.
                    if (!IsWalking)
                    {
                        CharacterLookup.Instance.Player.LookAt(transform.position);
                        LookAt(CharacterLookup.Instance.Player.transform.position);
                    }

                    break;
                }
            }
        }

        protected virtual void OnConversationEnd()
        {
            IsTalking = false;
        }
    }
}
