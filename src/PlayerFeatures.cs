/*
 * Holds the player's unlocked abilities as six flags and pushes changes to the current
 * PlayerController. A region value sets all flags at once through a fixed table, while single
 * setters change one flag each. Any change calls UpdatePlayer, which asks the registered player to
 * refresh its unlocks. Before SetPlayer is called there is no player, so nothing is pushed. Other
 * code reaches the component through the static instance.
 */
using UnityEngine;

/// <summary>
/// Manages which features and abilities are unlocked. 
/// </summary>

public class PlayerFeatures : MonoBehaviour {

    public static PlayerFeatures instance
    {
        get { return s_instance; }
    }

    #region Private Variables

    /// <summary>
    /// Awake assigns this without a check, so if several exist, the one that woke last is returned.
    /// </summary>
    private static PlayerFeatures s_instance;

    [SerializeField]
    private LevelManager.Region m_currentRegion;

    [SerializeField]
    private bool m_canShootAndReturn;

    [SerializeField]
    private bool m_canLaunchDrone;

    [SerializeField]
    private bool m_canPreview;

    [SerializeField]
    private bool m_canGuide;

    [SerializeField]
    private bool m_canBounce;

    [SerializeField]
    private bool m_canSprint;

    #endregion

    #region Public Getters

    public bool canShootAndReturn {
        get { return m_canShootAndReturn; }
    }

    public bool canLaunchDrone {
        get { return m_canLaunchDrone; }
    }

    public bool canPreview {
        get { return m_canPreview; }
    }

    public bool canGuide {
        get { return m_canGuide; }
    }

    public bool canBounce {
        get { return m_canBounce; }
    }

    public bool canSprint {
        get { return m_canSprint; }
    }

    #endregion

	/// <summary>
	/// Null until SetPlayer runs; each path that reaches the player first checks for null.
	/// </summary>
	private PlayerController m_player;

    // Use this for initialization
    void Awake () {
        s_instance = this;
	}

	/// <summary>
	/// Sets the Player Controller player.
	/// </summary>
	/// <param name="player">Player.</param>
	public void SetPlayer(PlayerController player) {
		m_player = player;

		// Pushes the current flags right away, so a player set after SetFeaturesBasedOnRegion
		// still gets that region's abilities.
		UpdatePlayer ();
	}

    /// <summary>
    /// Sets the settings based on Region.
    /// </summary>
    /// <param name="levelRegion">Level region.</param>
    public void SetFeaturesBasedOnRegion(LevelManager.Region levelRegion)
    {
        m_currentRegion = levelRegion;

        // Each named region overwrites all six flags, adding abilities in order: Region1 gives
        // shoot-and-return and drone launch, Region1_5 adds sprint, Region2 adds preview, Region3
        // adds bounce, and Region4 adds guide, which makes it match allOn.
        switch(m_currentRegion)
        {
            case LevelManager.Region.Region1:
                {
                    m_canShootAndReturn = true;
                    m_canLaunchDrone = true;
                    m_canPreview = false;
                    m_canBounce = false;
                    m_canGuide = false;
                    m_canSprint = false; 

                    break;
                }
			// Region1_5 falls between Region1 and Region2 in unlocks, but it is declared last in
			// the Region enum, so its integer value is the highest.
			case LevelManager.Region.Region1_5:
			{
					m_canShootAndReturn = true;
					m_canLaunchDrone = true;
					m_canPreview = false;
					m_canBounce = false;
					m_canGuide = false;
					m_canSprint = true;

					break;
			}
            case LevelManager.Region.Region2:
                {
                    m_canShootAndReturn = true;
                    m_canLaunchDrone = true;
                    m_canPreview = true;
                    m_canBounce = false;
                    m_canGuide = false;
                    m_canSprint = true;

                    break;
                }
            case LevelManager.Region.Region3:
                {
                    m_canShootAndReturn = true;
                    m_canLaunchDrone = true;
                    m_canPreview = true;
                    m_canBounce = true;
                    m_canGuide = false;
                    m_canSprint = true;

                    break;
                }
            case LevelManager.Region.Region4:
                {
                    m_canShootAndReturn = true;
                    m_canLaunchDrone = true;
                    m_canPreview = true;
                    m_canBounce = true;
                    m_canGuide = true;
                    m_canSprint = true;

                    break;
                }
            // Leaves every flag as it was, from the Inspector or earlier calls, so only the stored
            // region changes.
            case LevelManager.Region.other:
                {
                    break;
                }
            case LevelManager.Region.allOn:
                {
                    m_canShootAndReturn = true;
                    m_canLaunchDrone = true;
                    m_canPreview = true;
                    m_canBounce = true;
                    m_canGuide = true;
                    m_canSprint = true;

                    break;
                }
            case LevelManager.Region.allOff:
                {
                    m_canShootAndReturn = false;
                    m_canLaunchDrone = false;
                    m_canPreview = false;
                    m_canBounce = false;
                    m_canGuide = false;
                    m_canSprint = false;

                    break;
                }
        }

        // When there is no player yet, the new flags wait until SetPlayer pushes them.
        if(m_player != null)
        {
            UpdatePlayer();
        }
    }

    /// <summary>
    /// Sets Shoot and Return.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void SetShootAndReturn(bool enabled)
    {
        // Each single setter changes one flag and pushes it immediately without touching the
        // stored region, so the flags can differ from what that region would give.
        m_canShootAndReturn = enabled;

        UpdatePlayer();
    }

    /// <summary>
    /// Sets Launch Drone.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void SetLaunchDrone(bool enabled)
    {
        m_canLaunchDrone = enabled;

        UpdatePlayer();
    }

    /// <summary>
    /// Sets Preview.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void SetPreview(bool enabled)
    {
        m_canPreview = enabled;

        UpdatePlayer();
    }

    /// <summary>
    /// Sets Guide.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void SetGuide(bool enabled)
    {
        m_canGuide = enabled;

        UpdatePlayer();
    }

    /// <summary>
    /// Sets Bounce.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void SetBounce(bool enabled)
    {
        m_canBounce = enabled;

        UpdatePlayer();
    }

	/// <summary>
	/// Updates the PlayerController player.
	/// </summary>
	private void UpdatePlayer ()
	{
		if (m_player != null) {
			// Signals the player to refresh its unlocks; no flag values are passed in the call.
			m_player.UpdateFeatureUnlocks ();
		}
	}
}
