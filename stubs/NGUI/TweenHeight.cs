// Stand-in for NGUI's TweenHeight: tweens the height of the UIWidget on its object.
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	public int value
	{
		get { return GetComponent<UIWidget>().height; }
		set { GetComponent<UIWidget>().height = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.FloorToInt(from * (1f - factor) + to * factor + 0.5f);
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = UITweener.Begin<TweenHeight>(widget.gameObject, duration);
		comp.from = widget.height;
		comp.to = height;
		return comp;
	}
}
