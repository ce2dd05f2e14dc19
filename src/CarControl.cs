/*
 * Holds the shared lane logic for cars. Each instance registers in a static list while alive, and
 * each frame it takes the lane whose position is nearest its x. The car's physics desiredSpeed is
 * capped by the lower of its top speed and that lane's limit. Subclasses supply lanes by
 * overriding the property, which returns null here. Lane changes by the player car during ingame
 * are counted in race stats.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CarControl : MonoBehaviour
{
	public int desiredLane;
	public int currentLane;
	public int originalLane;
	
	[HideInInspector]
	public float turning;
	[HideInInspector]
	public float skew;
	
	public bool overtaken;
	public bool nearmissed;
	
	protected CarPhysics ph;
	protected float inlaneoffset;
	
	private static List<CarControl> _instances = new List<CarControl>();
	
	protected float steeringSharpness = 10;
	
	/// <summary>
	/// Subclasses must override this; currentLaneInfo, desiredLaneInfo and GetClosestLane all read
	/// from it.
	/// </summary>
	[HideInInspector]
	public virtual List<LaneSetup> lanes {get{return null;}}
	
	public LaneSetup currentLaneInfo
	{
		get {
			return lanes[currentLane];
		}
	}
	
	public LaneSetup desiredLaneInfo
	{
		get {
			return lanes[desiredLane];
		}
	}
	
	protected virtual void Awake(){
		ph = GetComponent<CarPhysics>();
		_instances.Add(this);
		overtaken = false;
	}
	
	protected virtual void OnDestroy()
	{
		_instances.Remove(this);
	}
	
	protected virtual void Start(){
		currentLane = GetClosestLane(transform.position.x);
		desiredLane = currentLane;
	}
	
	protected virtual void Update()
	{
		ph.desiredSpeed = Mathf.Min(ph.topSpeed, currentLaneInfo.speedLimit);	
		
		int previousLane = currentLane;
		// A switch registers when the car's x crosses the midpoint between two lane positions.
		currentLane = GetClosestLane(transform.position.x);
		if( (previousLane != currentLane) && (GameMode.Instance.state == GameMode.eState.ingame) )
		{
			if( this == GameMode.Instance.carcontrol) GameMode.Instance.raceStats.laneswitches++;
		}
	}

	/// <summary>
	/// Only a strictly smaller distance replaces the best, so ties keep the lower index: lanes at
	/// -3, 0 and 3 with x 1.5 give 1. An empty list returns 0.
	/// </summary>
	public int GetClosestLane(float x)
	{
		float diff;
		float min = 999;
		int res = 0;
		for(int i=0; i < lanes.Count; i++)
		{
			diff = Mathf.Abs( lanes[i].position - x);
			if( diff < min)
			{
				min = diff;
				res = i;
			}
		}
		
		return res;
	}
}
