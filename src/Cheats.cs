namespace APoM
{
    /// <summary>
    /// Development flags that grant content when the Introduction ends; all off unless set.
    /// </summary>
    public static class Cheats
    {
        public static bool ForceAllStories = false;
        public static bool ForceAllCrystals = false;
        public static bool ForceAllFireflies = false;
        public static bool ForceTools = false;
        public static bool ForceMapPins = false;
    }
}
