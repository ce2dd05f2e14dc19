/// <summary>
/// Picks one of two buy panel kinds, NightRace or Restore.
/// </summary>
public enum BuyPanelType
{
	NightRace,
	Restore
}
