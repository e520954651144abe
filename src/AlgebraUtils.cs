using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Plane geometry for turning characters on the ground.
    /// </summary>
    public static class AlgebraUtils
    {
        public enum rot_dir_type
        {
            ROT_DIR_CW,
            ROT_DIR_CCW
        }

        /// <summary>
        /// The shorter way to turn from one ground-plane direction (x, z) to another, seen from
        /// above: counter-clockwise when the cross product is positive.
        /// </summary>
        public static rot_dir_type FindRotDir(Vector2 from, Vector2 to)
        {
            if (from.x * to.y - from.y * to.x > 0.0f)
            {
                return rot_dir_type.ROT_DIR_CCW;
            }
            return rot_dir_type.ROT_DIR_CW;
        }
    }
}
