// Stand-in for NGUI's TweenRotation: tweens the object's local rotation.
using UnityEngine;

public class TweenRotation : UITweener
{
	/// <summary>
	/// Quaternions are slerped here; NGUI keeps Euler angles and lerps each axis.
	/// </summary>
	public Quaternion from;
	public Quaternion to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Slerp(from, to, factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		comp.from = comp.value;
		comp.to = rot;
		return comp;
	}
}
