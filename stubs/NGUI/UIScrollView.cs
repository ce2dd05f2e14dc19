// Stand-in for NGUI's UIScrollView: scrolling moves its vertical scroll bar.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	// As with NGUI's scroll wheel, a negative delta scrolls toward the end (the bar's value grows); the content is
	// taken as 1000 scroll units long.
	public void Scroll(float delta)
	{
		if (verticalScrollBar != null)
		{
			verticalScrollBar.value = verticalScrollBar.value - delta * 0.001f;
		}
	}
}
