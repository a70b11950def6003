/*
 * Names the two look axes and two movement axes, numbered zero to three.
 */
using UnityEngine;

public enum AxisName
{
	LookHorizontal = 0,
	LookVertical = 1,
	MoveHorizontalAxis = 2,
	MoveVerticalAxis = 3
}
