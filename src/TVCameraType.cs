/// <summary>
/// Names the three TV camera kinds: intro, outro and results.
/// </summary>
public enum TVCameraType
{
	intro,
	outro,
	results
}
