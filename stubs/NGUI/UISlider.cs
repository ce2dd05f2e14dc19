// Stand-in for NGUI's UISlider: a progress bar the player may drag.
public class UISlider : UIProgressBar
{
}
