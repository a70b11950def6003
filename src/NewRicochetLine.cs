using UnityEngine;
using System.Collections.Generic;

public class NewRicochetLine : MonoBehaviour {

	#region Private Variables
	
	private List<Transform> m_segments = new List<Transform>();
	private LineRenderer m_lineRenderer;

	/// <summary>
	/// The positions of the preview for the line
	/// </summary>
	[SerializeField]
	private Vector3[] m_previewSegments;

	/// <summary>
	/// The position from which the preview line starts
	/// </summary>
	private Vector3 m_previewOrigin = new Vector3 ();

	/// <summary>
	/// The limit of which the number of lines in the preview mode
	/// </summary>
	[Tooltip("Cannot be changed in Play Mode.")]
	[SerializeField]
	private int m_previewLineCount = 1;

	private bool m_previewEnabled = false;

	#endregion

	#region Public Getters

    /// <summary>
    /// Getter for the amount of lines the preview will draw
    /// </summary>
    /// <value>The an integer value of the amount of lines the preview will draw</value>
	public int previewLineCount
	{
		get{ return m_previewLineCount; }
	}

    /// <summary>
    /// Getter for the Preview Line's Line Segments
    /// </summary>
    /// <value>An Array of Vector3 Positions</value>
	public Vector3[] previewSegments
	{
		get{ return m_previewSegments; }
	}

    /// <summary>
    /// A bool that represents the state of the preview mode
    /// </summary>
    /// <value>TRUE or FALSE, representing PreviewMode On or Off, respectfully</value>
	public bool previewEnabled
	{
		get{ return m_previewEnabled; }
	}

	#endregion

	#region Private Methods

	// Use this for initialization
	void Awake () {
		m_lineRenderer = this.GetComponent<LineRenderer> ();

		m_previewSegments = new Vector3[m_previewLineCount];

		for (int i = 0; i < m_previewSegments.Length; i++) {
			m_previewSegments[i] = new Vector3();
		}
	}

	// Use this for initialization
	void Start () {
	
		if (m_segments.Count < 1) 
		{
			AddLineSegment (this.transform);
		}
	}

	#endregion

	/// <summary>
	/// Adds the passed Transform to the drawn line
	/// </summary>
	/// <param name="segmentTransform">Segment transform to add </param>
	public void AddLineSegment(Transform segmentTransform)
	{
		m_segments.Add (segmentTransform);
		UpdateSegmentPositions ();
	}

	/// <summary>
	/// Removes the passed Transform from the drawn line
	/// </summary>
	/// <param name="segmentTransform">Segment transform to remove </param>
	public void RemoveSegment(Transform segmentTransform)
	{
		m_segments.Remove (segmentTransform);
		UpdateSegmentPositions ();
	}

	/// <summary>
	/// Removes the end Transform from the drawn line
	/// </summary>
	void RemoveEndSegment()
	{
		m_segments.RemoveAt (m_segments.Count - 1);
		UpdateSegmentPositions ();
	}

	/// <summary>
	/// Clears the current drawn line and draws a new line that starts
	/// from this components transform
	/// </summary>
	public void ClearSegments()
	{
		m_segments.Clear ();

		AddLineSegment (transform);
	}

	/// <summary>
	/// Sets the preview mode of the line, switches between it and standard mode
	/// </summary>
	public void SetPreviewMode (bool enabled)
	{
		m_previewEnabled = enabled;

		if (m_previewEnabled) {
			m_lineRenderer.SetVertexCount (m_segments.Count + m_previewSegments.Length);
		} else 
		{
			m_lineRenderer.SetVertexCount(m_segments.Count);
		}
	}

	/// <summary>
	/// Updates the preview while the line is in Preview Mode
	/// </summary>
	/// <param name="shootingOrigin">Shooting origin.</param>
	/// <param name="maxLineDistance">Initial max distance of the Raycast</param>
	public void UpdatePreviewLine (Vector3 shootingOrigin, float maxLineDistance)
	{
		if (LevelManager.instance.waypointList.Count > 0) 
		{
			if (LevelManager.instance.GetLastWaypoint ().GetComponent<PlayerBulletController>().ricochetLine != this)
			{
				if (m_previewOrigin != transform.position)
				{
					m_previewOrigin = transform.position;
				}
			} 
			else if (m_previewOrigin != LevelManager.instance.GetLastWaypoint ().transform.position) 
			{
				m_previewOrigin = LevelManager.instance.GetLastWaypoint ().transform.position;
			}			
		} 
		else if (m_previewOrigin != transform.position) 
		{
			m_previewOrigin = transform.position;
		}

		RaycastHit initialHit;

		if (Physics.Raycast (m_previewOrigin, (m_previewSegments[0] - m_previewOrigin).normalized, out initialHit, maxLineDistance)) {

			Debug.DrawLine(m_previewOrigin, initialHit.point, Color.red);

			m_previewSegments[0] = initialHit.point;
			if (initialHit.collider.tag == "Entry Port" && LevelManager.instance.levelZones[LevelManager.instance.currentZone].entryPort 
                == initialHit.collider.GetComponentInChildren<PortController>())
            {
                initialHit.collider.GetComponentInChildren<PortController>().ActivateLight();
			}

			if (initialHit.collider.gameObject.tag == "Untagged") 
			{
				for (int i = 1; i < m_previewSegments.Length; i++) 
				{
					Vector3 origin;

					if((i - 1) < 1)
					{
						origin = shootingOrigin;
					}
					else
					{
						origin = m_previewSegments[i - 2];
					}

					Vector3 reflect = Vector3.Reflect((initialHit.point - origin).normalized, initialHit.normal);

					if(Physics.Raycast(m_previewSegments[i - 1], reflect, out initialHit))
					{
						Debug.DrawLine(m_previewSegments[i - 1], initialHit.point, Color.blue);
						m_previewSegments[i] = initialHit.point;
					}
					else
					{
						for(int j = i; j < m_previewSegments.Length; j++)
						{
							m_previewSegments[j] = m_previewSegments[i - 1];
						}
						break;
					}
				} 
			}
			else 
			{
				for(int i = 1; i < m_previewSegments.Length; i++)
				{
					m_previewSegments[i] = initialHit.point;
				}
			}

			RenderPreviewLines (initialHit);
		}
	}

	/// <summary>
	/// Renders the preview lines.
	/// </summary>
	/// <param name="endPoint">End point.</param>
	void RenderPreviewLines(RaycastHit endPoint)
	{
		for (int i = 0; i < m_previewSegments.Length; i++) 
		{
			m_lineRenderer.SetPosition(m_segments.Count + m_previewSegments.Length - m_previewLineCount + i, m_previewSegments[i]);
		}
	}

	/// <summary>
	/// Updates the segment positions.
	/// </summary>
	void UpdateSegmentPositions()
	{		
		if (m_previewEnabled) 
		{
			m_lineRenderer.SetVertexCount(m_segments.Count + m_previewSegments.Length);
		}
		else
		{
			m_lineRenderer.SetVertexCount(m_segments.Count);
		}
		
		for(int i = 0; i < m_segments.Count; i++)
		{
			m_lineRenderer.SetPosition (i, m_segments[i].position);
		}
	}
}
