/*
 * When the animator leaves this state, hides the configured tool on the player and releases one
 * tool use, which may re-enable controls.
 */
using UnityEngine;

namespace APoM
{
    public class HideToolState : StateMachineBehaviour
    {
        [SerializeField]
        public ItemType _Tool;

		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
            CharacterLookup.Instance.Player.HideTool(_Tool);
		}
    }
}
