using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Object = UnityEngine.Object;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [RequireComponent(typeof (CharacterController))]
    [RequireComponent(typeof (AudioSource))]
    public class FirstPersonController : MonoBehaviour
    {
        [SerializeField] private bool m_IsWalking;
        [SerializeField] private float m_WalkSpeed;
        [SerializeField] private float m_RunSpeed;
        [SerializeField] [Range(0f, 1f)] private float m_RunstepLenghten;
        [SerializeField] private float m_JumpSpeed;
        [SerializeField] private float m_StickToGroundForce;
        [SerializeField] private float m_GravityMultiplier;
        [SerializeField] private MouseLook m_MouseLook;
        [SerializeField] private bool m_UseFovKick;
        [SerializeField] private FOVKick m_FovKick = new FOVKick();
        [SerializeField] private bool m_UseHeadBob;
        [SerializeField] private CurveControlledBob m_HeadBob = new CurveControlledBob();
        [SerializeField] private LerpControlledBob m_JumpBob = new LerpControlledBob();
        [SerializeField] private float m_StepInterval;
        [SerializeField] private AudioClip[] m_FootstepSounds;
        [SerializeField] private AudioClip m_JumpSound;
        [SerializeField] private AudioClip m_LandSound;

        private Camera m_Camera;
        private bool m_Jump;
        private float m_YRotation;
        private Vector2 m_Input;
        private Vector3 m_MoveDir = Vector3.zero;
        [NonSerialized] public bool isMoving;
        private CharacterController m_CharacterController;
        private CollisionFlags m_CollisionFlags;
        private bool m_PreviouslyGrounded;
        private Vector3 m_OriginalCameraPosition;
        private float m_StepCycle;
        private float m_NextStep;
        private bool m_Jumping;
        private AudioSource m_AudioSource;

        public Animator animator;

        private float m_TurnAmount; 
        private float m_ForwardAmount;
        public bool inCover;
        Player player;
        public float jumpTimer;
        public bool goingToJump;

		public CharacterCamera characterCamera;
		public UnityStandardAssets.CrossPlatformInput.Joystick joyStick;

        // Use this for initialization
        private void Start()
        {
            m_CharacterController = GetComponent<CharacterController>();

            player = FindObjectOfType(typeof(Player)) as Player;

            m_Camera = player.mainCam;
            
            m_OriginalCameraPosition = m_Camera.transform.localPosition;
            m_FovKick.Setup(m_Camera);
            m_HeadBob.Setup(m_Camera, m_StepInterval);
            m_StepCycle = 0f;
            m_NextStep = m_StepCycle/2f;
            m_Jumping = false;
            m_AudioSource = GetComponent<AudioSource>();
			m_MouseLook.Init(transform , m_Camera.transform);
        }


        // Update is called once per frame
        private void Update()
        {
            RotateView();

            if (!m_PreviouslyGrounded && m_CharacterController.isGrounded)
            {
                StartCoroutine(m_JumpBob.DoBobCycle());
                PlayLandingSound();
                m_MoveDir.y = 0f;
                m_Jumping = false;
            }
            if (!m_CharacterController.isGrounded && !m_Jumping && m_PreviouslyGrounded)
            {
                m_MoveDir.y = 0f; 
            }

            m_PreviouslyGrounded = m_CharacterController.isGrounded;
        }

        public void ForceQuitMovement()
        {
            m_MoveDir = Vector3.zero;
        }

        private void PlayLandingSound()
        {
            m_AudioSource.clip = m_LandSound;
            m_AudioSource.Play();
            m_NextStep = m_StepCycle + .5f;
        }

        void UpdateAnimator(Vector3 desiredMove)
        {
			Vector3 newSpeed = new Vector3(m_Input.x,0,m_Input.y);

			GameManager.instance.player.animationCharacter.SetWalking (newSpeed);
        }

        public void CoverLogic(Player.PlayerState state)
        {
            if (state == Player.PlayerState.Aiming)
            {
                inCover = false;
            }
            else if (state == Player.PlayerState.InCover)
            {
                inCover = true;
            }
            else if (state == Player.PlayerState.FiringInCover)
            {
                inCover = true;
            }
        }

        private void FixedUpdate()
        {
            float speed;
			GetInput(out speed);
			
            // always move along the camera forward as it is the direction that it being aimed at
            Vector3 desiredMove = transform.forward*m_Input.y + transform.right*m_Input.x;// get the input
            if (GameManager.instance.GameStarted == false)
            {
                desiredMove = Vector3.zero;
            }
            m_MoveDir.x = desiredMove.x*speed;
            m_MoveDir.z = desiredMove.z*speed;

            if (m_MoveDir.x > .1f || m_MoveDir.z > .1f || m_MoveDir.x < -.1f || m_MoveDir.z < -.1f)
            {
                isMoving = true;
            }
            else
            {
                // No movement
                isMoving = false;
            }
            
            Cover curCover = CoverManager.instance.currentCover;

            if (player.playerState != Player.PlayerState.Aiming)
            {
                if (curCover.Jumpable)
                {
                    float jumpAngle = Vector3.Angle(curCover.myDir, transform.TransformDirection(curCover.myDir)); 

                    if (goingToJump)
                    {
                        if (curCover.myAxis == Cover.Axis.Y &&
                            (curCover.positiveAxis && jumpAngle > 15 ||                //z Positive and dot positive
                             !curCover.positiveAxis && jumpAngle < 165) ||            //z Negative and dot negative
                            curCover.myAxis == Cover.Axis.X &&
                            (jumpAngle > 105 || jumpAngle < 75) &&
                            Mathf.Sign((curCover.myDir - transform.TransformDirection(curCover.myDir)).z) < 0)                //x axis and dot positive or negative
                        {
                            UIManager.instance.CoverJumpButton.SetActive(false);
                            goingToJump = false;
                        }
                    }
                    else if (!goingToJump)
                    {
                        if (curCover.myAxis == Cover.Axis.Y &&
                            (curCover.positiveAxis && jumpAngle < 15 ||                //z Positive and dot positive
                             !curCover.positiveAxis && jumpAngle > 165) ||                //z Negative and dot negative
                            curCover.myAxis == Cover.Axis.X &&
                            jumpAngle < 105 && jumpAngle > 75 &&
                            Mathf.Sign((curCover.myDir - transform.TransformDirection(curCover.myDir)).z) > 0)                //x axis and dot positive or negative
                        {
                            UIManager.instance.CoverJumpButton.SetActive(true);
                            goingToJump = true;
                        }
                    }
                }

            }

            if (m_CharacterController.isGrounded)
            {
                m_MoveDir.y = -m_StickToGroundForce;

                if (m_Jump)
                {
                    m_MoveDir.y = m_JumpSpeed;
                    PlayJumpSound();
                    m_Jump = false;
                    m_Jumping = true;
                }
            }
            else
            {
                m_MoveDir += Physics.gravity*m_GravityMultiplier*Time.fixedDeltaTime;
            }
            m_CollisionFlags = m_CharacterController.Move(m_MoveDir*Time.fixedDeltaTime);

            ProgressStepCycle(speed);
            UpdateAnimator(desiredMove);
        }

        private void PlayJumpSound()
        {
            m_AudioSource.clip = m_JumpSound;
            m_AudioSource.Play();
        }


        private void ProgressStepCycle(float speed)
        {
            if (m_CharacterController.velocity.sqrMagnitude > 0 && (m_Input.x != 0 || m_Input.y != 0))
            {
                m_StepCycle += (m_CharacterController.velocity.magnitude + (speed*(m_IsWalking ? 1f : m_RunstepLenghten)))*
                             Time.fixedDeltaTime;
            }

            if (!(m_StepCycle > m_NextStep))
            {
                return;
            }

            m_NextStep = m_StepCycle + m_StepInterval;

            PlayFootStepAudio();
        }


        private void PlayFootStepAudio()
        {
            if (!m_CharacterController.isGrounded)
            {
                return;
            }
            // pick & play a random footstep sound from the array,
            // excluding sound at index 0
            int n = Random.Range(1, m_FootstepSounds.Length);
            m_AudioSource.clip = m_FootstepSounds[n];
            m_AudioSource.PlayOneShot(m_AudioSource.clip);
            // move picked sound to index 0 so it's not picked next time
            m_FootstepSounds[n] = m_FootstepSounds[0];
            m_FootstepSounds[0] = m_AudioSource.clip;
        }

        private void GetInput(out float speed)
        {
            // Read input
			float horizontal;
			float vertical;

			joyStick.GetAxis(out horizontal, out vertical);

            bool waswalking = m_IsWalking;

#if !MOBILE_INPUT
			m_IsWalking = true;
#endif
            // set the desired speed to be walking or running
            speed = m_IsWalking ? m_WalkSpeed : m_RunSpeed;
            m_Input = new Vector2(horizontal, vertical);

            // normalize input if it exceeds 1 in combined length:
            if (m_Input.sqrMagnitude > 1)
            {
                m_Input.Normalize();
            }

            // handle speed change to give an fov kick
            // only if the player is going to a run, is running and the fovkick is to be used
            if (m_IsWalking != waswalking && m_UseFovKick && m_CharacterController.velocity.sqrMagnitude > 0)
            {
                StopAllCoroutines();
                StartCoroutine(!m_IsWalking ? m_FovKick.FOVKickUp() : m_FovKick.FOVKickDown());
            }
        }


        private void RotateView()
        {
                if(GameManager.instance != null && GameManager.instance.GameStarted == true)
				m_MouseLook.LookRotation(transform, m_Camera.transform);
        }

        public void AdjustRotation(Quaternion newRot, Vector3 cameraRotation)
        {
            m_MouseLook.AdjustRotation(newRot, cameraRotation);
        }

        public void ForceRotation(Vector3 newRot)
        {
            m_MouseLook.ForceRotation(newRot);
        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            Rigidbody body = hit.collider.attachedRigidbody;
            //dont move the rigidbody if the character is on top of it
            if (m_CollisionFlags == CollisionFlags.Below)
            {
                return;
            }

            if (body == null || body.isKinematic)
            {
                return;
            }
            body.AddForceAtPosition(m_CharacterController.velocity*0.1f, hit.point, ForceMode.Impulse);
        }
    }
}
