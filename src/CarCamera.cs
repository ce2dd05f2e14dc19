/*
 * Drives a chase camera from a car's position during the drive state; in intro and outro it keeps
 * reapplying the last stored pos and rot. Each physics step in drive builds a target above and
 * behind the car. The target's x is blended between the road middle and the car, and the target is
 * shifted for road angle. The camera eases toward that target per axis and turns toward a smoothed
 * focus direction, rolled by the road angle. SetCar must run before FixedUpdate, which reads car
 * every step.
 */
using UnityEngine;

[System.Serializable]
public class CarCameraSettings
{
	public float shakeBySpeed = 0.025f;
	public float elevation = 20.3f;
	public float dropBehind = 10;
	public Vector3 focusPoint = new Vector3(0, -10.2f, 14);
	public float FOV = 55;
	public float xFollow = 0.1f;
	public float zFollow = 0.5f;
}

public class CarCamera : callbackOnDestroy
{
	public enum eState
	{
		intro,
		drive,
		outro
	}
	
	public CarCameraSettings settings;
	private GameObject car;

	private Vector3 camPos = Vector3.zero;
	public Vector3 pos;
	Quaternion rot;

	float rotationSpeed = 0.3f;

	eState state;
	
	Vector3 camFocusPoint;
	Vector3 camFocusPoint2;
	Vector3 vhcPos;

	public void SetCar(GameObject car)
	{
		this.car = car;
	}

	void Start()
	{
		camera.fieldOfView = settings.FOV;
	}

	public void FixedUpdate()
	{
		vhcPos = car.transform.position;
		vhcPos.y = 0;
		float dt = Time.fixedDeltaTime;

		switch (state)
		{
			case eState.intro:
				break;
			
			case eState.drive:
				// Road angle in degrees is scaled by rollWithRoadAngle and converted to radians:
				// angle 5 with factor 2 gives 10 degrees, about 0.175 rad, and with elevation 20.3
				// an x shift of about 3.5.
				float rrad = RoadGenerator.Instance.racingCameraEffects.rollWithRoadAngle * RoadGenerator.Instance.roadAngle;
				rrad *= Mathf.Deg2Rad;
				float xShiftBecauseOfRoadAngle = Mathf.Sin(rrad) * settings.elevation;
				
				// With xFollow 0.1, road middle 0 and car x 10, the camera x is 1 before the
				// road-angle shift.
				vhcPos.x = Mathf.Lerp(RoadGenerator.Instance.roadMiddlePosition, GameMode.Instance.CarPos.x, settings.xFollow) - xShiftBecauseOfRoadAngle;
				
				float dX = GameMode.Instance.CarPos.x - RoadGenerator.Instance.roadMiddlePosition;
				float zShiftBecauseOfRoadAngle = Mathf.Cos(rrad) * dX * settings.zFollow;

				camPos = new Vector3(vhcPos.x, vhcPos.y + settings.elevation, vhcPos.z - settings.dropBehind - zShiftBecauseOfRoadAngle);

				// X eases at a quarter of the rate of y and z, so sideways motion lags more; with
				// a 0.02 step the factors are 0.1 and 0.4.
				pos.x = Mathf.Lerp(transform.position.x, camPos.x, dt * 5f);
				pos.y = Mathf.Lerp(transform.position.y, camPos.y, dt * 20f);
				pos.z = Mathf.Lerp(transform.position.z, camPos.z, dt * 20f);

				camFocusPoint = settings.focusPoint;

				// Moves camFocusPoint2 toward the focus point by at most 10 units per second;
				// within 1 unit the vector stays unnormalized, so the step shrinks as it closes
				// in.
				Vector3 vDirection = camFocusPoint - camFocusPoint2;
				if (vDirection.sqrMagnitude > 1)
				{
					vDirection.Normalize();
				}

				camFocusPoint2 += vDirection * dt * 10;

				// camFocusPoint2 is passed as a look direction, not as a world point.
				rot = Quaternion.LookRotation(camFocusPoint2, Vector3.up);

				rot = Quaternion.Euler(0, 0, rrad * Mathf.Rad2Deg) * rot;

				break;
			
			case eState.outro:
				break;
		}
		transform.position = pos;
		// rotationSpeed starts at 0.3 and ChangeState raises it to 5 for drive, so the turn is
		// much slower before driving starts.
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, dt * rotationSpeed);		
	}
	
	public void ChangeState(eState st)
	{
		state = st;
		switch (state)
		{
			case eState.intro:
				break;
			case eState.drive:
				rotationSpeed = 5;
				break;
			case eState.outro:
				break;
		}
	}

	public void Transport(Vector3 shift)
	{
		// Both the stored target and the current position move by the shift, so the next easing
		// step starts from the shifted place.
		camPos -= shift;
		transform.position -= shift;
	}
}
