using UnityEngine;

/// <summary>
/// One lane of the road: its x position, the speed limit in it and the gas burnt per metre.
/// </summary>
[System.Serializable]
public class LaneSetup
{
	public float position;
	public float speedLimit = 40f;
	public float gasConsumption = 0.0025f;
}
