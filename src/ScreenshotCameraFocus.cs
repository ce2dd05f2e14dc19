/*
 * Moves this object to the player car's position every frame, using the transform taken once at
 * start from GameMode.
 */
using UnityEngine;

public class ScreenshotCameraFocus : MonoBehaviour
{
	private Transform playerCar;
	private Transform trans;

	void Start()
	{
		playerCar = GameMode.Instance.car.transform;
		trans = transform;
	}

	void Update()
	{
		trans.position = playerCar.position;
	}

}
