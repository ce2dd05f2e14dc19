// Stand-in for the Fyber ad SDK: once started, every requested ad is "loaded"; a shown reward video completes.
using System;
using UnityEngine;

public static class FyberSdk
{
	static bool mStarted;
	static bool mRewardedVideoLoaded;
	static bool mInterstitialLoaded;

	static FyberSdk()
	{
		Engine.onReset += Reset;
	}

	public static void Start(string appId, string userId, string securityToken)
	{
		mStarted = true;
		Debug.Log("Fyber SDK started with app id " + appId);
	}

	public static void RequestRewardedVideo(Action<bool> onAvailable)
	{
		mRewardedVideoLoaded = mStarted;
		Debug.Log("Fyber: rewarded video " + (mRewardedVideoLoaded ? "loaded" : "not available"));
		if (onAvailable != null)
		{
			onAvailable(mRewardedVideoLoaded);
		}
	}

	public static void RequestInterstitial(Action<bool> onAvailable)
	{
		mInterstitialLoaded = mStarted;
		if (onAvailable != null)
		{
			onAvailable(mInterstitialLoaded);
		}
	}

	// Reports completed = true and unloads the video; false when none was loaded.
	public static void ShowRewardedVideo(Action<bool> onFinished)
	{
		bool shown = mRewardedVideoLoaded;
		mRewardedVideoLoaded = false;
		if (shown)
		{
			Debug.Log("Fyber: rewarded video shown");
		}
		if (onFinished != null)
		{
			onFinished(shown);
		}
	}

	// Closes at once; onClosed is called whether or not one was loaded.
	public static void ShowInterstitial(Action onClosed)
	{
		if (mInterstitialLoaded)
		{
			Debug.Log("Fyber: interstitial shown");
		}
		mInterstitialLoaded = false;
		if (onClosed != null)
		{
			onClosed();
		}
	}

	public static void Reset()
	{
		mStarted = false;
		mRewardedVideoLoaded = false;
		mInterstitialLoaded = false;
	}
}
