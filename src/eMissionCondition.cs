/// <summary>
/// Extra conditions a mission may set, with none meaning no condition.
/// </summary>
public enum eMissionCondition
{
	none,
	on_the_red_line,
	not_using_red_line,
	no_pit_usage
}
