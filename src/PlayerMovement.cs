using System;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    //movement vectors
    private Vector3 m_velocity;
    private float m_verticalVelocity;
    private bool m_inAir;

    //on/off toggle for sprinting
    private bool m_canSprint;
    public bool canSprint { get { return m_canSprint; } set { m_canSprint = value; } }

    [SerializeField]
    private float m_forwardSpeed = 3.0f; //player's speed when moving forward

    [SerializeField]
    private float m_backwardSpeed = 2.5f; //player's speed when moving backwards

    [SerializeField]
    private float m_strafeSpeed = 2.5f; //player's speed when moving left/right

    [SerializeField]
    private float m_maxForwardVelocity = 6.0f; //player's maximum speed when moving forward

    [SerializeField]
    private float m_maxDirectionalVelocity = 5.0f; //player's maximum speed when moving in all other directions

    [SerializeField]
    private float m_drag = 28.0f; //player's rate of decceleration when keys aren't being pressed

    [SerializeField]
    private float m_jumpForce = 6.0f; //player's vertical velocity when jumping

    [SerializeField]
    private float m_gravity = 9.8f; //the force player's model is pulled downwards

    [SerializeField]
    private float m_terminalVelocity = 21.0f; //the maximum downwards speed a player can be pulled

    [SerializeField]
    private float m_sprintSpeed = 2.0f; //the player's amount of momentum added to the normal walk speed when sprinting

    private float m_maxSpeedMultiplier = 1.0f; //the current status of the cap on the player's movement speed

    [SerializeField]
    private float m_airSpeed = .1f; //the player's move speed while in the air

    [SerializeField]
    private float m_maxAirVelocity = 8.0f; //the player's max air velocity

    [SerializeField]
    private float m_airDrag = 11; //the rate of decceleration through falling whilst in the air

    private float horizontal;
    private float vertical;
    private CharacterController m_controller;
    private CollisionFlags m_collisionFlags;
    private Camera m_camera;

    //toggles for when the player can move
    private bool m_canMove = true;
    
    [SerializeField]
    private MouseLook m_mouseLook = new MouseLook(); //reads mouse movement and translates it for camera control

    private Animator m_playerAnim;
    public Animator playerAnim { get { return m_playerAnim; } }

    private void OnEnable()
    {
        m_controller = GetComponent<CharacterController>();
        m_camera = GetComponentInChildren<Camera>();

        m_mouseLook.Init(transform, m_camera.transform);
    }

    private void Start()
    {
        m_playerAnim = transform.Find("ModelMovement").GetComponent<Animator>();
    }

    private void Update()
    {
        //if the mouselook thinks it's able to move, allow it to call method/read data
        m_mouseLook.LookRotation(transform, m_camera.transform);

        //if we're allowed to move, allow character controller to influence movement
        if (m_canMove)
        {
            HandleAnimation();
            HandleMovement();
        }
    }

    //method that reads input and translates to movement
    private void HandleMovement()
    {
        horizontal = 0f;
        vertical = 0f;

        if(InputManager.GetAxis(AxisName.MoveHorizontalAxis) != 0f || InputManager.GetAxis(AxisName.MoveVerticalAxis) != 0f)
        {
            if(InputManager.currentlyUsingController == false)
            {
                InputManager.currentlyUsingController = true;
            }
        }

        if(InputManager.currentlyUsingController)
        {
            //just get the input from the analog stick axes; we already use GetAxis elsewhere, so I'm freestyling naming convention
            horizontal = InputManager.GetAxis(AxisName.MoveHorizontalAxis);
            vertical = -InputManager.GetAxis(AxisName.MoveVerticalAxis);
        }
        else
        {
            //find horizontal and vertical values based on directional input
            horizontal = Convert.ToInt32(InputManager.GetInput(InputName.MoveRight)) + (-Convert.ToInt32(InputManager.GetInput(InputName.MoveLeft))); //if right is pressed, 1.0; both pressed, 0; left pressed, -1.0; neither, 0.0
            vertical = Convert.ToInt32(InputManager.GetInput(InputName.MoveForward)) + (-Convert.ToInt32(InputManager.GetInput(InputName.MoveBackward))); //if forward is pressed, 1.0; both pressed, 0; backward pressed, -1.0; neither, 0.0
        }

        //apply speed to player if vertical is true
        float currentSpeed = vertical >= 0 ? m_forwardSpeed : m_backwardSpeed;  //if vertical >= 0f, player is moving forward; if vertical < 0f, player is moving backward

        //if we're allowed to sprint
        if (m_canSprint)
        {
            //if sprint is held and we're not in the air
            if (InputManager.GetInput(InputName.Sprint) && m_controller.isGrounded)
            {
                //if we're moving forward
                if(vertical > 0)
                {
                    //allow max speed to be amplified
                    m_maxSpeedMultiplier = m_sprintSpeed;

                    //alter field of view
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 80.0f, Time.deltaTime * 3.0f);
                }
                else
                {
                    //cancel max speed amplification
                    m_maxSpeedMultiplier = 1.0f;

                    //reduce fov
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 70.0f, Time.deltaTime * 3.0f);
                }
            }
            else //cancel for any other situation
            {
                //cancel max speed amplification
                m_maxSpeedMultiplier = 1.0f;

                //reduce fov
                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 70.0f, Time.deltaTime * 3.0f);
            }
        }

        //create movement from horizontal and vertical directional input
        Vector3 movement;
        
        //if in the air, have player's directional input translate into a VERY slowly moving vector
        if(m_inAir)
        {
            movement = new Vector3(horizontal, 0, vertical) * m_airSpeed;
        }
        else //if not, have directional input create movement normally
        {
            movement = new Vector3(horizontal*m_strafeSpeed, 0, vertical * currentSpeed);
        }

        //modify movement towards where the player's looking
        movement = transform.TransformDirection(movement);

        if (m_inAir)
        {
            //leave the existing velocity unchanged while in the air
        }
        else //otherwise, move player towards zero using drag, to decelerate them
        {
            m_velocity = Vector3.MoveTowards(m_velocity, Vector3.zero, m_drag * Time.deltaTime);
        }

        //add movement to cc's velocity
        m_velocity += movement;

        //ensure velocity is at a maximum amount for the given movement
        if(m_inAir)
        {
            Vector2 tempAirVelocity = new Vector2(m_velocity.x, m_velocity.z);

            //cap horizontal velocity in the air
            if(tempAirVelocity.magnitude > m_maxAirVelocity)
            {
                tempAirVelocity = tempAirVelocity.normalized * m_maxAirVelocity;
                m_velocity = new Vector3(tempAirVelocity.x, m_velocity.y, tempAirVelocity.y);
            }
        }
        else if(horizontal == 0 && vertical >= 0)
        {
            if (m_velocity.magnitude > m_maxForwardVelocity * (m_maxSpeedMultiplier)) //modify max speed if we're sprinting
            {
                m_velocity = m_velocity.normalized * m_maxForwardVelocity * m_maxSpeedMultiplier;  //cap velocity if forward is the only movement key held and we're not in the air
            }
        }
        else if (m_velocity.magnitude> m_maxDirectionalVelocity * m_maxSpeedMultiplier)
        {
            m_velocity = m_velocity.normalized * m_maxDirectionalVelocity * m_maxSpeedMultiplier;  //cap velocity otherwise and we're not in the air
        }

        //add vertical velocity and implement gravity
        //create temporary vector to avoid altering non-vertical velocities
        Vector3 tempVector = new Vector3(m_velocity.x, m_verticalVelocity, m_velocity.z);
        m_velocity = tempVector;
        
        ApplyVerticalVelocity();
        
        //use cc.move to return success/fail of collision attempt
        m_collisionFlags = m_controller.Move(m_velocity * Time.deltaTime);
    }

    //method that controls vertical movement
    void ApplyVerticalVelocity()
    {
        //if jump has been pressed and the player's on the ground
        if (InputManager.GetInputDown(InputName.Jump) && m_controller.isGrounded)
        {
            //adjust vertical velocity to cause jump
            m_velocity.y += m_jumpForce;

            //set animation bool (see walls, canyon)
            m_playerAnim.SetBool("Jumping", true);
            StartCoroutine(StopJumping());
        }

        //adjust vertical velocity based on gravity if we're not at our max level of velocity
        if(m_velocity.y > -m_terminalVelocity)
        {
            //reduce velocity on the y axis
            m_velocity.y -= m_gravity * Time.deltaTime;
        }

        //if the player is currently grounded and has some velocity
        if (m_controller.isGrounded && m_velocity.y < -1f)
        {
            //cancel vertical velocity
            m_velocity = new Vector3(m_velocity.x, -1f, m_velocity.z);
        }

        //check if player's in the air/on the ground and count it as such
        if (m_controller.isGrounded)
        {
            m_inAir = false;
        }
        else
        {
            m_inAir = true;
        }

        //store our current vertical velocity for reference during movement calls
        m_verticalVelocity = m_velocity.y;
    }

    //access methods
    //method used to set the movement availability during demos or when the game is paused
    public void SetMovement(bool canMove)
    {
        m_canMove = canMove;
    }

    //method used to add a vector (used usually to add a vector of velocity after momentary disabling of movement)
    public void SetVelocity(Vector3 velocity)
    {
        m_velocity = velocity;
    }

    //method used to alter movement speed overall based on outside source(s)
    public void AlterMoveSpeed(float multiplier = 1.0f)
    {
        m_maxSpeedMultiplier = multiplier;
    }

    //methods used to adjust the sensitivity of the player's camera
    public void AlterLookSpeedX(bool up)
    {
        if (up)
            m_mouseLook.XSensitivity += 0.1f;
        else
            m_mouseLook.XSensitivity -= 0.1f;
    }
    //------------------------------------------------------
    public void AlterLookSpeedY(bool up)
    {
        if (up)
            m_mouseLook.YSensitivity += 0.1f;
        else
            m_mouseLook.YSensitivity -= 0.1f;
    }
    //------------------------------------------------------

    //method that allows the character controller to influence physics
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        //store attached rigidbody as a value 
        Rigidbody body = hit.collider.attachedRigidbody;

        //ignore collisions below the character controller
        if (m_collisionFlags == CollisionFlags.Below)
        {
            return;
        }
        //if there is no rigidbody component, or it is kinematic
        if (body == null || body.isKinematic)
        {
            //alter velocity to match the collision (maintain vertical speed, stop on horizontal plane)
            m_velocity = new Vector3(0f, m_velocity.y, 0f);
            return;
        }
    }

    //method for modifying animations based on player controlled variables
    private void HandleAnimation()
    {
        m_playerAnim.SetFloat("VSpeed", vertical);
        m_playerAnim.SetFloat("HSpeed", horizontal);
    }

    //ctach player after coming back down from a jump (allows full length of animation to complete)
    IEnumerator StopJumping()
    {
        yield return null;
        while (!m_controller.isGrounded)
        {
            yield return null;
        }
        m_playerAnim.SetBool("Jumping", false);
    }
}
