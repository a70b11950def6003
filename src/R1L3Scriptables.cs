using UnityEngine;
using System.Collections;

public class R1L3Scriptables : TutorialScriptables
{
    Animator m_droneAnim;
    DroneController m_controller;
    PlayerController m_player;
    bool m_tutorialStarted;

    [SerializeField] Transform m_waypointLocation;

    void Start()
    {
        m_controller = FindObjectOfType<DroneController>();
        m_droneAnim = m_controller.GetComponent<Animator>();
        m_player = FindObjectOfType<PlayerController>();
    }

    public override void TriggerTutorialAction(int tutorialIndex)
    {
        //The first three prompt tutorial stuff, the third are the two bounce levers (handled in level config)
        //Trigger 1: Tell the player to shoot to bounce on a platform, adjust key bindings and stuff to make it so they MUST shoot at the platform.
        if (tutorialIndex == 0)
        {
            StartCoroutine(TeachBouncing(tutorialIndex));
        }            
        else if (tutorialIndex == 1)
            m_controller.PlayVoiceClip(8); //"This platform won't bounce unless your Waypoints make contact. For now, shoot it"
		else if (tutorialIndex == 2)
		{
            m_controller.PlayVoiceClip(9);
			LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(2);
		}
    }

    void Update()
    {
        if (LevelManager.instance.currentZone > 0)
        {
            m_tutorialStarted = false;
            LevelManager.instance.GetComponent<TutorialManager>().RemoveTutorialText();
        }
        else
        {
            //If the player is in zone one and hasn't bounced properly yet
            if (m_player.GetWaypointRemovalRediness() && m_tutorialStarted && m_player.playerAmmo > 0)
            {
                m_player.SetWaypointRemovalReadiness(false);
            }
        }
    }

    IEnumerator TeachBouncing(int tutorialIndex)
    {
        PlayerBulletController[] existingBullets = FindObjectsOfType<PlayerBulletController>();
        if (existingBullets.Length > 1)
        {
            m_droneAnim.SetTrigger("Nod");
            m_controller.SetActiveFalse();

            while (!m_controller.isActive)
                yield return null;

            LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(tutorialIndex);
        }
        else
        {
            m_tutorialStarted = true;

            m_player.SetFireReadiness(false);
            m_player.SetWaypointRemovalReadiness(false);
            m_player.enabled = false;

            m_droneAnim.SetTrigger("Shake");
            m_controller.SetActiveFalse();

            while (!m_controller.isActive)
                yield return null;

            //Launch the first voice clip
            m_controller.PlayVoiceClip(10);

            yield return new WaitForSeconds(0.5f);

            m_player.SetFireReadiness(false);
            m_player.SetWaypointRemovalReadiness(false);
            for (int i = 0; i < existingBullets.Length; i++)
                existingBullets[i].ReturnToPlayer();

            yield return new WaitForSeconds(1.0f);

            m_droneAnim.SetTrigger("Shoot");
            m_controller.SetActiveFalse();

            Vector3 direction = (m_waypointLocation.position - m_controller.transform.position).normalized;
            Vector3 spawnPosition = new Vector3(m_controller.transform.position.x, m_controller.transform.position.y, m_controller.transform.position.z + 0.5f);

            PlayerBulletController newWaypoint = Instantiate(FindObjectOfType<PlayerController>().waypointObject, spawnPosition, Quaternion.identity) as PlayerBulletController;
            newWaypoint.SetProjectileVelocity(direction, 50f);
            m_player.IncrementAmmoCount(-1);

		    LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(tutorialIndex);
            m_player.SetFireReadiness(true);
            m_player.enabled = true;
        }
    }
}
