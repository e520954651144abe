using UnityEngine;

namespace APoM
{
    /// <summary>
    /// The camera rig that follows the player; the player only holds a reference to it.
    /// </summary>
    public class DungeonCrawlerCamera : MonoBehaviour
    {
    }
}
