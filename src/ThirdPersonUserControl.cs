/*
 * Turns touch input into movement for the player's ThirdPersonCharacter. On each physics step in
 * Hold mode, it reads the touch and either activates a tapped interactive element or converts the
 * touch's screen offset from the character into a camera-relative move. In Locked mode it passes a
 * zero move, and in other modes it does nothing. The resulting vector is stored in MoveVec for
 * other components to read.
 */
using UnityEngine;

namespace APoM
{
    [RequireComponent(typeof(ThirdPersonCharacter))]
    [RequireComponent(typeof(Player))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
        private ThirdPersonCharacter m_character;
        private Transform m_cam;
        private Vector3 m_camForward;

        /// <summary>
        /// Set when a touch begins over UI and kept for that whole touch, so dragging off the UI
        /// does not move the character.
        /// </summary>
        private bool m_touchStartedOnUI = false;

        [SerializeField]
        public float _inputMaxDistance = 250;

        public Vector3 MoveVec { get; private set; }

        private void Start()
        {
            if(Camera.main != null)
            {
                m_cam = Camera.main.transform;
            }

            m_character = GetComponent<ThirdPersonCharacter>();
            
            if (Screen.height < 768)
            {
                // Shorter screens shrink the full-speed distance in proportion: a 600-pixel-high
                // screen gives 250 × 600 / 768 ≈ 195.
                _inputMaxDistance *= Screen.height / 768.0f;
            }
        }


        private void FixedUpdate()
        {
            if (PlayerMovementController.movementMode == PlayerMovementController.MovementMode.Hold)
            {
                UpdateInput();
            }
            else if (PlayerMovementController.movementMode == PlayerMovementController.MovementMode.Locked)
            {
                // pass a zero move to the character
                m_character.Move(Vector3.zero);
            }
        }


        private void UpdateInput()
        {
            float x = 0.0f;
            float z = 0.0f;

            TouchStatus status = TouchInput.GetStatus();
            if (status.State == TouchState.Began || status.State == TouchState.Held)
            {
                if (status.State == TouchState.Began)
                {
                    m_touchStartedOnUI = status.IsOverUI;
                }

                RaycastHit hit;
                Physics.Raycast(Camera.main.ScreenPointToRay(status.Position), out hit, Mathf.Infinity, LayerMask.GetMask("InteractiveElement"));
                // An interaction fires only on the frame the touch begins. A held touch over an
                // interactive element falls through to movement.
                if (hit.collider != null && status.State == TouchState.Began)
                {
                    Interaction interaction = hit.collider.gameObject.GetComponent<Interaction>();
                    if (interaction.Valid)
                    {
                        interaction.Activate();
                    }
                }
                else if (!m_touchStartedOnUI)
                {
                    Vector2 character = Camera.main.WorldToScreenPoint(transform.position);

                    Vector2 direction = status.Position - character;
                    direction.x = Mathf.Clamp(direction.x, -_inputMaxDistance, _inputMaxDistance);
                    direction.y = Mathf.Clamp(direction.y, -_inputMaxDistance, _inputMaxDistance);
                    // Offsets are clamped per axis and then divided, giving x and z in -1..1. An
                    // offset of (500, -100) with distance 250 gives x 1 and z -0.4.
                    x = direction.x / _inputMaxDistance;
                    z = direction.y / _inputMaxDistance;
                }
            }
            else
            {
                m_touchStartedOnUI = false;
            }


            if (z == 0 && x == 0)
            {
                m_character.SetMaxFriction();  // keep the character from sliding down slopes extremely slowly.
            }
            else
            {
                m_character.SetZeroFriction();
            }

            // calculate move direction to pass to character
            if (m_cam != null)
            {
                // Flattening the camera forward onto XZ and renormalizing keeps camera tilt from
                // reducing forward speed.
                m_camForward = Vector3.Scale(m_cam.forward, new Vector3(1, 0, 1)).normalized;
                // Screen up maps to camera forward and screen right to camera right.
                MoveVec = z * m_camForward + x * m_cam.right;
            }
            // Without a camera, MoveVec keeps its previous value, which is zero if it was never
            // set.
            m_character.Move(MoveVec);
        }
    }
}
