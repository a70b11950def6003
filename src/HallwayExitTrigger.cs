/*
 * On the player's entry, closes the hallway's entrance door through LevelManager and destroys the
 * parent Hallway, which also removes this trigger.
 */
using UnityEngine;

/// <summary>
/// This triggers the level hallway to destroy itself.
/// This script is relatively basic, but it may have uses down the road.
/// </summary>
public class HallwayExitTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Printed for any collider, before the player check.
        print("Should be killing self!");

        if (other.tag == "Player")
        {
            GetComponent<Collider>().enabled = false;

            // This will close the entranceDoor
            LevelManager.instance.ManipulateDoor(false, true);

            GetComponentInParent<Hallway>().UnloadSelf();

            gameObject.SetActive(false);
        }
    }
}
