/*
 * Moves and manages the corridor scene that sits between levels. GameManager places it either at a
 * level's exit, storing the next level's name, or at a new level's entrance. HallTrigger then
 * calls UnloadAndLoadNextLevel, and HallwayExitTrigger removes the hallway once the player leaves.
 */
using UnityEngine;
using System.Collections;

public class Hallway : MonoBehaviour
{
    [SerializeField] private Transform m_exitTransform;

    [SerializeField] private Animation m_entranceDoor;
    [SerializeField] private Animation m_exitDoor;

    /// <summary>
    /// Must match the "Hall" name that GameManager checks to tell the two streaming directions
    /// apart.
    /// </summary>
    private string m_hallName = "Hall";
    private string m_levelToLoad = string.Empty;


    public string hallName { get { return m_hallName; } }

    // Move to the entrance of the new level
    public void MoveToLevelEntrance(Transform entranceTransform)
    {
        PlayerController player = FindObjectOfType<PlayerController>();
        // Movement is disabled and the player is parented to the hall, so the move carries the
        // player and input cannot fight it.
        player.GetComponent<PlayerMovement>().enabled = false;

        // Kinda roundabout, but whatever
        player.transform.SetParent(transform);

        // The exit is pulled out of the hall first, because the hall cannot become a child of its
        // own child, and reparenting keeps world positions. Moving the exit then drags the hall
        // until the exit lands exactly on the entrance: an exit 10 units ahead of the hall origin
        // leaves the hall 10 units behind the entrance.
        m_exitTransform.SetParent(transform.parent);
        transform.SetParent(m_exitTransform);

        // Move and set the rotation of self
        m_exitTransform.rotation = entranceTransform.rotation;
        m_exitTransform.position = entranceTransform.position;

        // Restores the original hierarchy at the new place.
        transform.SetParent(m_exitTransform.parent);
        m_exitTransform.SetParent(transform);

        player.transform.SetParent(transform.parent);
        player.GetComponent<PlayerMovement>().enabled = true;
    }

    public void MoveToLevelExit(Transform exitTransform, string nextScene)
    {
        m_levelToLoad = nextScene;

        // Move and rotate Hallway
        transform.rotation = exitTransform.rotation;
        transform.position = exitTransform.position;
    }

    // Call this when the player walks through the front doorway, far end of Hall
    public void UnloadAndLoadNextLevel()
    {
        // Unload current level
        Destroy(LevelManager.instance.gameObject);

        // Destroy tutorial HUD
        Destroy(GameObject.Find("Tutorial HUD"));

        Resources.UnloadUnusedAssets();

        // The level and the tutorial HUD are destroyed even when no next level is set.
        if (m_levelToLoad == string.Empty)
        {
            print("Hallway doesn't know what level to load next!");
            return;
        }
        else
        {
            // Load next level
            StartCoroutine(BeginLoadingNextLevel());
        }
    }

    private IEnumerator BeginLoadingNextLevel()
    {
        AsyncOperation async = GameManager.LoadSceneStreaming(m_levelToLoad, m_hallName);

        while (!async.isDone)
        {
            yield return null;
        }

        LevelManager.instance.currentLevel = m_levelToLoad;

        // Open door to exit
        ManipulateDoor(true, false);
    }

    // This bool toggles whether or not to open or close door
    // This bool toggles between entranceDoor hall (true) and exitDoor level (false)
    public void ManipulateDoor(bool opening, bool entrance)
    {
        if (entrance && m_entranceDoor != null)
        {
            foreach (AnimationState state in m_entranceDoor)
            {
                // A speed of -1 plays the clip backwards from its end, which closes the door.
                state.speed = opening ? 1f : -1f;
                state.time = opening ? 0f : state.length;
            }
            m_entranceDoor.Play();
        }
        else if (!entrance && m_exitDoor != null)
        {
            foreach (AnimationState state in m_exitDoor)
            {
                state.speed = opening ? 1f : -1f;
                state.time = opening ? 0f : state.length;
            }
            m_exitDoor.Play();
        }
    }

    // This is supposed to be called by  the next level after the player makes it into the new level.
    // This should be called to get rid of itself
    public void UnloadSelf()
    {
        print("Killing self!");
        Destroy(gameObject);
    }
}
