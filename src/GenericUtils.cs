using System;

namespace APoM
{
    /// <summary>
    /// Small helpers shared by the game's scripts.
    /// </summary>
    public static class GenericUtils
    {
        public static T ParseEnum<T>(string value, bool ignoreCase) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }
    }
}
