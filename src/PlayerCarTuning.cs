/*
 * Per-car upgrade levels, paint choice and race totals, saved inside the profile's JSON.
 */
using System;

[Serializable]
public class PlayerCarTuning
{
	public int carID;
	public string carName;
	public float engineLevel;
	public float RunningLevel;
	public float bodyLevel;
	public int selected_paint_job;
	public int[] selected_colors = new int[1];
	public int race_counter;
	public int total_distance;
	public float total_race_time;
}
