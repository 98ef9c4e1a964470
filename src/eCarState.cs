/*
 * Five states: idle, turning left or right, driving forward or backward.
 */
using UnityEngine;

[System.Serializable]
public enum eCarState{
	IDLE,
	TURNLEFT,
	TURNRIGHT,
	DRIVEFORWARD,
	DRIVEBACKWARD	
}
