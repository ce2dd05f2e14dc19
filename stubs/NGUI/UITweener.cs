// Stand-in for NGUI's UITweener: the base of the Tween* components, run on scaled time in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;
	float mDirection = 1f;

	// Gets or adds the tweener on the object and (re)starts it; the caller sets from/to.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected virtual void OnDisable()
	{
		mStarted = false;
	}

	// The first Update after a start only notes the start time (plus delay), as NGUI does.
	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime)
		{
			return;
		}
		mFactor += duration <= 0f ? mDirection : mDirection * delta / duration;
		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Mathf.Clamp01(mFactor);
			mDirection = -mDirection;
		}
		if (style == Style.Once && (duration <= 0f || mFactor >= 1f || mFactor <= 0f && mDirection < 0f))
		{
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// NGUI also sets UITweener.current and sends callWhenFinished to eventReceiver; neither
	/// happens here.
	/// </summary>
	void Finish()
	{
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor, true);
		enabled = false;
		List<EventDelegate> finished = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(finished);
		foreach (EventDelegate ed in finished)
		{
			EventDelegate.Add(onFinished, ed);
		}
	}

	/// <summary>
	/// NGUI then runs the eased value through the tween's animationCurve, and its steeperCurves
	/// option squares ease-in and ease-out; neither exists here, so the method alone shapes the
	/// value.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
		{
			val = 1f - MathF.Sin(0.5f * MathF.PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = MathF.Sin(0.5f * MathF.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			val = val - MathF.Sin(val * 2f * MathF.PI) / (2f * MathF.PI);
		}
		else if (method == Method.BounceIn)
		{
			val = BounceLogic(val);
		}
		else if (method == Method.BounceOut)
		{
			val = 1f - BounceLogic(1f - val);
		}
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f)
		{
			return 7.5685f * val * val;
		}
		if (val < 0.727272f)
		{
			val -= 0.545454f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 0.90909f)
		{
			val -= 0.818181f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
