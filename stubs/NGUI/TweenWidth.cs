// Stand-in for NGUI's TweenWidth: tweens the width of the UIWidget on its object.
using UnityEngine;

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	public int value
	{
		get { return GetComponent<UIWidget>().width; }
		set { GetComponent<UIWidget>().width = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.FloorToInt(from * (1f - factor) + to * factor + 0.5f);
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth comp = UITweener.Begin<TweenWidth>(widget.gameObject, duration);
		comp.from = widget.width;
		comp.to = width;
		return comp;
	}
}
