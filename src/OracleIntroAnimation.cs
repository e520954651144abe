using System.Collections;
using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Scripted intro: lock the player, greet, walk to the player, then start the Introduction
    /// conversation.
    /// </summary>
    public class OracleIntroAnimation : MonoBehaviour, IStateMachineListener
    {
        [Header("External References")]
        [SerializeField]
        public Transform _walkToPlayerWP;

        [Header("Parameters")]
        [SerializeField]
        public float _oracleWalkSpeed = 0.7f;

        private bool m_isStateExit = false;

        public void Play()
        {
            StartCoroutine(PlayCo());
        }

        public void OnStateExit()
        {
            m_isStateExit = true;
        }

        private void Start()
        {
            // Registered in Start, so Play must not be called before this has run, or the first
            // state exit is missed.
            CharacterLookup.Instance.Guide.AddStateMachineListener(this);

            // A new game plays the intro as the scene starts.
            if (!StoryManager.DAO.isIntroComplete)
            {
                Play();
            }
        }

        private void OnDestroy()
        {
            CharacterLookup.Instance.Guide.RemoveStateMachineListener(this);
        }

        private IEnumerator PlayCo()
        {
            // Waits one frame so the Start calls of other objects, including this listener
            // registration, have run.
            yield return null;

            // disable controls
            CharacterLookup.Instance.Player.SetControlsEnabled(false);

            // hide the hud
            GameHud.Instance.HideHud();

            // play the greeting anim; an exit from before it does not count
            m_isStateExit = false;
            CharacterLookup.Instance.Guide.Greet();

            yield return new WaitForSeconds(0.75f);

            // make the player face the guide
            CharacterLookup.Instance.Player.LookAt(CharacterLookup.Instance.Guide.transform.position);

            // wait for the state machine to exit current state
            while (m_isStateExit == false)
            {
                yield return null;
            }
            // Reset after each wait so a stale exit does not skip the next wait.
            m_isStateExit = false;

            // go to the player
            CharacterLookup.Instance.Guide.FollowWayPoints(_oracleWalkSpeed, new Transform[] { _walkToPlayerWP });

            // wait for the state machine to exit current state
            while (m_isStateExit == false)
            {
                yield return null;
            }
            m_isStateExit = false;

            //  start the conversation
            StoryManager.Instance.StartConversation("Introduction");

            // enable hud
            GameHud.Instance.ShowHud();
        }
    }
}
