public enum PlatformTypes
{
	TABLET,
	Amazon,
	AmazonTV,
	AndroidTV,
	ANDROID_TV,
	Jeton
}
