using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(CheckForGameManager))]
public class LevelManager : MonoBehaviour {

    private static LevelManager s_instance;

    public static LevelManager instance
    {
        get { return s_instance; }
    }

    public enum Region {other, Region1, Region2, Region3, Region4, allOn, allOff, Region1_5 };

    public Region levelRegion;

    public bool isFirstLevel;

    [SerializeField]
    private int m_currentZone;

    [SerializeField]
    private int m_maxLevelAmmo = 1;

    public RicochetLine currentLine;

    [SerializeField]
    private List<GameObject> m_waypointList = new List<GameObject>();

    [SerializeField]
    private List<PreviousWaypoint> m_previousWaypoints = new List<PreviousWaypoint>();

    public int currentlyPreviewedZone;

    /// <summary>
    /// The Array of all Level Zones
    /// </summary>
    [SerializeField]
    private LevelZone[] m_levelZones = new LevelZone[1];

    /// <summary>
    /// The transform for the end of the level
    /// </summary>
    [SerializeField]
    private Transform m_exitTransform;

    /// <summary>
    /// The reference to the Entraneance door gameobject
    /// </summary>
    [SerializeField]
    private GameObject m_entranceDoor;

    /// <summary>
    /// The reference to the Exit door gameobject
    /// </summary>
    [SerializeField]
    private GameObject m_exitDoor;

    /// <summary>
    /// The name of the next scene to load when the next level is meant to be loaded.
    /// </summary>
    [SerializeField]
    private string m_nextLevelToLoad = string.Empty;
    private string m_currentLevel;

    /// <summary>
    /// The Object that will represent the player.
    /// </summary>
    [SerializeField]
    private PlayerController m_playerObject;

    /// <summary>
    /// The Music that will play when progressing to the next stage.
    /// </summary>
    [SerializeField]
    private AudioClip[] m_extraMusic = new AudioClip[0];

    /// <summary>
    /// The position where the player will appear when the level starts.
    /// </summary>
    [SerializeField]
    private Transform m_playerSpawn;

    /// <summary>
    /// The song that will play on loop during the duration of the current level.
    /// </summary>
    [SerializeField]
    private AudioClip m_levelMusic;

    public int maxLevelAmmo
    {
        get{ return m_maxLevelAmmo; }
    }

    public List<GameObject> waypointList
    {
        get { return m_waypointList; }
    }

    public List<PreviousWaypoint> previousWaypoints
    {
        get { return m_previousWaypoints; }
    }

    public LevelZone[] levelZones
    {
        get { return m_levelZones; }
    }

    public int currentZone
    {
        get { return m_currentZone; }
    }

    /// <summary>
    /// Returns the Transform of the Exit of the current level.
    /// </summary>
    public Transform exitTransform
    {
        get { return m_exitTransform; }
    }

    public string currentLevel
    {
        set { m_currentLevel = value; }
        get { return m_currentLevel; }
    }

    public Transform playerSpawn
    {
        get { return m_playerSpawn; }
    }

    // Use this for initialization
    void Awake() {
        if(s_instance != null)
        {
            Debug.LogWarning("Level Manager already exists! Deleting current instance.");
            Destroy(instance.gameObject);
        }

        s_instance = this;

        InitializeZones();
        EnableAllTriggers();
        m_currentLevel = Application.loadedLevelName;

        currentLine = GetComponentInChildren<DroneController>().GetComponentInChildren<RicochetLine>();
    }

    void Start()
    {
        SpawnPlayer();
        SetProgressionFromSave();

        if (m_levelMusic != null)
        {
            Audio.PlayMusic(m_levelMusic, 0.5f);
        }
    }

    /// <summary>
    /// Enables all triggers in a level at the start of the level.
    /// </summary>
    void EnableAllTriggers()
    {
        Collider[] sceneColliders = FindObjectsOfType<Collider>();

        for (int i = 0; i < sceneColliders.Length; i++)
        {
            if (sceneColliders[i].isTrigger)
            {
                sceneColliders[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Instantiates the player at the level spawn.
    /// </summary>
    void SpawnPlayer()
    {
        PlayerController player;

        if (FindObjectOfType<PlayerController>() == null)
        {
            player = Instantiate(m_playerObject, m_playerSpawn.position, m_playerSpawn.rotation) as PlayerController;
        }
        else
        {
            player = FindObjectOfType<PlayerController>();
        }

        player.SetLevelSpecifics(m_maxLevelAmmo, GetComponentInChildren<DroneController> ());
        PlayerFeatures.instance.SetPlayer(player);
    }

    /// <summary>
    /// Sets up the player and level to proper progression settings from save file.
    /// </summary>
    void SetProgressionFromSave()
    {
        if (isFirstLevel)
        {
            GameManager.instance.SetupNewGame();
            PlayerFeatures.instance.SetFeaturesBasedOnRegion((LevelManager.Region)GameManager.currentProgression.currentPlayerAbilitySetting);
        }
        else
        {
            GameManager.instance.SetupNewGame();
            PlayerFeatures.instance.SetFeaturesBasedOnRegion(levelRegion);
            GameManager.currentProgression.currentPlayerAbilitySetting = (int)levelRegion;
        }

        GameManager.currentProgression.currentLevel = m_currentLevel;
        GameManager.instance.SaveCurrentGame();
    }

    void InitializeZones()
    {
        for (int i = 0; i < m_levelZones.Length; i++)
        {
            if (m_levelZones[i].entryPort == null)
            {
                Debug.LogError("There should always be an entry port in a level zone. Make sure you're setting up level zones correctly.");
                return;
            }

            m_levelZones[i].AssignIndex(i);
        }

        UpdatePorts();
    }

    /// <summary>
    /// updates the ports by closing/disabling all previous ports.
    /// </summary>
    private void UpdatePorts()
    {
        for(int i = 0; i < m_levelZones.Length; i++)
        {
            if(i < m_currentZone)
            {
                m_levelZones[i].SetEntryPortColliderEnabled(false);
            }
            else
            {
                m_levelZones[i].SetEntryPortColliderEnabled(true);
            }
        }

        currentlyPreviewedZone = m_currentZone - 1;
    }

    int GetZoneIndexFromRicochetLine(RicochetLine line)
    {
        int zoneIndex = -1;

        if (line.GetComponentInParent<PortController>() != null)
        {
            zoneIndex = GetLevelZoneIndexFromPort(line.GetComponentInParent<PortController>());
        }

        return zoneIndex;
    }

    public int GetLevelZoneIndexFromPort(PortController port)
    {
        if (port == null)
        {
            return -1;
        }

        for (int i = 0; i < m_levelZones.Length; i++)
        {
            if (m_levelZones[i].entryPort == port || m_levelZones[i].exitPort == port)
            {

                return i;
            }
        }

        return -1;
    }

    public void HandleZoneCompletion()
    {
        m_currentZone++;

        if(m_currentZone >= m_levelZones.Length)
        {
            // The drone will undock itself upon completing the level.
            currentLine.ResetLine();

            if(m_nextLevelToLoad != string.Empty)
            {
                ProgressToNextStage();
            }
        }
        else
        {
            UpdatePorts();
        }
    }

    public void ProgressToNextStage()
    {
        if(m_extraMusic.Length > 0)
        {
            Audio.StopMusic(0);
            Audio.PlayMusic(m_extraMusic[0], 0);
        }

        Debug.Log("Progressing to the next stage.");
        StartLoadingNextLevel();
    }

    /// <summary>
    /// Asynchronously loads the next scene using the GameManager.
    /// </summary>
    public void StartLoadingNextLevel()
    {
        GameManager.LoadSceneStreaming(m_nextLevelToLoad, m_currentLevel);
        ManipulateDoor(true, false);
    }

    /// <summary>
    /// Activates the desired door mechanism.
    /// </summary>
    /// <param name="opening">Whether or not to open the door</param>
    /// <param name="entrance">Whether or not this is for the entrance</param>
    public void ManipulateDoor(bool opening, bool entrance)
    {
        if (entrance && m_entranceDoor != null)
        {
            Animation anim = m_entranceDoor.GetComponent<Animation>();

            foreach (AnimationState state in anim)
            {
                state.speed = opening ? 1.0f : -1.0f;
                state.time = opening ? 0.0f : state.length;
            }

            anim.Play();

            if (opening)
            {
                m_entranceDoor.GetComponent<Door>().PlayOpenAudio();
            }
            else
            {
                m_entranceDoor.GetComponent<Door>().PlayCloseAudio();
            }
        }
        else if(!entrance && m_exitDoor != null)
        {
            Animation anim = m_exitDoor.GetComponent<Animation>();

            foreach (AnimationState state in anim)
            {
                state.speed = opening ? 1.0f : -1.0f;
                state.time = opening ? 0.0f : state.length;
            }

            anim.Play();

            if (opening)
            {
                m_exitDoor.GetComponent<Door>().PlayOpenAudio();
            }
            else
            {
                m_exitDoor.GetComponent<Door>().PlayCloseAudio();
            }
        }
    }

    /// <summary>
    /// Clears all line renderers to undock the drone.
    /// </summary>
    public void ClearAllLineRenderers()
    {
        RicochetLine[] lines = FindObjectsOfType<RicochetLine>();

        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].ResetLine();
        }
    }

    public GameObject GetLastWaypoint()
    {
        return m_waypointList[m_waypointList.Count - 1];
    }

    public bool CheckWaypointsImmobile()
    {
        for (int i = 0; i < m_waypointList.Count; i++)
        {
            if (m_waypointList[i].GetComponent<PlayerBulletController>().isMoving == true)
            {
                return false;
            }
        }

        return true;
    }

    public void SaveCurrentWaypoints()
    {
        m_previousWaypoints.Clear();

        for (int i = 0; i < m_waypointList.Count; i++)
        {
            PreviousWaypoint waypoint = new PreviousWaypoint();

            waypoint.position = m_waypointList[i].transform.position;
            waypoint.rotation = m_waypointList[i].transform.rotation;
            waypoint.previewedZoneWhenPlaced = m_waypointList[i].GetComponent<PlayerBulletController>().previewedZoneWhenPlaced;
            waypoint.capturePort = m_waypointList[i].GetComponent<PlayerBulletController>().captorPort;

            m_previousWaypoints.Add(waypoint);
        }
    }

    public void RestorePreviousWaypoints()
    {
        for (int i = (m_waypointList.Count - 1); i >= 0; i--)                                 //return every waypoint to the player, iterating in reverse.
        {
            m_waypointList[i].GetComponent<PlayerBulletController>().ReturnToPlayer();
        }

        m_waypointList.Clear();
        currentLine.ResetLine();
        PlayerController pc = FindObjectOfType<PlayerController>();

        if (waypointList.Count <= 0)
        {
            for (int i = 0; i < m_previousWaypoints.Count; i++)
            {
                if (m_previousWaypoints[i].previewedZoneWhenPlaced + 1 >= m_currentZone)
                {
                    PlayerBulletController newWaypoint = Instantiate(pc.waypointObject, previousWaypoints[i].position, previousWaypoints[i].rotation) as PlayerBulletController;
                    newWaypoint.previewedZoneWhenPlaced = m_previousWaypoints[i].previewedZoneWhenPlaced;
                    newWaypoint.StickToSurface(m_previousWaypoints[i].capturePort);

                    pc.IncrementAmmoCount(-1);
                }
                else
                {
                    m_previousWaypoints.RemoveAt(i);
                    i--;
                }
            }
        }

        if (!pc.GetFireReadiness())
        {
            pc.SetFireReadiness(true);
        }

        if (!pc.GetWaypointRemovalRediness())
        {
            pc.SetWaypointRemovalReadiness(true);
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}

[System.Serializable]
public class LevelZone
{
    public PortController entryPort;
    public PortController exitPort;

    public void AssignIndex(int index)
    {
        entryPort.SetZoneIndex(index);
    }

    public void SetEntryPortColliderEnabled(bool isEnabled)
    {
        entryPort.SetCheckForWaypoints(isEnabled);
    }
}

/// <summary>
/// Stores the information that allows a previous waypoint to be recreated.
/// </summary>
[System.Serializable]
public class PreviousWaypoint
{
    public Vector3 position;
    public Quaternion rotation;
    public int previewedZoneWhenPlaced;
    public PortController capturePort;
}
