using System;
using System.Collections.Generic;

namespace APoM
{
    /// <summary>
    /// The conversations by name, read from the stories file: a [Name] heading for each
    /// conversation, then one "Character: text" line a line. Blank lines are skipped.
    /// </summary>
    public class StoryDAO
    {
        public StoryDAO(string text)
        {
            Stories = new Dictionary<string, List<ConversationLine>>();
            List<ConversationLine> lines = null;
            string[] fileLines = text.Split('\n');
            for (int i = 0; i < fileLines.Length; ++i)
            {
                string line = fileLines[i].Trim();
                int colon = line.IndexOf(':');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    lines = new List<ConversationLine>();
                    Stories.Add(line.Substring(1, line.Length - 2), lines);
                }
                else if (line.Length > 0 && (lines == null || colon <= 0))
                {
                    throw new FormatException("Stories file line " + (i + 1) + " is neither a heading nor a \"Character: text\" line: " + line);
                }
                else if (line.Length > 0)
                {
                    lines.Add(new ConversationLine(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim()));
                }
            }
        }

        public Dictionary<string, List<ConversationLine>> Stories { get; private set; }
    }
}
