/*
 * Drives a port that catches waypoint bullets and docks a drone. Each physics step, an entry port
 * that is still checking scans a box in front of its dock point for PlayerBulletController objects
 * that no port holds yet. It snaps each one to its waypoint point, sticks it to itself and, when
 * its zone is current, flashes its light. Each frame, its emission and IsActive animation follow
 * whether its zone index matches LevelManager's current zone. Docking slides the drone into the
 * port, returns the collected waypoints, completes the zone, messages the triggerable objects, and
 * then hands the drone to the zone's exit port for re-entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PortController : MonoBehaviour
{		
	/// <summary>
	/// Entry ports alone load materials, drive the IsActive animation and catch waypoints.
	/// </summary>
	[SerializeField] private bool m_isEntry;

	[SerializeField] private Transform m_dockTransform;
	[SerializeField] private Transform m_waypointTransform;

	[SerializeField] private AudioClip m_droneDockSound;

	/// <summary>
	/// Seconds for the second leg of docking, from the dock point into the port centre; the first
	/// leg always takes half a second.
	/// </summary>
	[SerializeField] private float m_droneDockTime = 0.5f;
	/// <summary>
	/// Pause after zone completion before re-entry, also passed to the exit port as its undock
	/// duration.
	/// </summary>
	[SerializeField] private float m_droneWaitTime = 1f;

	/// <summary>
	/// Each non-null entry receives an OnPortTriggerable message once the drone has docked, and
	/// need not handle it.
	/// </summary>
	[SerializeField] private GameObject[] m_triggerableObjects = new GameObject[0];
	
	private AudioSource m_audio;
	private Light m_light;
	private Animator m_anim;

	/// <summary>
	/// Waypoints this port has caught, in catch order; RemoveWaypoint takes them out, and
	/// DeactivateLight keeps the light green while any remain.
	/// </summary>
	private List<PlayerBulletController> m_collectedWaypoints = new List<PlayerBulletController>();

	private Material m_material;
	private Material m_backgroundMaterial;

	/// <summary>
	/// Set through SetZoneIndex, compared with LevelManager's current zone for lit or dark states,
	/// and used to index levelZones.
	/// </summary>
	private int m_zoneIndex;
	
	/// <summary>
	/// When false, re-entry gives firing and waypoint removal back to the player instead of
	/// starting drone movement.
	/// </summary>
	[SerializeField] private bool m_droneMovable = true;

	/// <summary>
	/// Cleared through SetCheckForWaypoints to stop FixedUpdate scanning for waypoints.
	/// </summary>
	private bool m_shouldCheckForWaypoints = true;

	public List<PlayerBulletController> collectedWaypoints { get { return m_collectedWaypoints; } }

	public int zoneIndex { get { return m_zoneIndex; } }

	//Called on prefabs as they're instantiated
	void Awake()
	{
		//Here's where we want to get components, particularly if there are child components
		m_light = GetComponentInChildren<Light>();
		m_audio = GetComponent<AudioSource>();
		m_anim = GetComponent<Animator>();

		// Materials are fetched in Awake so they exist before Update starts driving their
		// emission.
		SetMaterial();

		if(m_light != null)
		{
			m_light.enabled = true;
			m_light.color = Color.white;
		}
	}

	void SetMaterial()
	{
		if(m_isEntry)
		{
			// Renderer.material gives this port its own material instance, so emission changes
			// don't reach other objects that share the asset.
			m_material = GetComponentInChildren<Renderer>().material;

			if(transform.FindChild("Background"))
			{
				m_backgroundMaterial = transform.FindChild("Background").GetComponent<Renderer>().material;
			}
		}
	}

	void Update()
	{
		UpdateMaterialEmission();
	}

	//On the fixed update happens on interval, meant to process stuff that would be
	//synchronized (per physics step, not per frame).
	void FixedUpdate()
	{
		if(m_shouldCheckForWaypoints && m_isEntry)
		{
			CatchWaypointsInRange();
		}
	}

	void UpdateMaterialEmission()
	{
		// Polled every frame, so the port follows zone changes without being notified.
		if(m_zoneIndex == LevelManager.instance.currentZone)
		{
			if(m_isEntry)
			{
				m_anim.SetBool("IsActive", true);
			}

			if(m_backgroundMaterial != null)
			{
				m_backgroundMaterial.SetColor("_EmissionColor",Color.white);
			}

			if(m_material != null)
			{
				// PingPong with length 1 ramps from 0 to 1 and back every two seconds; for
				// example, at a time of 1.5 it gives 0.5, which is converted to gamma space before
				// scaling white.
				float emission = Mathf.PingPong(Time.time, 1f);
				
				m_material.SetColor("_EmissionColor",Color.white*Mathf.LinearToGammaSpace(emission));
			}
		}
		else
		{
			if(m_isEntry)
			{
				m_anim.SetBool("IsActive", false);
			}

			if(m_backgroundMaterial != null)
			{
				m_backgroundMaterial.SetColor("_EmissionColor",Color.black);
			}

			if(m_material != null)
			{
				m_material.SetColor("_EmissionColor",Color.black);
			}
		}
	}
		
	public void SetZoneIndex(int index)
	{
		m_zoneIndex = index;
	}

	public void SetCheckForWaypoints(bool isEnabled)
	{
		m_shouldCheckForWaypoints = isEnabled;

		if(m_isEntry)
		{
			SetPortEmission();
		}
	}

	void SetPortEmission()
	{
	}

	public void BeginDockingDrone(GameObject drone)
	{
		StartCoroutine(DockDrone(drone));
	}

	IEnumerator DockDrone(GameObject drone)
	{
		Vector3 droneOriginalPosition = drone.transform.position;

		// As a trigger, the drone passes into the port without physics contacts; ProcessReentry
		// turns this off again.
		drone.GetComponent<Collider>().isTrigger = true;

		float timer = 0.5f;
		
		// First leg: lerp from the drone's starting position to the dock point over half a second,
		// one step per frame.
		for(float time = 0; time < timer; time += Time.deltaTime)
		{
			drone.transform.position = Vector3.Lerp(droneOriginalPosition,m_dockTransform.position,time/timer);
			yield return null;
		}

		drone.transform.LookAt(transform.position);

		m_audio.PlayOneShot(m_droneDockSound);
		
		for(float time = 0; time < m_droneDockTime; time += Time.deltaTime)
		{
			drone.transform.position = Vector3.Lerp(m_dockTransform.position,transform.position,time/m_droneDockTime);
			yield return null;
		}
		
		// Iterating from the end keeps the indices valid if ReturnToPlayer removes entries from
		// this list.
		for(int w = m_collectedWaypoints.Count-1;w >= 0; w--)
		{
			m_collectedWaypoints[w].ReturnToPlayer();
		}
		
		// Hides the drone while it sits inside the port; ProcessReentry shows it again.
		drone.GetComponentInChildren<MeshRenderer>().enabled = false;
		
		LevelManager.instance.HandleZoneCompletion();

		ExecuteOutsideActions();

		yield return new WaitForSeconds(m_droneWaitTime);

		// Re-entry goes through the exit port of this port's zone; without one, the drone stays
		// hidden inside this port.
		if(LevelManager.instance.levelZones[m_zoneIndex].exitPort != null)
		{
			LevelManager.instance.levelZones[m_zoneIndex].exitPort.BeginReentry(drone,m_droneWaitTime);
		}
		else
		{
			Debug.Log("Most recent zone didn't contain an exit port, skipping re-entry.");
		}
	}

	void BeginReentry(GameObject drone, float waitTime)
	{
		StartCoroutine(ProcessReentry(drone, waitTime));
	}
	
	IEnumerator ProcessReentry(GameObject drone, float undockTime)
	{
		// Starts at the port centre and lerps out to the dock point, the reverse of docking's
		// second leg.
		drone.transform.position = transform.position;
		drone.transform.LookAt(m_dockTransform);
		drone.GetComponentInChildren<MeshRenderer>().enabled = true;
		
		for(float time = 0; time < undockTime; time += Time.deltaTime)
		{
			drone.transform.position = Vector3.Lerp(transform.position, m_dockTransform.position, time/undockTime);
			yield return null;
		}
		
		DroneController controller = drone.GetComponent<DroneController>();
		
		// The drone's new start transform is wherever it ended after undocking.
		controller.SetStartTransform(drone.transform);
		controller.isDocking = false;
		drone.GetComponent<Collider>().isTrigger = false;

		if(!m_droneMovable)
		{
			PlayerController player = FindObjectOfType<PlayerController>();

			player.SetFireReadiness(true);
			player.SetWaypointRemovalReadiness(true);
		}
		else
		{
			controller.BeginDroneMovement();
		}
	}

	void ExecuteOutsideActions()
	{
		for(int i = 0; i < m_triggerableObjects.Length; i++)
		{
			if(m_triggerableObjects[i] != null)
			{
				m_triggerableObjects[i].SendMessage("OnPortTriggerable", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void ActivateLight()
	{
		// Cancels any pending DeactivateLight, so each call restarts the 0.05 second timer.
		CancelInvoke();
		
		m_light.enabled = true;

		if(m_zoneIndex == LevelManager.instance.currentZone)
		{
			m_light.color = Color.green;
		}
		else
		{
			m_light.color = Color.red;
		}
		
		Invoke("DeactivateLight",0.05f);
	}

	void DeactivateLight()
	{
		// A port outside the current zone goes dark and fades out; a current one returns to white
		// once empty, or rechecks every 0.05 seconds while holding waypoints.
		if(m_zoneIndex != LevelManager.instance.currentZone)
		{
			m_light.enabled = false;
			StartCoroutine(HideUsedPort());
		}
		else
		{
			if(m_collectedWaypoints.Count < 1)
			{
				m_light.color = Color.white;
			}
			else
			{
				Invoke ("DeactivateLight",0.05f);
			}
		}
	}

	public IEnumerator HideUsedPort()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		// Fades every child renderer's colour from white to black over about 1.5 seconds, one step
		// per frame.
		for(float i = 0; i <= 1.5f; i += Time.deltaTime)
		{
			for(int r = 0; r < renderers.Length; r++)
			{
				renderers[r].material.color = Color.Lerp(Color.white,Color.black,i/1.5f);
			}
			
			yield return null;
		}
	}

	public bool IsInCurrentZone()
	{
		if(m_zoneIndex == LevelManager.instance.currentZone)
		{
			return true;
		}
		
		return false;
	}

	public void RemoveWaypoint(PlayerBulletController waypoint)
	{
		m_collectedWaypoints.Remove(waypoint);
		
		// When the last waypoint leaves, the previewed zone reverts to the one recorded on
		// LevelManager's latest waypoint.
		if(m_collectedWaypoints.Count < 1)
		{
			LevelManager.instance.currentlyPreviewedZone = LevelManager.instance.GetLastWaypoint().GetComponent<PlayerBulletController>().previewedZoneWhenPlaced;
		}
	}

	void CatchWaypointsInRange()
	{
		// The ten-slot buffer limits each step to ten colliders; unused slots stay null and are
		// skipped below.
		Collider[] cols = new Collider[10];
		
		// The box centre sits 0.3 units along world Z from the dock point, with half extents of
		// 1.5, so it is a 3-unit cube.
		if(Physics.OverlapBoxNonAlloc(m_dockTransform.position + new Vector3(0,0,0.3f), (Vector3.one * 1.5f), cols) > 0)
		{
			for(int c = 0; c < cols.Length; c++)
			{
				if(cols[c] == null)
				{
					continue;
				}

				if(cols[c].GetComponentInChildren<PlayerBulletController>() != null)
				{
					PlayerBulletController tempBullet = cols[c].GetComponentInChildren<PlayerBulletController>();

					// Skips bullets that a port already holds.
					if(tempBullet.captorPort == null)
					{
						m_collectedWaypoints.Add(tempBullet);
						
						cols[c].isTrigger = true;
						
						tempBullet.transform.position = m_waypointTransform.position;
						
						// A bullet that has stopped has its point taken off its ricochet line now
						// that it sits in the port.
						if(!tempBullet.isMoving)
						{
							tempBullet.ricochetLine.RemoveSegment(tempBullet.transform);
						}
						
						tempBullet.StickToSurface(this);

						if(m_zoneIndex == LevelManager.instance.currentZone)
						{
							// Layer 2 is Unity's built-in Ignore Raycast layer, so this port stops
							// blocking raycasts once it catches a waypoint in the current zone.
							gameObject.layer = 2;
							ActivateLight();
						}
						
						// Only a zone with an exit port becomes the previewed zone.
						if(LevelManager.instance.levelZones[m_zoneIndex].exitPort != null)
						{
							LevelManager.instance.currentlyPreviewedZone = m_zoneIndex;
						}
					}
				}
			}
		}
	}
}
