using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Holds the game's data: the stories read from the stories file and the player's session.
    /// </summary>
    public class ApplicationManager : MonoBehaviour
    {
        [SerializeField]
        public TextAsset _storiesFile;

        public static ApplicationManager Instance { get; private set; }

        public StoryDAO StoryDAO { get; private set; }

        public PlayerSessionDAO PlayerSessionDAO { get; private set; }

        private void Awake()
        {
            Instance = this;
            StoryDAO = new StoryDAO(_storiesFile.text);
            PlayerSessionDAO = new PlayerSessionDAO();
        }
    }
}
