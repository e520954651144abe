using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Gives the scripts the scene's player and guide, set in the inspector.
    /// </summary>
    public class CharacterLookup : MonoBehaviour
    {
        [SerializeField]
        public Player _player;

        [SerializeField]
        public Oracle _guide;

        public static CharacterLookup Instance { get; private set; }

        public Player Player { get { return _player; } }

        public Oracle Guide { get { return _guide; } }

        private void Awake()
        {
            Instance = this;
        }
    }
}
