using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class WaypointGun : MonoBehaviour
{
    private float m_holdTimer;
    private bool m_returnTriggered;

    //determines how fast the waypoint flies
    [SerializeField]
    private float m_shootingSpeed = 70.0f;

    //timer on firing cooldown
    [SerializeField]
    private float m_cooldown = 0.35f;

    [SerializeField]
    private AudioClip m_firingSound;

    //checks if the player's allowed to fire (to prevent fire spamming)
    [SerializeField]
    private bool m_readyToFire=true;
    public bool readyToFire { get { return m_readyToFire; } set { m_readyToFire=value; } }

    [SerializeField]
    private bool m_readyToRemoveWaypoints=true;
    public bool readyToRemoveWaypoints { get { return m_readyToRemoveWaypoints; } set { m_readyToRemoveWaypoints=value; } }
	
    //a reference to the player's playercontroller script
    private PlayerController m_overlord;

    //timer limit for holding the mouse button to return waypoints for the selected port
    [SerializeField]
    private float m_holdTimerDefault=0.6f;
    
    //player camera audio source
    private AudioSource m_audio;

    //hud shown when using waypoint gun
    private PlayerHUD m_hud;
    private AmmoCount m_ammoCounter;

    private void Awake()
    {
        //call required components
        m_overlord = GetComponent<PlayerController>();
        m_audio = GetComponent<AudioSource>();
        m_hud = FindObjectOfType<PlayerHUD>();
        m_ammoCounter = m_hud.GetComponentInChildren<AmmoCount>();
    }

    private void OnEnable()
    {
        m_hud.EnableHUD();
        m_holdTimer = m_holdTimerDefault;
    }

    private void OnDisable()
    {
        m_hud.DisableHUD();
    }

    public void CheckForInput()
    {
        //if player wants to shoot and they're not holding the return button
        if (InputManager.GetInputDown(InputName.Fire) && !InputManager.GetInput(InputName.Return) && LevelManager.instance.CheckWaypointsImmobile())
        {
            //fire the waypoint object towards where the player is pointing
            FireWaypoint();
        }

        //if player wants to retrieve a waypoint
        if (InputManager.GetInputDown(InputName.Return))
        {
            //recall the waypoint
            ReturnWaypoint();
        }

        //if player is holding return
        if (InputManager.GetInput(InputName.Return))
        {
            //if we haven't returned all waypoints yet this cycle
            if (m_holdTimer <= 0.0f && m_returnTriggered == false)
            {
                //return all movable waypoints
                ReturnAllWaypoints();
            }
            else //decrease timer
            {
                m_holdTimer -= Time.deltaTime;
            }
        }
        //if player let go
        if (InputManager.GetInputUp(InputName.Return))
        {
            //reset the timer
            m_holdTimer = m_holdTimerDefault;

            //if we triggered the release, but couldn't remove anything
            if (m_returnTriggered == true && m_readyToRemoveWaypoints == false)
            {
                //reset trigger
                m_returnTriggered = false;

                //shorten cooldown period to prevent delay in disappearance of next waypoint
                ResetCooldown();
            }
        }
    }

    //method that instantiates a waypoint instance to fire towards a target determined by a raycast
    private void FireWaypoint()
    {
        RaycastHit hit;

        //if player is ready to fire, has enough ammo and raycast hits
        if (m_readyToFire && m_overlord.playerAmmo > 0 && Physics.Raycast(m_overlord.playerCamera.transform.position, m_overlord.playerCamera.transform.forward, out hit))
        {
            //store direction
            Vector3 direction = (hit.point - m_overlord.waypointSpawn.position).normalized;

            //instantiate object at waypoint spawn position
            PlayerBulletController waypoint = Instantiate(m_overlord.waypointObject, m_overlord.waypointSpawn.position, Quaternion.identity) as PlayerBulletController;

            //run the waypoint's velocity function
            waypoint.SetProjectileVelocity(direction, m_shootingSpeed);

            //player is now not ready to fire
            m_readyToFire = false;

            //take away ammo
            m_overlord.IncrementAmmoCount(-1);

            //trigger waypoint firing animation
            m_overlord.anim.SetTrigger("Fire");
            
            //play firing sound
            m_audio.PlayOneShot(m_firingSound);

            //reset after certain amount of time has passed
            Invoke("ResetCooldown", m_cooldown);
        }
    }

    //method that removes waypoints from list (only removes targeted waypoints)
    private void ReturnWaypoint()
    {
        //if player is ready to remove a waypoint, and there are waypoints to remove
        if (m_readyToRemoveWaypoints && LevelManager.instance.waypointList.Count > 0)
        {
            if(m_overlord.playerAmmo <= 0 && m_ammoCounter.isShowingHint)
            {
                //if showing ammo hint because of lack of ammo, hide hint
                m_ammoCounter.HideHelpText();
            }

            //trigger return animation
            m_overlord.anim.SetTrigger("Return");

            //temporarily disable ability to return any more waypoints
            m_readyToRemoveWaypoints = false;

            //find most recently fired waypoint
            PlayerBulletController selectedWaypoint = LevelManager.instance.GetLastWaypoint().GetComponent<PlayerBulletController>();

            //call the waypoint's return to player function
            selectedWaypoint.ReturnToPlayer();

            //forcibly shorten return function to allow next return to come almost immediately
            //this value could be changed to null (+ hold timer reset) to allow instant room for accidental retrieval of yet more waypoints
            Invoke("ResetCooldown", m_cooldown);
        }
    }

    //method that retrieves ALL waypoints on level
    private void ReturnAllWaypoints()
    {
        //if there are waypoints to remove
        if (LevelManager.instance.waypointList.Count > 0)
        {
            //trigger return animation
            m_overlord.anim.SetTrigger("Return");

            //temporarily disable ability to return any more waypoints
            m_readyToRemoveWaypoints = false;

            //set trigger to true so that we don't allow return or return all to run repeatedly in the one cycle of the player holding down
            //the return button
            m_returnTriggered = true;

            //return all waypoints back to the player, back to front
            for (int i = LevelManager.instance.waypointList.Count - 1; i >= 0; i--)
            {
                //find most recently fired waypoint
                PlayerBulletController selectedWaypoint = LevelManager.instance.waypointList[i].GetComponent<PlayerBulletController>();

                //call the waypoint's return to player function
                selectedWaypoint.ReturnToPlayer();
            }
        }
    }

    private void ResetCooldown()
    {
        //when cooldown period is over, allow player to fire, or eliminate waypoints
        m_readyToFire = true;
        m_readyToRemoveWaypoints = true;
    }
}
