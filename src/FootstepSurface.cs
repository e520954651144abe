using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Marks a ground object with the kind of surface its footsteps sound like.
    /// </summary>
    public class FootstepSurface : MonoBehaviour
    {
        public enum footstep_surface_type
        {
            FOOTSTEP_SURFACE_TERRAIN,
            FOOTSTEP_SURFACE_WOOD,
            FOOTSTEP_SURFACE_STONE
        }

        [SerializeField]
        public footstep_surface_type _footstepSurfaceType;

        public footstep_surface_type FootstepSurfaceType { get { return _footstepSurfaceType; } }
    }
}
