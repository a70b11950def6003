using UnityEngine;
using System.Collections;

public class R1L1Scriptables : TutorialScriptables
{
    Animator m_droneAnim;
    DroneController m_controller;
    AnimatorStateInfo m_droneState;
    PlayerMovement m_player;
    bool m_readyToLaunch;

    void Start()
    {
        m_controller = FindObjectOfType<DroneController>();
        m_droneAnim = m_controller.GetComponent<Animator>();
        m_droneState = m_droneAnim.GetCurrentAnimatorStateInfo(0);

        m_player = FindObjectOfType<PlayerMovement>();

        m_droneAnim.SetBool("Active", false);
    }

    void Update()
    {
        if (InputManager.GetInputDown(InputName.Launch) && m_readyToLaunch)
        {
            m_readyToLaunch = false;
            LevelManager.instance.GetComponent<TutorialManager>().RemoveTutorialText();
        }
    }

    public override void TriggerTutorialAction(int tutorialIndex)
    {        
        switch (tutorialIndex)
        {
            case 0: StartCoroutine(MeetMari(tutorialIndex)); break;
            case 1: StartCoroutine(PrepareToLaunchMari(tutorialIndex)); break;
            case 2:
                LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(2);
                m_controller.PlayVoiceClip(4);
                break;
            case 3: 
                LevelManager.instance.GetComponent<TutorialManager>().RemoveTutorialText();

                GameObject.Find("Tutorial Trigger 3").SetActive(false);
                break;
            case 4: m_controller.PlayVoiceClip(3); break;
        }
    }
        
    IEnumerator MeetMari(int index)
    {
        //First move the player to the appropriate location and have them aim at him
        GameManager.FadeOut(0.25f, false);
        yield return new WaitForSeconds(0.25f);

        m_player.enabled = false;
        m_player.transform.position = new Vector3(-13.75f, m_player.transform.position.y, 15.75f);

        Vector3 playerLookAt = new Vector3(m_controller.transform.position.x, m_player.transform.position.y, m_controller.transform.position.z);
        m_player.transform.LookAt(playerLookAt);

        Vector3 cameraLookAt = new Vector3(playerLookAt.x, m_player.GetComponent<PlayerController>().playerCamera.transform.position.y, playerLookAt.z);
        m_player.GetComponent<PlayerController>().playerCamera.transform.LookAt(cameraLookAt);
        GameManager.FadeIn(0.25f);

        yield return new WaitForSeconds(0.25f);

        //Have the drone fly to the player to introduce Mari
        m_droneAnim.SetBool("Active", true);
        m_controller.SetActiveFalse(); //handles rock-it-nod
        yield return new WaitForSeconds(3.0f);

        //Launch the first voice clip
        m_controller.PlayVoiceClip(0);

        //Wait for Mari to dock
        while (!m_controller.isActive)
            yield return null;

        //Give it a timing beat, then launch the second voice clip        
        yield return new WaitForSeconds(0.5f);
        m_controller.PlayVoiceClip(1);

        //Using 'direction to port' as the facing vector, Mari needs to turn to this point
        Quaternion droneRotation = m_droneAnim.gameObject.transform.rotation;
        Vector3 portPosition = LevelManager.instance.levelZones[0].entryPort.transform.position;
        Vector3 directionToPort = (portPosition - m_droneAnim.gameObject.transform.position).normalized;

        float timer = 0.0f;
        while (timer < 1f)
        {
            m_droneAnim.transform.rotation = Quaternion.Lerp(droneRotation, Quaternion.LookRotation(directionToPort), timer);
            timer += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        //Quickly nod and play a sound
        m_droneAnim.SetTrigger("Nod");
        m_controller.SetActiveFalse();

        while (!m_controller.isActive)
            yield return null;

        //Turn Mari back to the player and allow mooevement
        yield return new WaitForSeconds(0.5f);

        timer = 0f;
        while(timer < 1f)
        {
            m_droneAnim.transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(directionToPort), droneRotation, timer);
            timer += Time.deltaTime;
            yield return null;
        }

        //Re-enable the player's ascii shoot/return
        PlayerFeatures.instance.SetShootAndReturn(true);
        m_player.enabled = true;

        LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(index);
        m_controller.SetActiveTrue(); //handles nod-reset

        //Mari's 'active' after this is used for the third voice clip, which is played by hitting it with a waypoint shot
        //Simple hover to allow her to be shot
        Transform playerTransform = m_player.gameObject.transform;
        while(m_controller.isActive)
        {
            m_droneAnim.gameObject.transform.LookAt(new Vector3(playerTransform.position.x, playerTransform.position.y + 1.5f, playerTransform.position.z));
            yield return null;
        }          
    }

    IEnumerator PrepareToLaunchMari(int index)
    {
        //Pause input momentarily
        m_player.SetMovement(false);
        PlayerController playerController = m_player.GetComponent<PlayerController>();
        playerController.SetFireReadiness(false);
        playerController.SetWaypointRemovalReadiness(false);

        LevelManager.instance.GetComponent<TutorialManager>().RemoveTutorialText();

        //Have rock-it-nod occur, and set Mari back to an inactive state for the next call.
        m_controller.SetActiveFalse();
        m_droneAnim.SetTrigger("Nod");
        m_controller.SetActiveFalse();

        while (!m_controller.isActive)
            yield return null;

        //Launch the first voice clip
        yield return new WaitForSeconds(0.5f);
        m_controller.PlayVoiceClip(2);

        Quaternion droneRotation = m_droneAnim.gameObject.transform.rotation;
        Vector3 portPosition = LevelManager.instance.levelZones[0].entryPort.transform.position;
        Vector3 directionToPort = (portPosition - m_droneAnim.gameObject.transform.position).normalized;

        float timer = 0.0f;
        while (timer < 1f)
        {
            print(timer);
            m_droneAnim.transform.rotation = Quaternion.Lerp(droneRotation, Quaternion.LookRotation(directionToPort), timer);
            timer += Time.deltaTime;
            yield return null;
        }

        m_readyToLaunch = true;

        //Re-allow movement. The 'launch' voice line will be played when the player goes to launch Mari into port
        PlayerFeatures.instance.SetLaunchDrone(true);

        LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(index);
        playerController.SetFireReadiness(true);
        playerController.SetWaypointRemovalReadiness(true);

        m_player.SetMovement(true);
    }  
}
