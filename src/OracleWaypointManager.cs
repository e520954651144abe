/*
 * Holds the guide's scene waypoints: a home point, an intro starting point and the ordered track
 * from the landing zone to home. Read-only properties expose them, returning the serialized
 * references themselves.
 */
using UnityEngine;

namespace APoM
{
    public class OracleWaypointManager : MonoBehaviour
    {
        [SerializeField]
        public Transform _homeWP;

        [SerializeField]
        public Transform _introWP;

        [SerializeField]
        public Transform[] _fromLandingZoneToHomeTrack;

        public Transform HomeWP { get { return _homeWP; } }

        public Transform IntroWP { get { return _introWP; } }

        public Transform[] FromLandingZoneToHomeTrack { get { return _fromLandingZoneToHomeTrack; } }
    }
}
