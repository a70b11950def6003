/*
 * Fires one waypoint and steers it to wherever the player camera points. CheckForInput calls
 * FireWaypoint only when Preview is held and Fire pressed, with waypoints still, firing allowed
 * and ammo left. FireWaypoint spends one ammo, blocks launch and fire, and spawns the guided
 * waypoint. Releasing Preview ends guidance, as does the waypoint reporting it is done in
 * FixedUpdate. The next Update then runs ResetGuidance.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class Guidance : MonoBehaviour
{
    #region Fields
	bool m_isGuiding = false;
	/// <summary>
	/// This holds the previous frame's m_isGuiding. The true-to-false edge then triggers
	/// ResetGuidance exactly once per shot, whichever method ended guidance.
	/// </summary>
	bool m_wasGuiding = false;
    Transform m_aimTransform;
    PlayerController m_overlord;

    PlayerBulletController m_currentGuidedWaypoint;
    [SerializeField] float m_guidanceShootSpeed = 1f;
    #endregion

    #region Unity Methods
    void Awake()
    {
        m_overlord = GetComponent<PlayerController>();
    }

    void Update ()
    {
        if (m_isGuiding && !InputManager.GetInput(InputName.Preview))
        {
            m_isGuiding = false;
            m_currentGuidedWaypoint.SetGuided(false);
        }

		if (!m_isGuiding && m_wasGuiding) 
		{
            ResetGuidance();
        }
		
		m_wasGuiding = m_isGuiding;
	}

    public void CheckForInput()
    {
        if (InputManager.GetInput(InputName.Preview) && InputManager.GetInputDown(InputName.Fire) && LevelManager.instance.CheckWaypointsImmobile() 
            && m_overlord.GetFireReadiness() && m_overlord.playerAmmo > 0)
        {
            FireWaypoint();
        }
    }

    void FixedUpdate()
    {
        //Tracks to mouse location whether you're moving in run/jump or not
        if (m_isGuiding)
        {
            RaycastHit hit;
            // With no hit, the waypoint gets no new velocity this step and stays guided.
            if (Physics.Raycast(m_aimTransform.position, m_aimTransform.forward, out hit))
            {
                // A true return ends guidance here, and the reset happens on the next Update.
                if (m_currentGuidedWaypoint.SetGuidedProjectileVelocity(hit.point, m_guidanceShootSpeed))
                {
                    m_isGuiding = false;
                }
            }
        }
    }
    #endregion

    #region Firing

    void FireWaypoint()
    {
		m_overlord.SetLaunchReadiness(false);
        m_overlord.SetFireReadiness(false);
        m_overlord.IncrementAmmoCount(-1);

        // The camera transform is cached on the first shot, since Awake does not fetch it.
        if (m_aimTransform == null)
        {
            m_aimTransform = m_overlord.playerCamera.transform;
        }
        
        m_currentGuidedWaypoint = Instantiate(m_overlord.waypointObject, m_overlord.waypointSpawn.position, Quaternion.identity) as PlayerBulletController;
        m_currentGuidedWaypoint.SetGuided(true);
        m_isGuiding = true;
        
    }
    #endregion

    #region GuidanceLifeCycle

    /// <summary>
    /// Death or drone - reset!
    /// </summary>
    void ResetGuidance()
    {
        // This restores launch, fire and waypoint removal, which FireWaypoint and LaunchDrone had
        // turned off.
        m_currentGuidedWaypoint = null;
        m_overlord.SetLaunchReadiness(true);
        m_overlord.SetFireReadiness(true);
        m_overlord.SetWaypointRemovalReadiness(true);
    }

    #endregion
}
