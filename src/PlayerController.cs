using UnityEngine;

[RequireComponent(typeof(WaypointGun), typeof(PreviewMode))]
[RequireComponent(typeof(DroneLauncher), typeof(Guidance))]
public class PlayerController : MonoBehaviour
{
    private WaypointGun m_waypointGun;
    private PreviewMode m_previewMode;
    private DroneLauncher m_droneLauncher;
    private Guidance m_guidance;
    private PlayerMovement m_movement;

    //variable that stores the waypoint which will be fired
    [SerializeField]
    private PlayerBulletController m_waypointObject;
    public PlayerBulletController waypointObject { get { return m_waypointObject; } }

    //transform that sets the position of the fired waypoint
    [SerializeField]
    private Transform m_waypointSpawn;
    public Transform waypointSpawn { get { return m_waypointSpawn; } }

    //reference to the drone
    private DroneController m_drone;
    public DroneController drone { get { return m_drone; } }

    //reference to the player's camera
    private Camera m_camera;
    public Camera playerCamera { get { return m_camera; } }

    //reference to the player's animator
    private Animator m_anim;
    public Animator anim {  get { return m_anim; }}

    private AmmoCount m_AmmoCounter;

    //reference to ammo amount
    private int m_playerAmmo;
    public int playerAmmo { get { return m_playerAmmo; } }

    void Awake()
    {
        //call required components
        m_waypointGun = GetComponent<WaypointGun>();
        m_previewMode = GetComponent<PreviewMode>();
        m_droneLauncher = GetComponent<DroneLauncher>();
        m_guidance = GetComponent<Guidance>();
        m_movement = GetComponent<PlayerMovement>();

        //stop executing if there is no level manager (i.e. the player is in the main menu)
        if (LevelManager.instance == null)
        {
            return;
        }

        //initialize references
        //all of these are only used in levels, not the main menu
        m_camera = transform.FindChild("Player Camera").GetComponent<Camera>();
        m_AmmoCounter = GetComponentInChildren<AmmoCount>();
        m_anim = GetComponent<Animator>();

        //pass a reference to the playercontroller level manager 
        PlayerFeatures.instance.SetPlayer(this);
    }

    void Start()
    {
        if(LevelManager.instance == null)
        {
            return;
        }
    }

	void Update()
    {
        if (LevelManager.instance != null)
        {
            //if each component is active, call its respective CheckForInput method
            if (m_guidance.enabled)
            {
                m_guidance.CheckForInput();
            }

            if (m_waypointGun.enabled)
            {
                m_waypointGun.CheckForInput();
            }

            if (m_previewMode.enabled)
            {
                m_previewMode.CheckForInput();
            }

            if (m_droneLauncher.enabled)
            {
                m_droneLauncher.CheckForInput();
            }
        }
	}

    public void SetLevelSpecifics(int ammoAmount, DroneController newDrone)
    {
        //reset and replace ammo with a fresh fill based on current level needs
        IncrementAmmoCount(-m_playerAmmo);
        IncrementAmmoCount(ammoAmount);

        //store the reference to the current drone
        m_drone = newDrone;

        //ready the features the level requires
        SetFireReadiness(true);
        SetWaypointRemovalReadiness(true);
    }

    public void UpdateFeatureUnlocks()
    {
        //set active states of each feature based on what's available
        m_waypointGun.enabled = PlayerFeatures.instance.canShootAndReturn;
        m_previewMode.enabled = PlayerFeatures.instance.canPreview;
        m_droneLauncher.enabled = PlayerFeatures.instance.canLaunchDrone;
        m_guidance.enabled = PlayerFeatures.instance.canGuide;
        m_movement.canSprint = PlayerFeatures.instance.canSprint;
    }

    //launches the drone
    public void LaunchDrone()
    {
        //if the component to launch a drone is active, drone can be launched!
        if (m_droneLauncher.enabled == true)
        {
            m_droneLauncher.LaunchDrone();
        }
        else
        {
            Debug.Log("Temporarily turning drone launching mechanic to launch drone");

            //otherwise, enable the launcher, launch the drone, then disable the launcher again.
            m_droneLauncher.enabled = true;
            m_droneLauncher.LaunchDrone();
            m_droneLauncher.enabled = false;
        }
    }

    //methods required to give access to script properties in other scripts
    //gives firing readiness boolean to reference outside this script
    public bool GetFireReadiness()
    {
        if (m_waypointGun.enabled)
        {
            return m_waypointGun.readyToFire;
        }
        else
        {
            return false;
        }
    }

    //allows sctipt to change value of readyToFire from outside this class
    public void SetFireReadiness(bool ready)
    {
        if (m_waypointGun.enabled)
        {
            m_waypointGun.readyToFire = ready;
        }
        else
        {
            Debug.LogWarning("You're trying to set fire readiness, but the waypoint gun is disabled!");
        }
    }

    //gives removal readiness boolean to reference from outside
    public bool GetWaypointRemovalRediness()
    {
        if (m_waypointGun.enabled)
        {
            return m_waypointGun.readyToRemoveWaypoints;
        }
        else
        {
            return false;
        }
    }

    //allows sctipt to change value of readyToRemoveWaypoints from another script
    public void SetWaypointRemovalReadiness(bool ready)
    {
        if (m_waypointGun.enabled)
        {
            m_waypointGun.readyToRemoveWaypoints = ready;
        }
        else
        {
            Debug.LogWarning("You're trying to set waypoint removal readiness, but the waypoint gun is disabled!");
        }
    }

    //gives launch drone boolean to reference from outside
    public bool GetLaunchReadiness()
    {
        if (m_droneLauncher.enabled)
        {
            return m_droneLauncher.readyToLaunch;
        }
        else
        {
            return false;
        }
    }

    //allows sctipt to change value of canLaunchDrone from another script
    public void SetLaunchReadiness(bool ready)
    {
        if (m_droneLauncher.enabled)
        {
            m_droneLauncher.readyToLaunch = ready;
        }
        else
        {
            Debug.LogWarning("You're trying to set launch readiness, but the drone launcher is disabled!");
        }
    }

    public void IncrementAmmoCount(int amountToAdd)
    {
        m_playerAmmo += amountToAdd;
        m_AmmoCounter.UpdateAmmoCount(m_playerAmmo, LevelManager.instance.maxLevelAmmo);
    }

    public void ResetAmmoCount()
    {
        m_playerAmmo = LevelManager.instance.maxLevelAmmo;
        m_AmmoCounter.UpdateAmmoCount(m_playerAmmo, LevelManager.instance.maxLevelAmmo);
    }
}
