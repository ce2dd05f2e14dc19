using System;

public class AdProvider
{
	public enum VideoFinishedResult
	{
		Completed,
		Skipped,
		Failed
	}

	public virtual void Initialize()
	{
	}

	public virtual void LoadRewardVideo(string placement)
	{
	}

	public virtual bool IsRewardVideoLoaded(string placement)
	{
		return false;
	}

	public virtual void ShowRewardVideo(string placement, Action<VideoFinishedResult> callback)
	{
		callback(VideoFinishedResult.Failed);
	}

	public virtual void LoadInterstitial()
	{
	}

	public virtual bool IsInterstitialLoaded()
	{
		return false;
	}

	public virtual void ShowInterstitial()
	{
	}
}
