/*
 * Adds a bonus and YardDistance, the distance times GameMode.YARD, to CommonStats.
 */
using System;

[Serializable]
public class SurvivalStats : CommonStats
{
	public float bonus;

	public float YardDistance
	{
		get { return distance * GameMode.YARD; }
	}
}
