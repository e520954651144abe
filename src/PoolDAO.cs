using System.Collections.Generic;

namespace APoM
{
    /// <summary>
    /// The crystal pool: the rocks collected and the crystals placed, by index.
    /// </summary>
    public class PoolDAO
    {
        public HashSet<int> CollectedRocks { get; } = new HashSet<int>();

        public HashSet<int> PlacedCrystals { get; } = new HashSet<int>();

        public bool ForceAllPlayed { get; set; }
    }
}
