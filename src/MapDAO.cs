using System.Collections.Generic;

namespace APoM
{
    /// <summary>
    /// The map: the names of the pins the player has discovered.
    /// </summary>
    public class MapDAO
    {
        public HashSet<string> discoveredPins = new HashSet<string>();
    }
}
