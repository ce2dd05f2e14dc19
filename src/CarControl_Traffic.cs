using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Control of a traffic car: it keeps the lane SpawnManager put it in, at the speed it was given
/// as its topSpeed.
/// </summary>
public class CarControl_Traffic : CarControl
{
	public override List<LaneSetup> lanes
	{
		get { return GameMode.Instance.allLanes; }
	}
}
