/*
 * One line point: its transform, a port flag and its colour.
 */
using UnityEngine;

public class LineSegment
{
	public Transform pointTransform;
	public bool inPort;
	public Color segmentColor;
}
