/*
 * When the player enters, hands off from the Hall to the next level: the hallway's entrance door
 * closes and the current level is destroyed while the next one streams in.
 */
using UnityEngine;

public class HallTrigger : MonoBehaviour
{
    private Hallway m_hallway;

    private void Awake()
    {
        m_hallway = FindObjectOfType<Hallway>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GetComponent<Collider>().enabled = false;

            // Close door and load next scene
            m_hallway.ManipulateDoor(false, true);
            m_hallway.UnloadAndLoadNextLevel();

            // Hide this away until the player returns
            gameObject.SetActive(false);
        }
    }
}
