/*
 * Extends NPC with the guide's scripted movement and intro handling. Start places the guide at the
 * home or intro waypoint depending on whether the intro is complete. FollowWayPoints runs a
 * coroutine that turns the guide toward each waypoint in order, then waits for a trigger tagged
 * OracleWP before moving on, with walking set for the whole run and an optional callback at the
 * end. Animator state-exit notifications reported by state behaviours are relayed to registered
 * listeners. When the Introduction conversation first ends, the intro is marked complete, the
 * guide heads home and cheat flags can grant content.
 */
using System.Collections;
using UnityEngine;

namespace APoM
{
    public class Oracle : NPC
    {
        [Header("External References")]
        [SerializeField]
        public OracleWaypointManager _oracleWaypointManager;

        [Header("Parameters")]

        [SerializeField]
        private float _movingTurnSpeed = 2f;

        [SerializeField]
        private float _stationaryTurnSpeed = 1f;

        [SerializeField]
        private float _targetAngleErrorMargin = 0.1f;

        /// <summary>
        /// Listeners receive OnStateExit whenever a state behaviour reports an exit. A listener
        /// already in the list is not added again.
        /// </summary>
        private System.Collections.Generic.List<IStateMachineListener> m_stateMachineListenerList = new System.Collections.Generic.List<IStateMachineListener>();
        /// <summary>
        /// Set by a trigger tagged OracleWP and consumed by the waypoint coroutine, which resets it
        /// after each waypoint.
        /// </summary>
        private bool m_isAtWP = false;

        public void AddStateMachineListener(IStateMachineListener stateMachineListener)
        {
            if (!m_stateMachineListenerList.Contains(stateMachineListener))
            {
                m_stateMachineListenerList.Add(stateMachineListener);
            }
        }

        public void RemoveStateMachineListener(IStateMachineListener stateMachineListener)
        {
            m_stateMachineListenerList.Remove(stateMachineListener);
        }

        public void Greet()
        {
            Animator.SetTrigger("greeting");
        }

        public void FollowWayPoints(float forward, Transform[] wayPoints, System.Action completionCallback = null)
        {
            // Returns at once; the path runs over later frames, and completionCallback is the only
            // signal that the last waypoint was reached.
            StartCoroutine(FollowWayPointsCo(forward, wayPoints, completionCallback));
        }

        public void OnTriggerEnter(Collider coll)
        {
            // Any collider tagged OracleWP counts, not only the waypoint currently targeted.
            if (coll.tag == "OracleWP")
            {
                m_isAtWP = true;
            }
        }

        public void OnAnimatorStateExitCb()
        {
            foreach (IStateMachineListener stateMachineListener in m_stateMachineListenerList)
            {
                stateMachineListener.OnStateExit();
            }
        }

        protected override void OnConversationEnd()
        {
            base.OnConversationEnd();

            // Only the first end of the Introduction conversation runs this block, because
            // isIntroComplete is set before anything else.
            if (StoryManager.DAO.isIntroComplete == false && StoryManager.Instance.LastConversationStarted == "Introduction")
            {
                StoryManager.DAO.isIntroComplete = true;

                // On arriving home the story variable $arrivedAtHut becomes "1", the same value
                // Start writes when a game loads after the intro.
                FollowWayPoints(0.75f, _oracleWaypointManager.FromLandingZoneToHomeTrack, ()=> { StoryManager.DAO.variables["$arrivedAtHut"] = "1"; });

                if (Cheats.ForceAllStories)
                {
                    foreach (var item in ApplicationManager.Instance.StoryDAO.Stories)
                    {
                        StoryManager.DAO.unlockedStories.Add(item.Key);
                    }
                }

                if (Cheats.ForceAllCrystals)
                {
                    // Indices 0 to 5 are added to both the collected rocks and the placed
                    // crystals.
                    for (int i = 0; i < 6; i++)
                    {
                        ApplicationManager.Instance.PlayerSessionDAO.Pool.CollectedRocks.Add(i);
                        ApplicationManager.Instance.PlayerSessionDAO.Pool.PlacedCrystals.Add(i);
                    }
                    ApplicationManager.Instance.PlayerSessionDAO.Pool.ForceAllPlayed = true;
                }

                if (Cheats.ForceAllFireflies)
                {
                    foreach (var item in Firefly.AllFireflies)
                    {
                        item.ForceCatch();
                    }

                    StoryManager.Instance.Inventory.Add(GenericUtils.ParseEnum<ItemType>("Candle", true));
                }

                if (Cheats.ForceTools)
                {
                    StoryManager.Instance.Inventory.Add(GenericUtils.ParseEnum<ItemType>("Net", true));
                    StoryManager.Instance.Inventory.Add(GenericUtils.ParseEnum<ItemType>("Candle", true));
                    StoryManager.Instance.Inventory.Add(GenericUtils.ParseEnum<ItemType>("Hammer", true));
                    StoryManager.Instance.Inventory.Add(GenericUtils.ParseEnum<ItemType>("FishingRod", true));
                }

                if (Cheats.ForceMapPins)
                {
                    ApplicationManager.Instance.PlayerSessionDAO.Map.discoveredPins.Add("Cave");
                    ApplicationManager.Instance.PlayerSessionDAO.Map.discoveredPins.Add("Guide's Hut");
                    ApplicationManager.Instance.PlayerSessionDAO.Map.discoveredPins.Add("Rockpool");
                }
            }
        }

        protected void Start()
        {
            // Oracle's Start hides NPC.Start, so this base call is what subscribes the
            // conversation handlers.
            base.Start();

            if (StoryManager.DAO.isIntroComplete)
            {
                // A game loaded after the intro starts the guide at home with the arrival variable
                // already set.
                StoryManager.DAO.variables["$arrivedAtHut"] = "1";
                transform.position = _oracleWaypointManager.HomeWP.position;
                transform.rotation = _oracleWaypointManager.HomeWP.rotation;
            }
            else
            {
                transform.position = _oracleWaypointManager.IntroWP.position;
                transform.rotation = _oracleWaypointManager.IntroWP.rotation;
            }
        }

        private IEnumerator FollowWayPointsCo(float forward, Transform[] wayPoints, System.Action completionCallback)
        {
            IsWalking = true;

            int currentWpIndex = 0;
            // An empty array skips straight to clearing the walking flag and calling the callback.
            while (currentWpIndex < wayPoints.Length)
            {
                Transform currentWP = wayPoints[currentWpIndex];

                // calculate the angle
                Vector3 toVec3 = currentWP.transform.position - transform.position;
                // The direction is projected onto the XZ plane so a height difference does not
                // affect the turn.
                Vector2 toVec2 = new Vector2(toVec3.x, toVec3.z);
                toVec2.Normalize();

                // Vector2.Angle is unsigned, 0 to 180 degrees. The sign is set next from
                // AlgebraUtils.FindRotDir, negative for counter-clockwise.
                float angle = Vector2.Angle(toVec2, new Vector2(transform.forward.x, transform.forward.z));

                if (AlgebraUtils.FindRotDir(new Vector2(transform.forward.x, transform.forward.z), toVec2) == AlgebraUtils.rot_dir_type.ROT_DIR_CCW)
                {
                    angle = -angle;
                }

                // rotate while facing the wp
                while (Mathf.Abs(angle) > _targetAngleErrorMargin && !m_isAtWP)
                {
                    // With t fixed at 1, the Lerp returns _movingTurnSpeed.
                    float turnSpeed = Mathf.Lerp(_stationaryTurnSpeed, _movingTurnSpeed, 1f);
                    // Each frame turns a fraction of the remaining angle, so the turn slows as it
                    // closes in. With 90 degrees, speed 2 and a 0.02 s frame, the step is 3.6
                    // degrees, leaving 86.4.
                    float angleAux = angle * turnSpeed * Time.deltaTime;
                    // Caps the step at the remaining angle so a long frame cannot overshoot.
                    if (Mathf.Abs(angleAux) > Mathf.Abs(angle))
                    {
                        angleAux = angle;
                    }

                    transform.Rotate(0.0f, angleAux, 0.0f);
                    // angleAux has the same sign as angle, so subtracting moves angle toward zero,
                    // and the clamps stop it crossing zero.
                    if (angle > 0.0f)
                    {
                        angle -= angleAux;
                        if (angle < 0.0f)
                        {
                            angle = 0.0f;
                        }
                    }
                    else if (angle < 0.0f)
                    {
                        angle -= angleAux;
                        if (angle > 0.0f)
                        {
                            angle = 0.0f;
                        }
                    }
                    yield return null;
                }

                // wait while colliding with wp
                while (!m_isAtWP)
                {
                    yield return null;
                }
                // Reset so the next waypoint needs a fresh trigger.
                m_isAtWP = false;

                currentWpIndex++;
            }

            IsWalking = false;

            if (completionCallback != null)
            {
                completionCallback();
            }
        }
    }
}
