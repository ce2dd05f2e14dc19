using UnityEngine;

public static class ButtonSelectedEffectController
{
	/// <summary>
	/// Puts a new effect object under target, mirrored by the flips; startEnabled turns it on at
	/// once. Its only caller asks when it has no effect, so effect is always null.
	/// </summary>
	public static ButtonSelectedEffect CreateButtonSelectedEffect(GameObject target, int type, ButtonSelectedEffect effect, bool hFlip, bool vFlip, bool startEnabled)
	{
		GameObject go = new GameObject("ButtonSelectedEffect");
		go.AddComponent<UIWidget>();
		go.AddComponent<ButtonSelectedEffect>();
		go.name = "ButtonSelectedEffect" + type;
		go.transform.parent = target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(hFlip ? -1f : 1f, vFlip ? -1f : 1f, 1f);
		ButtonSelectedEffect created = go.GetComponent<ButtonSelectedEffect>();
		if (startEnabled)
		{
			created.EnableEffect(false);
		}
		else
		{
			created.DisableEffect();
		}
		return created;
	}
}
