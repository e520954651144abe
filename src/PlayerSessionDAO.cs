namespace APoM
{
    /// <summary>
    /// The player's session: the crystal pool and the map.
    /// </summary>
    public class PlayerSessionDAO
    {
        public PoolDAO Pool { get; } = new PoolDAO();

        public MapDAO Map { get; } = new MapDAO();
    }
}
