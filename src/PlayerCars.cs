/*
 * The cars the player owns, found by carID with a linear search through the list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerCars
{
	public List<PlayerCarTuning> cars = new List<PlayerCarTuning>();

	public void AddCar(int id, string name)
	{
		// Adding an ID that is already owned does nothing, so each ID appears once.
		if (HasCar(id))
		{
			return;
		}
		PlayerCarTuning car = new PlayerCarTuning();
		car.carID = id;
		car.carName = name;
		cars.Add(car);
	}

	public bool HasCar(int id)
	{
		return GetCar(id) != null;
	}

	public PlayerCarTuning GetCar(int id)
	{
		foreach (PlayerCarTuning car in cars)
		{
			if (car.carID == id)
			{
				return car;
			}
		}
		return null;
	}
}
