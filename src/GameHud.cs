using UnityEngine;

namespace APoM
{
    /// <summary>
    /// The heads-up display, hidden while scripted scenes play.
    /// </summary>
    public class GameHud : MonoBehaviour
    {
        public static GameHud Instance { get; private set; }

        public void HideHud()
        {
            gameObject.SetActive(false);
        }

        public void ShowHud()
        {
            gameObject.SetActive(true);
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
