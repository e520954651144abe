namespace APoM
{
    /// <summary>
    /// How touch input moves the player: Hold moves toward the touch, Locked does not move.
    /// </summary>
    public static class PlayerMovementController
    {
        public enum MovementMode
        {
            Hold,
            Locked
        }

        public static MovementMode movementMode = MovementMode.Hold;
    }
}
