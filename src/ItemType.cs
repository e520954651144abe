namespace APoM
{
    /// <summary>
    /// The items the player can hold; each name is also the animator trigger of the tool's use.
    /// </summary>
    public enum ItemType
    {
        Candle,
        Hammer,
        Map,
        Net,
        FishingRod,
        Notebook,
        QuestLog
    }
}
