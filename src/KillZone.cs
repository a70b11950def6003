/*
 * Hazard volume that fades to black, plays a drowning sound, moves the player to the current
 * respawn point and then hands control back. The respawn point starts as a shared "Default
 * Killzone Respawn" object at the player spawn, and KillZoneRespawn triggers replace it through
 * SetCurrentZone.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class KillZone : MonoBehaviour
{
    [SerializeField] private AudioClip m_drowningClip;

    private Transform m_currentZone;
    private AudioSource m_audioSource;

    private void Start()
    {
        m_audioSource = GetComponent<AudioSource>();

        // Only the first KillZone to start creates the default point and the others find it by
        // name. Parenting it to LevelManager removes it with the level.
        if (!GameObject.Find("Default Killzone Respawn"))
        {
            // Spawn point if no other Killzone Respawns exist
            GameObject zone = new GameObject("Default Killzone Respawn");
            zone.transform.position = GameObject.Find("Player Spawn").transform.position;
            zone.transform.parent = LevelManager.instance.transform;

            m_currentZone = zone.transform;
        }
        else
        {
            m_currentZone = GameObject.Find("Default Killzone Respawn").transform;
        }
    }

    public void SetCurrentZone(Transform newTransform)
    {
        m_currentZone = newTransform;
    }

    private IEnumerator MovePlayer(Collider playerCollider)
    {
        PlayerMovement pMovement = playerCollider.gameObject.GetComponent<PlayerMovement>();
        PlayerController pController = pMovement.GetComponent<PlayerController>();

        // Set vertical speed to 0... in a cruel way
        pMovement.playerAnim.SetFloat("VSpeed", 0f);

        // Set velocity to 0
        pMovement.SetVelocity(Vector3.zero);

        // Movement stays off during the wait, so player motion cannot undo the teleport below.
        pMovement.enabled = false;

        pController.SetWaypointRemovalReadiness(false);
        pController.SetFireReadiness(false);

        // SFX
        m_audioSource.PlayOneShot(m_drowningClip);


        FindObjectOfType<DroneController>().MakeRandomPlayerDeathNoise();

        // Some visual response
        GameManager.FadeOut(0.5f, false);
        // The 0.5-second wait matches the fade, so the move happens behind a black screen.
        yield return new WaitForSeconds(0.5f);

        pMovement.transform.position = m_currentZone.position;

        pMovement.enabled = true;
        pController.SetWaypointRemovalReadiness(true);
        pController.SetFireReadiness(true);
        GameManager.FadeIn(0.5f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // respawn
            StartCoroutine(MovePlayer(other));
        }
    }
}
