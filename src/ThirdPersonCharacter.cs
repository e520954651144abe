/*
 * Moves the character with a Rigidbody driven by animation root motion. Move converts a
 * world-space input into local turn and forward amounts, adds extra turning, applies extra gravity
 * when airborne and updates animator parameters. OnAnimatorMove then turns the animation's root
 * displacement into a horizontal Rigidbody velocity while grounded. Grounding is tracked as the
 * set of colliders tagged Ground currently in contact, and root motion is switched on and off with
 * it. The input code swaps the capsule's friction materials.
 */
using System.Collections.Generic;
using UnityEngine;

namespace APoM
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(CapsuleCollider))]
    [RequireComponent(typeof(Animator))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        [Header("Friction Materials")]
        [SerializeField]
        private PhysicMaterial m_zeroFrictionMat = null;

        [SerializeField]
        private PhysicMaterial m_maxFrictionMat = null;

        private Rigidbody m_Rigidbody;
        private Animator m_Animator;
        private bool m_IsGrounded;
        private float m_TurnAmount;
        private float m_ForwardAmount;
        private CapsuleCollider m_Capsule;
        
        [Header("Parameters")]
        [SerializeField]
        private float m_MovingTurnSpeed = 360;
        
        [SerializeField]
        private float m_StationaryTurnSpeed = 180;
        
        [SerializeField]
        private float m_MoveSpeedMultiplier = 1;

        [SerializeField]
        private float m_AnimSpeedMultiplier = 1;

        [SerializeField]
        private float m_GravityMultiplier = 2;
        
        /// <summary>
        /// Ground contacts currently touching; the character counts as grounded while this is
        /// non-empty. Cleared in OnDisable.
        /// </summary>
        private List<Collider> m_activeGroundColliders = new List<Collider>();

        public List<Collider> ActiveGroundColliders { get { return m_activeGroundColliders; } }


        public void SetZeroFriction()
        {
            m_Capsule.material = m_zeroFrictionMat;
        }

        
        public void SetMaxFriction()
        {
            m_Capsule.material = m_maxFrictionMat;
        }


        private void Awake()
        {
            m_Animator = GetComponent<Animator>();
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Capsule = GetComponent<CapsuleCollider>();
        }


        private void Start()
        {
            // Physics cannot rotate the body, so turning comes only from transform.Rotate and
            // animation.
            m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        }
        
        private void OnDisable()
        {
            m_activeGroundColliders.Clear();
        }

        public void Move(Vector3 move)
        {
            // Inputs longer than 1 are scaled to length 1, while shorter inputs keep their
            // magnitude for slower movement.
            if (move.magnitude > 1f) move.Normalize();
            move = transform.InverseTransformDirection(move);
            
            if (move.x != 0 || move.z != 0)
            {
                // Atan2 gives radians from -π to π relative to the character's forward. Input
                // straight to the right gives π/2, and straight behind gives π.
                m_TurnAmount = Mathf.Atan2(move.x, move.z);
            }
            else
            {
                m_TurnAmount = 0f;
            }

            // Negative when the input points behind the character.
            m_ForwardAmount = move.z;
            
            ApplyExtraTurnRotation();
            
            // control and velocity handling is different when grounded or not
            if (!m_IsGrounded)
            {
                HandleAirborneMovement();
            }
            
            UpdateAnimator(move);
        }
        
        
        public void OnAnimatorMove()
        {
            // we implement this function to override the default root motion.
            // this allows us to modify the positional speed before it's applied.
            
            if (m_IsGrounded && Time.deltaTime > 0)
            {
                Vector3 deltaPos = m_Animator.deltaPosition;
                // The forward amount is clamped to 0.5..1, so slow or backward input still moves
                // at half speed. Forward 0.3 gives a multiplier of 0.5 with m_MoveSpeedMultiplier
                // at 1.
                float speedMultiplier = m_MoveSpeedMultiplier * Mathf.Clamp(m_ForwardAmount, 0.5f, 1f);
                // Dividing by deltaTime turns this frame's displacement into a velocity, and the
                // deltaTime check above rules out dividing by zero.
                Vector3 v = (deltaPos * speedMultiplier) / Time.deltaTime;
                // Vertical speed is dropped from the assigned velocity.
                v.y = 0;
                m_Rigidbody.velocity = v;
                Debug.DrawLine(transform.position + transform.up * 0.5f, transform.position + v + transform.up * 0.5f, Color.red);
            }
        }
        

        private void UpdateAnimator(Vector3 move)
        {
            // update the animator parameters
            
            if (m_ForwardAmount == 0f)
            {
                // Damping is skipped when the value is already 0.
                if (m_Animator.GetFloat("ForwardVelocity") > 0f)
                {
                    // Damps toward zero over 0.1 s, then snaps to exactly zero once at or below
                    // 0.05 so the value does not linger near zero.
                    m_Animator.SetFloat("ForwardVelocity", 0f, 0.1f, Time.deltaTime);
                    if (m_Animator.GetFloat("ForwardVelocity") <= 0.05f)
                    {
                        m_Animator.SetFloat("ForwardVelocity", 0f);
                    }
                }
                
                if (m_Animator.GetBool("isMoving"))
                {
                    m_Animator.SetBool("isMoving", false);
                }
            }
            else
            {
                // Moving input damps over 0.2 s, slower than the 0.1 s used when stopping.
                m_Animator.SetFloat("ForwardVelocity", m_ForwardAmount, 0.2f, Time.deltaTime);
                if (!m_Animator.GetBool("isMoving"))
                {
                    m_Animator.SetBool("isMoving", true);
                }
            }

            if (m_IsGrounded && move.magnitude > 0)
            {
                // The animation speed multiplier applies only when grounded with non-zero input.
                m_Animator.speed = m_AnimSpeedMultiplier;
            }
            else
            {
                // don't use that while airborne
                m_Animator.speed = 1;
            }
        }

        
        private void HandleAirborneMovement()
        {
            // apply extra gravity from multiplier:
            Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
            // Physics.gravity already acts on the body, so only the surplus is added: (multiplier
            // − 1) × gravity, applied as a force so the body's mass scales its effect.
            m_Rigidbody.AddForce(extraGravityForce);
        }
        
        
        private void ApplyExtraTurnRotation()
        {
            // help the character turn faster (this is in addition to root rotation in the animation)
            float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
            transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
        }

        
        private void OnCollisionEnter(Collision coll)
        {
            // The Contains check keeps each collider in the list at most once.
            if(coll.collider.tag == "Ground" && !m_activeGroundColliders.Contains(coll.collider))
            {
                m_activeGroundColliders.Add(coll.collider);
                
                m_IsGrounded = true;
                m_Animator.applyRootMotion = true;
            }
        }

        private void OnCollisionExit(Collision coll)
        {
            if (coll.collider.tag == "Ground")
            {
                m_activeGroundColliders.Remove(coll.collider);
            }
            
            // Checked on every exit, ground or not. Grounding ends only when no ground contact
            // remains.
            if (m_activeGroundColliders.Count == 0)
            {
                m_IsGrounded = false;
                m_Animator.applyRootMotion = false;
            }
        }
    }
}
