using UnityEngine;

/// <summary>
/// A shine over a menu item that pulses while enabled and is hidden otherwise.
/// </summary>
public class ShineAnim : MonoBehaviour
{
	public UIWidget shine;
	public float period = 1f;

	public void SetEnabled(bool value)
	{
		if (value)
		{
			TweenAlpha tween = TweenAlpha.Begin(shine.gameObject, period, 1f);
			tween.from = 0f;
			tween.style = UITweener.Style.PingPong;
		}
		else
		{
			TweenAlpha tween = shine.GetComponent<TweenAlpha>();
			if (tween != null)
			{
				tween.enabled = false;
			}
			shine.alpha = 0f;
		}
	}
}
