/// <summary>
/// Two back-button kinds, Options and Missions, with no behaviour attached here.
/// </summary>
public enum BackButtonType
{
	Options,
	Missions
}
