/*
 * Routes ad requests to the AdProvider list of one lazily made instance. Loads go to every
 * provider, while shows stop at the first provider whose loaded check passes, so earlier providers
 * win. Callers load first, then check or show.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Created on first use; every call goes through the providers in the order they were added.
/// </summary>
public class AdvertManager
{
	private static AdvertManager instance;

	public static AdvertManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdvertManager();
			}
			return instance;
		}
	}

	public List<AdProvider> providers = new List<AdProvider>();

	/// <summary>
	/// Each scene load asks again, so a provider of a type already added is returned instead of a
	/// second one.
	/// </summary>
	public AdProvider AddAdprovider(Type providerType)
	{
		foreach (AdProvider existing in providers)
		{
			// Exact type match, so a subclass of an added type still gets its own instance.
			if (existing.GetType() == providerType)
			{
				return existing;
			}
		}
		// Needs a public parameterless constructor, and a type not derived from AdProvider fails
		// at the cast.
		AdProvider provider = (AdProvider)Activator.CreateInstance(providerType);
		providers.Add(provider);
		Logger.Log("AdvertManager: added provider " + providerType.Name);
		return provider;
	}

	public void LoadRewardVideo(string placement)
	{
		Logger.Log("AdvertManager: loading reward video " + placement);
		foreach (AdProvider provider in providers)
		{
			provider.LoadRewardVideo(placement);
		}
	}

	public bool IsRewardVideoLoaded(string placement)
	{
		// True as soon as any provider has the placement; with no providers the answer is false.
		foreach (AdProvider provider in providers)
		{
			if (provider.IsRewardVideoLoaded(placement))
			{
				return true;
			}
		}
		return false;
	}

	public void ShowRewardVideo(string placement, Action<AdProvider.VideoFinishedResult> callback)
	{
		foreach (AdProvider provider in providers)
		{
			if (provider.IsRewardVideoLoaded(placement))
			{
				Logger.Log("AdvertManager: showing reward video " + placement);
				// The wrapper logs the result, then passes it on unchanged.
				provider.ShowRewardVideo(placement, delegate(AdProvider.VideoFinishedResult result)
				{
					Logger.Log("AdvertManager: reward video " + result);
					callback(result);
				});
				return;
			}
		}
		Logger.Log("AdvertManager: no reward video loaded for " + placement);
		// Also reached with no providers, and the callback then runs before this method returns,
		// not later.
		callback(AdProvider.VideoFinishedResult.Failed);
	}

	public void LoadInterstitial()
	{
		Logger.Log("AdvertManager: loading interstitial");
		foreach (AdProvider provider in providers)
		{
			provider.LoadInterstitial();
		}
	}

	public void LaunchInterstitial()
	{
		foreach (AdProvider provider in providers)
		{
			if (provider.IsInterstitialLoaded())
			{
				Logger.Log("AdvertManager: showing interstitial");
				provider.ShowInterstitial();
				return;
			}
		}
		// Unlike the reward video path, no caller is told when nothing is shown.
		Logger.Log("AdvertManager: no interstitial loaded");
	}
}
