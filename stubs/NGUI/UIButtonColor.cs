// Stand-in for NGUI's UIButtonColor: the base of UIButton (colour changes are not modelled).
public class UIButtonColor : UIWidgetContainer
{
}
