using System;
using System.Collections.Generic;
using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Starts and ends conversations, and holds the player's inventory and the story progress.
    /// </summary>
    public class StoryManager : MonoBehaviour
    {
        public static StoryManager Instance { get; private set; }

        /// <summary>
        /// The story progress of the game in play; a loaded game replaces it.
        /// </summary>
        public static StoryProgressDAO DAO { get; set; } = new StoryProgressDAO();

        public event Action<IEnumerable<ConversationLine>> OnConversationStart;
        public event Action OnConversationEnd;

        public string LastConversationStarted { get; private set; }

        public HashSet<ItemType> Inventory { get; } = new HashSet<ItemType>();

        public void StartConversation(string name)
        {
            LastConversationStarted = name;
            if (OnConversationStart != null)
            {
                OnConversationStart(ApplicationManager.Instance.StoryDAO.Stories[name]);
            }
        }

        /// <summary>
        /// Called by the dialogue box once the last line has been read.
        /// </summary>
        public void EndConversation()
        {
            if (OnConversationEnd != null)
            {
                OnConversationEnd();
            }
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
