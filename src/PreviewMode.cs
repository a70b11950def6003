using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerController))]
public class PreviewMode : MonoBehaviour
{
    //reference to player
    private PlayerController m_overlord;

    [SerializeField]
    private VectorLineProps m_lineProps;
    private VectorLine m_line;
    private Vector3[] m_previewPoints = new Vector3[3];

    [SerializeField]
    private float m_previewLineMaxDistance = 100.0f;

    private bool m_enablePreview;
    private bool m_firstLineEnabled = true;

    //different zoom setting levels
    private float m_defaultZoom;

    private void Awake()
    {
        m_overlord = GetComponent<PlayerController>();

        //store default fov as early as possible
        m_defaultZoom = m_overlord.playerCamera.fieldOfView;
    }

    private void Start()
    {
        //create new line based on line props
        m_line = new VectorLine("PreviewLine", new List<Vector3>(), m_lineProps.lineTexture, m_lineProps.lineWidth, LineType.Continuous);
        m_line.material = m_lineProps.lineMaterial;
        m_line.drawTransform = GameManager.instance.transform;
        m_line.continuousTexture = false;
    }

    private void LateUpdate()
    {
        //draw the line using the latest update points
        m_line.Draw3D();
    }

    //method called every frame while player is in preview mode
    public void CheckForInput()
    {
        //preview mode only works if the drone isn't moving and the player has ammo
        if (InputManager.GetInput(InputName.Preview) && m_overlord.drone.isMoving == false && m_overlord.playerAmmo > 0)
        {
            //enable line
            if (m_line.active == false)
            {
                m_line.active = true;
            }

            //set player animation bool and turn towards gunpoint (done in animation)
            m_overlord.anim.SetBool("HandRaised", true);

            //update the preview
            UpdatePreview();
        }
        else
        {
            //disable line
            if (m_line.active == true)
            {
                m_line.active = false;
            }

            //set player animation bool
            m_overlord.anim.SetBool("HandRaised", false);
        }
    }

    //method that simulates movement of line segments
    private void UpdatePreview()
    {
        m_previewPoints[0] = m_overlord.waypointSpawn.position;
        if (LevelManager.instance.CheckWaypointsImmobile() && m_overlord.playerAmmo > 0)
        {
            RaycastHit hit;
            if (Physics.Raycast(m_overlord.playerCamera.transform.position, m_overlord.playerCamera.transform.forward, out hit))
            {
                //store raycast data
                m_previewPoints[1] = hit.point;

                //if we hit a surface that isn't a ricochet surface and bouncing is allowed
                if (hit.transform.tag != "Ricochet Surface" && PlayerFeatures.instance.canBounce == true)
                {
                    //store waypoint's reflective direction
                    Vector3 waypointTrajectory = Vector3.Reflect((hit.point - m_previewPoints[0]).normalized, hit.normal);

                    //spawn raycast in that direction
                    if (Physics.Raycast(m_previewPoints[1], waypointTrajectory, out hit))
                    {
                        m_firstLineEnabled = true;

                        //set next preview point
                        m_previewPoints[2] = hit.point;

                        //update the line
                        LevelManager.instance.currentLine.UpdatePreviewSegment(hit.point);
                    }
                    else
                    {
                        m_firstLineEnabled = false;
                        m_previewPoints[2] = Vector3.zero;
                    }
                }
                else//if not ^
                {
                    m_firstLineEnabled = false;

                    //reset second point in outline
                    m_previewPoints[2] = Vector3.zero;

                    //update the line
                    LevelManager.instance.currentLine.UpdatePreviewSegment(m_previewPoints[1]);
                }
            }

            //draw lines along check points to show path
            List<Vector3> tempPoints = new List<Vector3>();
            for (int i = 0; i < m_previewPoints.Length; i++)
            {
                if (m_previewPoints[i] != Vector3.zero)
                {
                    tempPoints.Add(m_previewPoints[i]);
                }
            }

            //resize to only display the necessary points
            if (m_line.points3.Count != tempPoints.Count)
            {
                m_line.Resize(tempPoints.Count);
            }

            for (int i = 0; i < m_line.points3.Count; i++)
            {
                m_line.points3[i] = tempPoints[i];
            }

            //set color depending on the first segment's existence
            if (m_firstLineEnabled)
            {
                m_line.SetColor(Color.blue);
            }
            else
            {
                m_line.SetColor(Color.clear);
            }
        }
    }

    //zoom camera to preview level
    private void ZoomCamera(float zoomAmount)
    {
    }
}
