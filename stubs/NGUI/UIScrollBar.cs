// Stand-in for NGUI's UIScrollBar: the slider beside a scroll view.
public class UIScrollBar : UISlider
{
}
