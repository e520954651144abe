/*
 * Manages the player character's tools, facing and control lock. UseTool fires the tool's animator
 * trigger, counts the use and locks movement. Animator state behaviours then show the tool object
 * on state entry and hide it on exit, and HideTool decrements the count and unlocks movement when
 * it reaches zero. Conversations lock controls while active and, when they end, unlock them only
 * if no tool is in use. Locking works by setting the shared PlayerMovementController.movementMode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace APoM
{
    [RequireComponent(typeof(ThirdPersonUserControl))]
    [RequireComponent(typeof(Animator))]
    public class Player : MonoBehaviour
    {
        [Header("Internal References")]
        [SerializeField]
        public GameObject _candle;

        [SerializeField]
        public GameObject _hammer;

        [SerializeField]
        public GameObject _map;

        [SerializeField]
        public GameObject _net;

        [SerializeField]
        public GameObject _fishingRod;

        [SerializeField]
        public GameObject _notebook;

        [SerializeField]
        public GameObject _questLog;

        [SerializeField]
        public Transform _netTarget;

        [Header("External References")]
        [SerializeField]
        public DungeonCrawlerCamera _dungeonCrawlerCamera;

        private Animator m_animator;
        private ThirdPersonUserControl m_thirdPersonUserControl;
        /// <summary>
        /// Incremented by UseTool and decremented by HideTool. Controls unlock only when it returns
        /// to zero.
        /// </summary>
        private int m_activeToolCounter = 0;

        [Header("Parameters")]

        [SerializeField]
        public float _lookAtAnimDuration = 0.5f;

        public Transform NetTarget { get { return _netTarget; } }

        public bool IsUsingTool
        {
            get
            {
                return m_activeToolCounter > 0;
            }
        }

        public bool IsMoving()
        {
            // True whenever the last computed move vector is non-zero, including small moves from
            // a touch near the character.
            return m_thirdPersonUserControl.MoveVec != Vector3.zero;
        }

        public void TeleportTo(Transform target)
        {
            transform.position = target.position;
            transform.rotation = target.rotation;
            // Teleporting sets Hold directly, which also lifts a Locked mode.
            PlayerMovementController.movementMode = PlayerMovementController.MovementMode.Hold;
        }

        public void UseTool(ItemType tool)
        {
            // The trigger name is the enum member's name, so ItemType.Net fires the "Net" trigger.
            m_animator.SetTrigger(tool.ToString());
            m_activeToolCounter++;

            SetControlsEnabled(false);
        }

        public void UseTool(ItemType tool, Vector3 targetPosition)
        {
            UseTool(tool);
            LookAt(targetPosition);
        }

        public void StopUsingTool()
        {
            // Only sets the trigger. Hiding the tool and unlocking happen later, through HideTool,
            // when the animator leaves the tool state.
            m_animator.SetTrigger("ToolEnd");
        }

        public void ShowTool(ItemType tool)
        {
            GameObject toolObject = GetToolObject(tool);
            // Unity's object truth test is false for a missing or destroyed object, and for tools
            // that map to null.
            if (toolObject)
            {
                toolObject.SetActive(true);
            }
        }

        public void HideTool(ItemType tool)
        {
            GameObject toolObject = GetToolObject(tool);
            if (toolObject)
            {
                toolObject.SetActive(false);
            }

            // The count drops even when the tool has no object, so each HideTool offsets one
            // UseTool.
            m_activeToolCounter--;
            if (m_activeToolCounter == 0)
            {
                SetControlsEnabled(true);
            }
        }

        public void LookAt(Vector3 position)
        {
            iTween.LookTo(gameObject, iTween.Hash("looktarget", position, "time", _lookAtAnimDuration, "easetype", iTween.EaseType.linear, "axis", "y"));
        }

        public void SetControlsEnabled(bool isEnabled)
        {
            if (isEnabled)
            {
                // Enabling only lifts Locked to Hold; any other mode is left unchanged.
                if (PlayerMovementController.movementMode == PlayerMovementController.MovementMode.Locked)
                {
                    PlayerMovementController.movementMode = PlayerMovementController.MovementMode.Hold;
                }
            }
            else
            {
                PlayerMovementController.movementMode = PlayerMovementController.MovementMode.Locked;
            }
        }

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            m_thirdPersonUserControl = GetComponent<ThirdPersonUserControl>();
        }

        private void Start()
        {
            StoryManager.Instance.OnConversationStart += OnConversationStart;
            StoryManager.Instance.OnConversationEnd += OnConversationEnd;
        }

        private void OnConversationStart(IEnumerable<ConversationLine> conversation)
        {
            SetControlsEnabled(false);
            m_animator.SetBool("isTalking", true);
        }

        private void OnConversationEnd()
        {
            // Controls stay locked if a tool animation is still in progress when the conversation
            // ends.
            SetControlsEnabled(m_activeToolCounter == 0);
            m_animator.SetBool("isTalking", false);
        }

        private GameObject GetToolObject(ItemType tool)
        {
            switch (tool)
            {
                case ItemType.Candle:
                    return _candle;
                case ItemType.Hammer:
                    return _hammer;
                case ItemType.Map:
                    return _map;
                case ItemType.Net:
                    return _net;
                case ItemType.FishingRod:
                    return _fishingRod;
                case ItemType.Notebook:
                    return _notebook;
                case ItemType.QuestLog:
                    return _questLog;
                default:
                    // Tools without a held object return null, which ShowTool and HideTool skip.
                    return null;
            }
        }
    }
}
