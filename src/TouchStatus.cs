using UnityEngine;

namespace APoM
{
    /// <summary>
    /// The touch in this frame: its state, its position in screen pixels and whether it is over
    /// the UI.
    /// </summary>
    public struct TouchStatus
    {
        public TouchState State;

        public Vector2 Position;

        public bool IsOverUI;
    }
}
