/*
 * Each frame, turns forward and backward input into a 0-or-1 VSpeed and a brief Jumping pulse on
 * the Animator. The jump only fires while the CharacterController is grounded, and Start must
 * cache both components before Update uses them.
 */
using UnityEngine;

public class PlayerAnimController : MonoBehaviour
{
	#region Fields
	private Animator PlayerAnim;
	private CharacterController m_controller;
	#endregion

	#region Methods
	// Use this for initialization
	void Start ()
	{
		PlayerAnim = GetComponent<Animator>();
		m_controller = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Set animator variables for the player controller.
		float v = Mathf.Abs(System.Convert.ToInt32(InputManager.GetInput(InputName.MoveForward)) - System.Convert.ToInt32(InputManager.GetInput(InputName.MoveBackward)));
		// Both keys held cancel to 0 and one key gives 1, so VSpeed never carries direction.
		PlayerAnim.SetFloat("VSpeed", v);

		if (InputManager.GetInputDown(InputName.Jump) && m_controller.isGrounded)
		{
			PlayerAnim.SetBool("Jumping", true);
			// StopJumping clears the flag 0.1 s later, so the animator sees a short pulse.
			Invoke("StopJumping", 0.1f);
		}
			
	}

	void StopJumping()
	{
		PlayerAnim.SetBool("Jumping", false);
	}

	#endregion
}
