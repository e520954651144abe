using System.Collections.Generic;
using UnityEngine;

namespace APoM
{
    /// <summary>
    /// A firefly the player can catch; every firefly in the scene is in AllFireflies.
    /// </summary>
    public class Firefly : MonoBehaviour
    {
        public static List<Firefly> AllFireflies = new List<Firefly>();

        /// <summary>
        /// Catches the firefly at once. It leaves AllFireflies when destroyed at the end of the
        /// frame, so catching while the list is walked is safe.
        /// </summary>
        public void ForceCatch()
        {
            Destroy(gameObject);
        }

        private void Awake()
        {
            AllFireflies.Add(this);
        }

        private void OnDestroy()
        {
            AllFireflies.Remove(this);
        }
    }
}
