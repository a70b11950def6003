/*
 * Debug keyboard shortcuts, checked every frame: number keys adjust the player's look speeds or
 * flip the input manager's mouse-axis inversion flags.
 */
using UnityEngine;

public class DevHacks : MonoBehaviour
{
    void Update()
    {
        // Keys 1 and 2 call AlterLookSpeedX with false and true, and keys 3 and 4 do the same for
        // Y; the else-if lets only one key of a pair act per frame, and the null check skips the
        // call when the scene has no PlayerMovement.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (FindObjectOfType<PlayerMovement>() != null)
            {
                FindObjectOfType<PlayerMovement>().AlterLookSpeedX(false);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (FindObjectOfType<PlayerMovement>() != null)
            {
                FindObjectOfType<PlayerMovement>().AlterLookSpeedX(true);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (FindObjectOfType<PlayerMovement>() != null)
            {
                FindObjectOfType<PlayerMovement>().AlterLookSpeedY(false);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (FindObjectOfType<PlayerMovement>() != null)
            {
                FindObjectOfType<PlayerMovement>().AlterLookSpeedY(true);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            InputManager.instance.invertMouseXAxis = !InputManager.instance.invertMouseXAxis;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            InputManager.instance.invertMouseYAxis = !InputManager.instance.invertMouseYAxis;
        }
    }
}
