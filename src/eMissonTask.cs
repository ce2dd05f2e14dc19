/// <summary>
/// Lists eight mission task kinds, from distance to black car hits.
/// </summary>
public enum eMissonTask
{
	distance,
	overtake,
	near_miss,
	hit,
	lane_switch,
	pit_usage,
	screwdriver,
	black_car_hit
}
