/*
 * On leaving the walk state, relays the exit to the guide so its state-machine listeners are
 * notified.
 */
using UnityEngine;

namespace APoM
{
    public class OracleWalkState : StateMachineBehaviour
    {
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
            CharacterLookup.Instance.Guide.OnAnimatorStateExitCb();
		}
    }
}
