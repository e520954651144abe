/*
 * On entering this animator state, makes the configured tool's object visible on the player.
 */
using UnityEngine;

namespace APoM
{
    public class ShowToolState : StateMachineBehaviour
    {
        [SerializeField]
        public ItemType _Tool;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            CharacterLookup.Instance.Player.ShowTool(_Tool);
        }
    }
}
