using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

public class RicochetLine : MonoBehaviour
{
	private VectorLine m_line;

	[SerializeField] VectorLineProps m_lineProps = new VectorLineProps();

	[SerializeField] private Color m_waypointLineColor = new Color(1f,0.55f,0f);
	[SerializeField] private Color m_previewLineColor = new Color(1f,1f,0.4f);

	private Transform m_playerTransform;

	private Vector3 m_previousPlayerTransform = Vector3.zero;

	private List<LineSegment> m_segments = new List<LineSegment>();	

	private Vector3 m_previewPoint = Vector3.zero;

	private void Start()
	{
		GameObject droneLine = GameObject.Find("DroneLine");

		if(droneLine != null)
		{
			Destroy(droneLine);
		}
		
		m_line = new VectorLine("DroneLine",new List<Vector3>(),m_lineProps.lineTexture,m_lineProps.lineWidth,LineType.Continuous);
		m_line.drawTransform = GameManager.instance.transform;
		m_line.material = m_lineProps.lineMaterial;
		m_line.drawStart = 0;
		
		//Makes sure the line here is only from the drone to the waypoints;
		//Removes points that might exist from previous level
		ResetLine();

        m_playerTransform = FindObjectOfType<PlayerMovement>().transform;
	}

	//Do it after all other `Update`s are done
	void LateUpdate()
	{
		m_line.Draw3D();
	}
	
	//Removes all segments stored for the line
	public void ResetLine()
	{
		m_segments.Clear();
	}

	//Adds a new waypoint position (Transform) to the line
	public void AddSegment(Transform newTransform, bool inEntryPort = false)
	{
		if(m_segments.Count < 1 && newTransform != transform)
		{
			AddSegment(transform,false);
		}
		
		LineSegment newSegment = new LineSegment();
		newSegment.pointTransform = newTransform;
		newSegment.inPort = inEntryPort;
		newSegment.segmentColor = m_waypointLineColor;
		
		if(newSegment.inPort)
		{
			newSegment.segmentColor = Color.clear;
		}

		if(m_segments.Count > 0)
		{
			LineSegment endSegment = m_segments[m_segments.Count-1];
			
			if(!endSegment.inPort)
			{
				RaycastHit hit;
				
				if(Physics.Raycast(endSegment.pointTransform.position, (newTransform.position - endSegment.pointTransform.position).normalized, out hit, Vector3.Distance(newTransform.position,endSegment.pointTransform.position)))
				{
					if(hit.transform.position != newTransform.position && hit.transform.tag != "Entry Port")
					{
						endSegment.segmentColor = Color.red;
					}
					else
					{
						endSegment.segmentColor = m_waypointLineColor;
					}
				}
			}
		}

		m_segments.Add(newSegment);
		
		UpdateLine();
	}

	//Removes a waypoint from the line if found
	public void RemoveSegment(LineSegment segment)
	{
		if(m_segments.Count < 1)
		{
			return;
		}

		int index = -1;

		for(int s = 0; s < m_segments.Count; s++)
		{
			if(m_segments[s] == segment)
			{
				index = s;
				break;
			}
		}

		if(segment.inPort && index < m_segments.Count - 1)
		{
			m_segments.RemoveAt(index+1);
		}

		m_segments.Remove(segment);
		
		if(m_segments.Count == 1)
		{
			m_segments.Clear();
		}
			
		UpdateLine();
	}

	//Alternative removal method, using the waypoint/transform instead
	public void RemoveSegment(Transform transformToRemove)
	{
		if(m_segments.Count < 1)
		{
			return;
		}

		LineSegment segmentToRemove = null;
		int index = -1;

		for(int s = 0; s < m_segments.Count; s++)
		{
			if(m_segments[s].pointTransform == transformToRemove)
			{
				segmentToRemove = m_segments[s];
				index = s;
				break;
			}
		}

		if(segmentToRemove != null)
		{
			if(segmentToRemove.inPort && index < m_segments.Count - 1)
			{
				m_segments.RemoveAt(index+1);
			}

			m_segments.Remove(segmentToRemove);

			if(m_segments.Count == 1)
			{
				m_segments.Clear();
			}

			if(m_segments.Count > 0)
			{
				m_segments[m_segments.Count-1].segmentColor = m_waypointLineColor;
			}

			UpdateLine();
		}
		else
		{
			Debug.LogWarning("Tried to remove line segment, but the transform wasn't found!");
		}
	}

	//Alternative removal method that defaults to removing the last point in the line, but can remove the first point too.
	//Mostly used if the player collects the waypoint in the air and nothing exists from the surface to the waypoint to remove.
	public void RemoveEndPoint(bool lastPoint)
	{
		int index = lastPoint ? m_segments.Count-1 : 0;
		
		if(index >= 0 && index < m_segments.Count)
		{
			RemoveSegment(m_segments[index]);
		}
	}

	public void UpdatePreviewSegment(Vector3 point)
	{
		CancelInvoke();
		
		if(m_segments.Count < 1)
		{
			AddSegment(transform,false);
		}

		m_previewPoint = point;
		
		LineSegment preview = m_segments[m_segments.Count-1];
		
		RaycastHit hit;

		if(Physics.Raycast(preview.pointTransform.position, (point - preview.pointTransform.position).normalized, out hit))
		{
			if(hit.transform.tag == "Entry Port")
			{
				preview.segmentColor = Color.green;
			}
			else if(hit.transform.tag != "Ricochet Surface" || (hit.transform.tag == "Ricochet Surface" && hit.point != point))
			{
				preview.segmentColor = Color.red;
			}
			else
			{
				preview.segmentColor = m_previewLineColor;
			}
		}
		
		UpdateLine();

		Invoke("EndPreview",0.05f);
	}
	
	void EndPreview()
	{
		m_previewPoint = Vector3.zero;
		if(m_segments.Count > 0)
		{
			m_segments[m_segments.Count-1].segmentColor = m_waypointLineColor;
		}
		UpdateLine();
	}

	//Updates the drone line by syncing it with all the points stored in the local array
	public void UpdateLine()
	{
		int addSize = (m_previewPoint != Vector3.zero && m_segments.Count > 0) ? 1 : 0;

		if(m_line.points3.Count != m_segments.Count+addSize)
		{
			m_line.Resize(m_segments.Count + addSize);
		}
		
		List<Color32> newColors = new List<Color32>(m_segments.Count+addSize);
		
		for(int s = 0; s < m_segments.Count; s++)
		{
			if(m_line.points3[s] != m_segments[s].pointTransform.position)
			{
				m_line.points3[s] = m_segments[s].pointTransform.position;
			}
			
			if(s < m_segments.Count - 1)
			{
				newColors.Insert(s,m_segments[s].segmentColor);
			}
		}

		if(addSize > 0)
		{
			m_line.points3[m_line.points3.Count-1] = m_previewPoint;
			newColors.Insert(newColors.Count, m_segments[m_segments.Count-1].segmentColor);
		}

		if(newColors.Count > 0)
		{
			m_line.SetColors(newColors);
		}
	}
}
