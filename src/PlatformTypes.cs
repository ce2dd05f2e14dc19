/// <summary>
/// PlatformChecker parses these by name; TABLET is also chosen by screen size.
/// </summary>
public enum PlatformTypes
{
	TABLET,
	Amazon,
	AmazonTV,
	AndroidTV,
	Jeton
}
