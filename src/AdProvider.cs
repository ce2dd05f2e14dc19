/*
 * Abstract contract for one ad network. AdvertManager drives it by loading, then checking, before
 * showing, with reward videos keyed by placement.
 */
using System;

public abstract class AdProvider
{
	public enum VideoFinishedResult
	{
		Completed,
		Skipped,
		Failed
	}

	public abstract void Initialize();

	public abstract void LoadRewardVideo(string placement);

	public abstract bool IsRewardVideoLoaded(string placement);

	/// <summary>
	/// The callback reports how the video ended.
	/// </summary>
	public abstract void ShowRewardVideo(string placement, Action<VideoFinishedResult> callback);

	public abstract void LoadInterstitial();

	public abstract bool IsInterstitialLoaded();

	public abstract void ShowInterstitial();
}
