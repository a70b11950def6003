/*
 * Names eleven input actions, numbered zero to ten, from movement through pause and sprint.
 */
using UnityEngine;

public enum InputName 
{
	MoveForward = 0,
	MoveBackward = 1,
	MoveLeft = 2,
	MoveRight = 3,
	Jump = 4,
	Fire = 5,
	Return = 6,
	Preview = 7,
	Launch = 8,
	Pause = 9,
	Sprint = 10
	
}
