/*
 * Drone that idles at its start pose, playing voice lines and watching the player, until
 * BeginDroneMovement sends it along LevelManager.waypointList. FixedUpdate steers it at the first
 * waypoint, removes each one on arrival and takes the next. Running out of waypoints, or any
 * collision while moving, starts the wall-collision routine, which resets the drone after a second
 * and restores the waypoints. Entering a qualifying Entry Port instead stops it and hands it to
 * the port for docking. The flags m_isMoving, m_isActive and m_isDocking select which of these
 * behaviours run.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(TrailRenderer))]
public class DroneController : MonoBehaviour
{
    [SerializeField]
    float m_moveSpeed = 15;

    [SerializeField]
    bool m_isMoving;
    public bool isMoving
    {
        get { return m_isMoving; }
        set { m_isMoving = value; }
    }

    [SerializeField]
    bool m_isDocking;
    public bool isDocking
    {
        get { return m_isDocking; }
        set { m_isDocking = value; }
    }

    [SerializeField]
    bool m_isActive;
    public bool isActive
    {
        get { return m_isActive; }
    }

    [SerializeField]
    DroneAudio m_sounds = new DroneAudio();

    [SerializeField]
    AudioClip[] m_tutorialAudio = new AudioClip[1];

    [SerializeField]
    AudioClip[] m_idleAudio = new AudioClip[1];

    [SerializeField]
    AudioClip[] m_collisionAudio = new AudioClip[1];

    [SerializeField]
    AudioClip[] m_playerDeathAudio = new AudioClip[1];

    const int m_waypointStartingIndex = 0;

    /// <summary>
    /// Half of the drone collider's world-space depth along z, used for both the stopping offset
    /// and the arrival radius.
    /// </summary>
    float m_droneExtent;

    /// <summary>
    /// Seconds until the next idle voice line: the first comes after 30 seconds, later ones after a
    /// random 30 to 60.
    /// </summary>
    float m_idleTimer = 30;

    /// <summary>
    /// Only ever set to 0 here; because reached waypoints are removed from the list, index 0 is
    /// always the next one.
    /// </summary>
    int m_waypointIndex;

    Vector3 m_startingPosition;
    Quaternion m_startingRotation;

    Transform m_currentWaypoint;
    Rigidbody m_rigidbody;
    Animator m_anim;

    TrailRenderer m_trailRenderer;
    Transform m_playerTransform;
    AmmoCount m_ammoCounter;

    AudioSource m_SoundAudio;
    AudioSource m_voiceAudio;

    void Awake()
    {
        m_anim = GetComponent<Animator>();
        m_rigidbody = GetComponent<Rigidbody>();
        m_trailRenderer = GetComponent<TrailRenderer>();
        SetStartTransform(transform);
        // Needs at least two AudioSources in the hierarchy: the first plays effects, the second
        // plays voice lines.
        AudioSource[] sources = GetComponentsInChildren<AudioSource>();
        m_SoundAudio = sources[0];
        m_voiceAudio = sources[1];
        m_droneExtent = GetComponent<Collider>().bounds.extents.z;
    }

    void Start()
    {
        m_ammoCounter = FindObjectOfType<AmmoCount>();
    }

    void Update()
    {
        // Idle behaviour runs only while stationary and active; BeginDroneMovement clears
        // m_isActive, so a launched drone stays quiet until ResetDrone sets it again.
        if (!m_isMoving)
        {
            if (m_isActive)
            {
                MakeIdleNoises();
                // Outside level R1L1 the drone also turns to face a point half a unit above the
                // player, whose transform is looked up once and cached.
                if (LevelManager.instance.currentLevel != "R1L1")
                {
                    WatchPlayer();
                }
            }
        }
    }

    void WatchPlayer()
    {
        if (m_playerTransform == null)
        {
            m_playerTransform = FindObjectOfType<PlayerController>().transform;
        }

        transform.LookAt(new Vector3(m_playerTransform.position.x,
            m_playerTransform.position.y + 0.5f,
            m_playerTransform.position.z));
    }

    public void PlayVoiceClip(int clipIndex)
    {
        m_voiceAudio.PlayOneShot(m_tutorialAudio[clipIndex]);
    }

    void MakeIdleNoises()
    {
        if (m_idleTimer > 0)
        {
            m_idleTimer -= Time.deltaTime;
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so the index always falls inside
            // the array.
            int randomInt = Random.Range(0, m_idleAudio.Length);
            m_voiceAudio.PlayOneShot(m_idleAudio[randomInt]);
            m_idleTimer = Random.Range(30f, 60f);
        }
    }

    void MakeRandomCollisionNoise()
    {
        int randomInt = Random.Range(0, m_collisionAudio.Length);
        m_voiceAudio.PlayOneShot(m_collisionAudio[randomInt]);
    }

    public void MakeRandomPlayerDeathNoise()
    {
        int randomInt = Random.Range(0, m_playerDeathAudio.Length);
        m_voiceAudio.PlayOneShot(m_playerDeathAudio[randomInt]);
    }

    void FixedUpdate()
    {
        if (m_isMoving)
        {
            m_trailRenderer.enabled = true;

            if (m_currentWaypoint == null)
            {
                m_currentWaypoint = transform;
            }

            transform.LookAt(m_currentWaypoint.position);

            // The target sits in front of the waypoint along its forward axis, offset by both
            // colliders' half-depths so the two would just touch.
            Vector3 pointFolowed = m_currentWaypoint.position +
                (m_currentWaypoint.forward * (m_droneExtent + m_currentWaypoint.GetComponent<Collider>().bounds.extents.z));

            if (!m_isDocking)
            {
                // Velocity is the remaining offset times m_moveSpeed, so the drone slows as it
                // closes in: 2 units away at the default speed of 15 gives 30 units per second.
                // While docking, velocity is not set here.
                m_rigidbody.velocity = (pointFolowed - transform.position) * m_moveSpeed;
            }

            float distanceToWaypoint = Vector3.Distance(transform.position, pointFolowed);

            // Arrival means being within the drone's half-depth plus 0.25. The waypoint must be
            // removed before UpdatePath so that index 0 then refers to the next one.
            if (distanceToWaypoint <= m_droneExtent + 0.25f)
            {
                RemoveCurrentWaypoint();
                UpdatePath();
            }
        }
    }

    public void SetStartTransform(Transform newTransform)
    {
        m_startingPosition = newTransform.position;
        m_startingRotation = newTransform.rotation;
    }

    public void BeginDroneMovement()
    {
        m_isActive = false;
        m_SoundAudio.PlayOneShot(m_sounds.droneLaunch);
        m_rigidbody.freezeRotation = false;
        LevelManager.instance.currentLine.RemoveEndPoint(false);

        // Checks that the list has an entry at m_waypointIndex; with index 0 and an empty list, 1
        // <= 0 fails and the drone resets.
        if ((m_waypointIndex + 1) <= LevelManager.instance.waypointList.Count)
        {
            m_currentWaypoint = LevelManager.instance.waypointList[m_waypointIndex].transform;
            m_isMoving = true;
        }
        else
        {
            Debug.Log("No waypoints for the drone to follow!");
            ResetDrone();
        }
    }

    void UpdatePath()
    {
        // An empty list means the path ended without docking, which is handled the same way as
        // hitting a wall.
        if (LevelManager.instance.waypointList.Count <= 0)
        {
            StartCoroutine(HandleWallCollision());
        }
        else
        {
            m_currentWaypoint = LevelManager.instance.waypointList[m_waypointIndex].transform;
        }
    }

    void ResetDrone()
    {
        print("Drone reset");
        m_isMoving = false;

        m_rigidbody.freezeRotation = true;
        transform.position = m_startingPosition;
        transform.rotation = m_startingRotation;
        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.freezeRotation = false;

        // Puts the removed waypoints back through LevelManager, then makes the drone idle again
        // and lets the player launch.
        LevelManager.instance.RestorePreviousWaypoints();

        m_waypointIndex = m_waypointStartingIndex;
        m_isActive = true;

        if (m_playerTransform != null)
        {
            m_playerTransform.GetComponent<PlayerController>().SetLaunchReadiness(true);
        }
        else
        {
            m_playerTransform = FindObjectOfType<PlayerController>().transform;
            m_playerTransform.GetComponent<PlayerController>().SetLaunchReadiness(true);
        }
    }

    void RemoveCurrentWaypoint()
    {
        AudioSource newSound = Instantiate(Resources.Load<AudioSource>("SoundObject"),
            transform.position, Quaternion.identity) as AudioSource;
        newSound.PlayOneShot(m_sounds.droneWaypoint);
        // Each reached waypoint object is told to return to the player and is then taken out of
        // the level's waypoint list.
        m_currentWaypoint.GetComponent<PlayerBulletController>().ReturnToPlayer();
        LevelManager.instance.waypointList.Remove(m_currentWaypoint.gameObject);
    }

    /// <summary>
    /// Stops path following, resets the index and trail, zeroes velocity and locks rotation before
    /// handing the drone to the port; m_isDocking stays true until it is cleared through the
    /// isDocking property.
    /// </summary>
    void PrepareForDocking(PortController port)
    {
        if (m_ammoCounter.isShowingHint)
        {
            m_ammoCounter.HideHelpText();
        }

        m_isDocking = true;
        m_isMoving = false;
        m_waypointIndex = m_waypointStartingIndex;
        m_trailRenderer.enabled = false;

        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.freezeRotation = true;
        port.BeginDockingDrone(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Entry Port")
        {
            PortController port = other.GetComponent<PortController>();
            // Docking only happens at a port in the current zone that has collected at least one
            // waypoint; other ports are passed through.
            if (port.zoneIndex == LevelManager.instance.currentZone)
            {
                if (port.collectedWaypoints.Count > 0)
                {
                    print("Found Entry Port");
                    PrepareForDocking(other.GetComponent<PortController>());
                }
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Collisions matter only while moving, so contact while idle or docked does nothing here.
        if (m_isMoving)
        {
            StartCoroutine(HandleWallCollision());
        }
    }

    IEnumerator HandleWallCollision()
    {
        m_isMoving = false;
        m_rigidbody.freezeRotation = true;
        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.freezeRotation = false;

        print("Drone hit a wall!");

        AudioSource newSound = Instantiate(Resources.Load<AudioSource>("SoundObject"),
            transform.position, Quaternion.identity) as AudioSource;
        newSound.PlayOneShot(m_sounds.droneCollision);
        m_anim.SetTrigger("HitWall");
        MakeRandomCollisionNoise();

        // WaitForSeconds uses scaled time, so the reset comes after one second of game time.
        yield return new WaitForSeconds(1);
        ResetDrone();
    }

    /// <summary>
    /// Activation is refused while the drone is moving or docking.
    /// </summary>
    public void SetActiveTrue()
    {
        if (!m_isActive)
        {
            if (!m_isMoving)
            {
                if (!m_isDocking)
                {
                    m_isActive = true;
                }
            }
        }
    }

    public void SetActiveFalse()
    {
        if (m_isActive)
        {
            m_isActive = false;
        }
    }

    [System.Serializable]
    class DroneAudio
    {
        public AudioClip droneLaunch;
        public AudioClip droneCollision;
        public AudioClip droneWaypoint;
    }
}
