/*
 * Sets the factor CarCamera multiplies road angle by when rolling the camera, limited to 0 to 5.
 */
using UnityEngine;

[System.Serializable]
public class RacingCameraEffects
{
	[Range(0, 5)]
	public float rollWithRoadAngle = 2;
}
