// The game's wrapper around the Fyber ad SDK (the SDK itself is stood in for by stubs/Services/FyberSdk.cs).
using System;

/// <summary>
/// Fyber has one reward video and one interstitial at a time, so placement names are not used.
/// </summary>
public class FyberAdProvider : AdProvider
{
	public string appId;
	public string securityToken;
	public string userId;

	private bool rewardVideoLoaded;
	private bool interstitialLoaded;

	public override void Initialize()
	{
		rewardVideoLoaded = false;
		interstitialLoaded = false;
		FyberSdk.Start(appId, userId, securityToken);
	}

	public override void LoadRewardVideo(string placement)
	{
		FyberSdk.RequestRewardedVideo(delegate(bool available)
		{
			rewardVideoLoaded = available;
		});
	}

	public override bool IsRewardVideoLoaded(string placement)
	{
		return rewardVideoLoaded;
	}

	public override void ShowRewardVideo(string placement, Action<VideoFinishedResult> callback)
	{
		rewardVideoLoaded = false;
		FyberSdk.ShowRewardedVideo(delegate(bool completed)
		{
			callback(completed ? VideoFinishedResult.Completed : VideoFinishedResult.Failed);
		});
	}

	public override void LoadInterstitial()
	{
		FyberSdk.RequestInterstitial(delegate(bool available)
		{
			interstitialLoaded = available;
		});
	}

	public override bool IsInterstitialLoaded()
	{
		return interstitialLoaded;
	}

	public override void ShowInterstitial()
	{
		interstitialLoaded = false;
		FyberSdk.ShowInterstitial(null);
	}
}
