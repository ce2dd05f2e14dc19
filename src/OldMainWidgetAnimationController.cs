using UnityEngine;

/// <summary>
/// Fades the widget on this object in or out, activating it before it fades in and deactivating it
/// after it has faded out.
/// </summary>
public class OldMainWidgetAnimationController : MonoBehaviour
{
	public float fadeTime = 0.3f;

	public void ShowWidget()
	{
		gameObject.SetActive(true);
		TweenAlpha tween = TweenAlpha.Begin(gameObject, fadeTime, 1f);
		tween.onFinished.Clear();
	}

	public void HideWidget()
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, fadeTime, 0f);
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, Deactivate, true);
	}

	void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
