using UnityEngine;
using UnityEngine.EventSystems;

namespace APoM
{
    /// <summary>
    /// Reads the touch from Unity's mouse input, which Unity also fills from the first touch.
    /// </summary>
    public static class TouchInput
    {
        public static TouchStatus GetStatus()
        {
            TouchStatus status = new TouchStatus();
            if (Input.GetMouseButtonDown(0))
            {
                status.State = TouchState.Began;
            }
            else if (Input.GetMouseButton(0))
            {
                status.State = TouchState.Held;
            }
            else
            {
                status.State = TouchState.None;
            }
            status.Position = Input.mousePosition;
            status.IsOverUI = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
            return status;
        }
    }
}
