using UnityEngine;

namespace APoM
{
    /// <summary>
    /// An element the player uses a tool on when it is tapped.
    /// </summary>
    public class Interaction : MonoBehaviour
    {
        [SerializeField]
        public ItemType _tool;

        public bool Valid
        {
            get
            {
                return StoryManager.Instance.Inventory.Contains(_tool);
            }
        }

        public void Activate()
        {
            CharacterLookup.Instance.Player.UseTool(_tool, transform.position);
        }
    }
}
