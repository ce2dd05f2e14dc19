using UnityEngine;

/// <summary>
/// The damage gauge's value: the player car's lives left as a fraction of its capacity.
/// </summary>
public class CarWearDisplayNGUI : MonoBehaviour
{
	public float ActualValue
	{
		get
		{
			CarWear wear = GameMode.Instance.carwear;
			return (float)wear.pistonState / wear.pistonCapacity;
		}
	}
}
