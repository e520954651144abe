namespace APoM
{
    /// <summary>
    /// One line of a conversation: the speaker's name and what is said.
    /// </summary>
    public class ConversationLine
    {
        public ConversationLine(string character, string text)
        {
            Character = character;
            Text = text;
        }

        public string Character { get; private set; }

        public string Text { get; private set; }
    }
}
