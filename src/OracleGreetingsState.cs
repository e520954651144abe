/*
 * On leaving the greeting state, tells the guide to notify its state-machine listeners.
 */
using UnityEngine;

namespace APoM
{
    public class OracleGreetingsState : StateMachineBehaviour
    {
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
            CharacterLookup.Instance.Guide.OnAnimatorStateExitCb();
		}
    }
}
