/*
 * Near the end of an idle animation, fires a randomly chosen idle-variant trigger unless the
 * character is talking or mid-transition.
 */
using System.Collections.Generic;
using UnityEngine;

namespace APoM
{
    public class IdleState : StateMachineBehaviour
    {
        [SerializeField]
        public List<int> _skipIdleAnimIndex = new List<int>();

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
		    // The condition holds on every update from 90% onward until a transition begins, so
		    // the trigger may be set on several frames.
		    if (!animator.IsInTransition(layerIndex) && stateInfo.normalizedTime >= 0.9f && !animator.GetBool("isTalking"))
		    {
                int index = -1;

                do {
                    // Integer Random.Range excludes its max, so index is 2 to 7 and the trigger is
                    // one of Idle_002 to Idle_007. Listed skip indices are redrawn.
                    index = Random.Range(2, 8);
                } while (_skipIdleAnimIndex.Contains(index));

			    animator.SetTrigger("Idle_00" + index);
		    }
        }
    }
}
