using System.Collections.Generic;

namespace APoM
{
    /// <summary>
    /// The story progress: whether the intro is done, the story variables and the unlocked stories.
    /// </summary>
    public class StoryProgressDAO
    {
        public bool isIntroComplete = false;

        public Dictionary<string, string> variables = new Dictionary<string, string>();

        public HashSet<string> unlockedStories = new HashSet<string>();
    }
}
