using UnityEngine;

public static class TierCalculator
{
	/// <summary>
	/// The tier is the car's class index: class 1 (IDs 11-19) is tier 0.
	/// </summary>
	public static int GetTier(PlayerCarTuning tuning)
	{
		return Mathf.Max(tuning.carID / 10 - 1, 0);
	}
}
