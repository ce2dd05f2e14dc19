/// <summary>
/// Choices for an advert button's display, from ABT_None to ABT_ShowOnlyBoostMessage.
/// </summary>
public enum AdvertButtonType
{
	ABT_None,
	ABT_Hide,
	ABT_ShowAdvertButton,
	ABT_ShowBoostButton,
	ABT_ShowOnlyBoostMessage
}
