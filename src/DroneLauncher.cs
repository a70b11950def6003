/*
 * Starts the drone when the launch input is pressed. CheckForInput needs the button pressed,
 * readyToLaunch set and the drone still. LaunchDrone checks the drone is neither moving nor
 * docking. It then hides any ammo hint, triggers Engage, saves the current waypoints, blocks
 * firing and waypoint removal, and starts drone movement.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]

public class DroneLauncher : MonoBehaviour
{
    #region Fields
    PlayerController m_overlord;
	AmmoCount m_ammoCounter;

    bool m_readyToLaunch = true;
    #endregion

    #region Properties
    public bool readyToLaunch
    {
        get
        {
            return m_readyToLaunch;
        }

        set
        {
            m_readyToLaunch = value;
        }
    }
    #endregion

    #region Unity Methods
    void Awake ()
    {
        m_overlord = GetComponent<PlayerController>();
		// Found scene-wide, not on this object, so a single AmmoCount is expected.
		m_ammoCounter = FindObjectOfType<AmmoCount>();
    }
    #endregion

    #region Player Life Cycle

    public void CheckForInput()
    {
        //Only if the player is ready to launch and the drone isn't moving
        if (InputManager.GetInputDown(InputName.Launch) && m_readyToLaunch & !m_overlord.drone.isMoving)
        {
            LaunchDrone();
        }
    }

    public void LaunchDrone()
    {
        // This check also covers docking, so a direct call cannot restart a busy drone.
        if (!m_overlord.drone.isMoving && !m_overlord.drone.isDocking)
        {
            m_readyToLaunch = false;
			if (m_ammoCounter.isShowingHint)
            {
				m_ammoCounter.HideHelpText();
            }

            m_overlord.anim.SetTrigger("Engage");

            LevelManager.instance.SaveCurrentWaypoints();
            
            m_overlord.SetFireReadiness(false);
            m_overlord.SetWaypointRemovalReadiness(false);

            m_overlord.drone.BeginDroneMovement();
            
        }
    }

    #endregion
}
