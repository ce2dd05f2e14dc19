/*
 * Serializable play totals: coins, distance and time as floats, and whole-number counts such as
 * overtakes, hits and races.
 */
using System;

[Serializable]
public class CommonStats
{
	public float coins;
	public float distance;
	public float time;
	public int overtakes;
	public int laneswitches;
	public int pit_lane_used;
	public int races;
	public int screwdriver;
	public int tickets;
	public int nearmisses;
	public int hits;
	public int blackcarhits;
}
