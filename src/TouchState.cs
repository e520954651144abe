namespace APoM
{
    /// <summary>
    /// Whether a touch began this frame, is held, or there is none.
    /// </summary>
    public enum TouchState
    {
        None,
        Began,
        Held
    }
}
