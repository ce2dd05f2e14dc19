using UnityEngine;

public static class TierCalculator
{
	/// <summary>
	/// The tier is the car's class index: class 1 (IDs 11-19) is tier 0, as is no car tuning
	/// selected, which the race allows.
	/// </summary>
	public static int GetTier(PlayerCarTuning tuning)
	{
		return tuning == null ? 0 : Mathf.Max(tuning.carID / 10 - 1, 0);
	}
}
