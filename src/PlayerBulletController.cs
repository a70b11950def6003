using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerBulletController : MonoBehaviour 
{
    [System.Serializable]
    private class WaypointSounds
    {
        public AudioClip waypointBouncing;  //when the waypoint bounces back to the player
        public AudioClip waypointSticking;  //when the waypoint sticks to a surface
        public AudioClip waypointReturning; //when the waypoint is triggered to return to the player
        public AudioSource soundObject;
    }

    [SerializeField]
    private GameObject m_destructionParticle;

    [SerializeField]
    private WaypointSounds m_sounds = new WaypointSounds();
    private float m_waypointSpeed;
    private Vector3 m_waypointDirection = Vector3.zero;
    private Vector3 m_surfaceContact = Vector3.zero;
    private bool m_isGuided = false;
    private bool m_isMoving;
    private Rigidbody m_rigidbody;
    private RicochetLine m_ricochetLine;
    public PortController captorPort;

    public Vector3 surfaceContact { get { return m_surfaceContact; } }
    public bool isMoving { get { return m_isMoving; } }

    //the line this waypoint belongs to
    public RicochetLine ricochetLine { get { return m_ricochetLine; } set { m_ricochetLine = value; } }
    //the zone number this waypoint was previewed in (used to quickly build a specific line in the line pool)
    public int previewedZoneWhenPlaced;
    private AudioSource m_audio;

    void Awake()
    {
        //call required components
        m_audio = GetComponent<AudioSource>();
        m_rigidbody = GetComponent<Rigidbody>();

        //assign line, link to preview line (if there is one)
        m_ricochetLine = LevelManager.instance.currentLine;
        previewedZoneWhenPlaced = LevelManager.instance.currentlyPreviewedZone;
    }

    void Start()
    {
        //add waypoint to the manager's list
        LevelManager.instance.waypointList.Add(this.gameObject);
        //set up a time in which to self-destruct should the waypoint not make contact with anything
        Invoke("SelfDestruct", 5.0f);
    }

    //methods
    public void SetProjectileVelocity(Vector3 direction, float speed)
    {
        m_waypointDirection = direction;
        m_waypointSpeed = speed;
        m_isMoving = true;

        //add velocity to the waypoint
        m_rigidbody.AddForce(m_waypointDirection * m_waypointSpeed, ForceMode.VelocityChange);
    }

    public bool SetGuidedProjectileVelocity(Vector3 destination, float speed)
    {
        if (!m_isGuided)
        {
            //return true if guidance is no longer active
            return true;
        }

        //enable float value to move waypoint to its destination
        m_isMoving = true;
        m_waypointSpeed = speed;

        //turn and move towards guidance platform
        this.transform.LookAt(destination);
        m_rigidbody.velocity = transform.forward * m_waypointSpeed;
        
        return false;
    }

    public void SetGuided(bool enabled)
    {
        m_isGuided = enabled;
    }

    //method used by line segments to move waypoint along line
    public void StickToSurface(PortController port = null)
    {
        //cancel method invocation
        CancelInvoke();

        //stop waypoint movement, reset bools
        m_isMoving = false;
        m_isGuided = false;

        //if there's a point of contact
        if(m_surfaceContact != Vector3.zero)
        {
            //get the direction 
            Vector3 contactDirection = m_surfaceContact - transform.position;

            //rotate the waypoint to face the direction completely
            transform.forward = -contactDirection;
        }

        //set collision to trigger, remove velocity
        GetComponent<Collider>().isTrigger = true;
        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.useGravity = false;

        //get zone from port (if desired port is supplied)
        //this simplifies ricochets to add segments to the final port in a final zone
        captorPort = port;

        //add to the line segment list
        m_ricochetLine.AddSegment(this.transform, captorPort != null);

        //if making contact with the final zone port, add zone segment to the line's segment list
        if (captorPort != null)
        {
            int zoneIndex = LevelManager.instance.GetLevelZoneIndexFromPort(captorPort);
            if(LevelManager.instance.levelZones[zoneIndex].exitPort != null)
            {
                m_ricochetLine.AddSegment(LevelManager.instance.levelZones[zoneIndex].exitPort.transform, false);
            }
        }
    }

    public void ReturnToPlayer()
    {
        if (!m_isMoving)
        {
            //remove waypoint from line
            m_ricochetLine.RemoveSegment(this.transform);
        }

        //spawn particles
        if (m_destructionParticle != null)
        {
            Instantiate(m_destructionParticle, transform.position, Quaternion.identity);
        }

        //destroy
        DestroyWaypoint();
    }

    private void DestroyWaypoint()
    {
        //spawn float pip sound (as a child of scene; so script's instance won't die alongside it)
        AudioSource newAudioObject = Instantiate(m_sounds.soundObject, transform.position, Quaternion.identity) as AudioSource;

        //play clip via sound, to prevent it cutting off
        newAudioObject.PlayOneShot(m_sounds.waypointReturning);

        //give ammo back to player
        FindObjectOfType<PlayerController>().IncrementAmmoCount(1);

        //remove from a port if we're docked
        if (captorPort != null)
        {
            captorPort.RemoveWaypoint(this);
        }

        Destroy(this.gameObject);
    }

    public void ReceiveIntroWaypointPosition(Vector3 incomingPosition, RicochetLine line)
    {
        //receive surface contact info from intro port
        m_surfaceContact = incomingPosition;
        m_ricochetLine = line;

        //stick to surface
        StickToSurface();
    }

    void OnTriggerEnter(Collider other)
    {
        //if this waypoint is the most recently fired waypoint
        if (other.GetComponent<PlayerBulletController>() != null && LevelManager.instance.waypointList[LevelManager.instance.waypointList.Count-1] == this.gameObject)
        {
            ReturnToPlayer();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if(m_isGuided && other.transform.tag != "Ricochet Surface")
        {
            m_isGuided = false;
        }

        //if a ricochet surface is hit, otherwise alter behaviour based on features
        if (other.transform.tag == "Ricochet Surface")
        {
            //if the waypoint is moving or attached to a guidance platform
            if (m_isMoving || m_isGuided)
            {
                //store contact point and call to stick
                m_surfaceContact = other.contacts[0].point;
         
                m_audio.PlayOneShot(m_sounds.waypointSticking);
                StickToSurface();
            }
        }
        else if (other.transform.tag == "DWater" || !PlayerFeatures.instance.canBounce)
        {
            if (m_isMoving)
            {
                //destroy
                DestroyWaypoint();
            }
        }
        else
        {
            //if we're here, the waypoint is bouncing

            //spawn object with audio source for bounce back sound
            AudioSource newAudioObject = Instantiate(m_sounds.soundObject, transform.position, Quaternion.identity) as AudioSource;

            //play clip via sound, to prevent it cutting off
            newAudioObject.PlayOneShot(m_sounds.waypointBouncing);
        }
    }

    void SelfDestruct()
    {
        if (m_isMoving)
            ReturnToPlayer();
    }

    void OnDisable()
    {
        if(LevelManager.instance != null)
        {
            LevelManager.instance.waypointList.Remove(this.gameObject);
        }
    }
}
