using UnityEngine;

/// <summary>
/// Moves a car: speed follows desiredSpeed, x steers toward the desired lane and z advances by the
/// speed. GameMode drives every car through Physics_FixedUpdate and Physics_Update once a frame.
/// </summary>
public class CarPhysics : MonoBehaviour
{
	public CarControl carControl;
	public CarSound carSound;
	public Component dragAffect;
	[HideInInspector]
	public Transform trans;

	public float topSpeed = 40f;
	public float acceleration = 10f;
	/// <summary>
	/// Sideways speed of a lane change with no turning bonus; turning 1 doubles it.
	/// </summary>
	public float laneChangeSpeed = 12f;
	/// <summary>
	/// Extra speed in full slipstream, as a fraction of desiredSpeed.
	/// </summary>
	public float slipStreamSpeedBonus = 0.15f;
	/// <summary>
	/// A car ahead counts for slipstream when its x is this close.
	/// </summary>
	public float slipStreamWidth = 1.5f;

	[HideInInspector]
	public float desiredSpeed;
	[HideInInspector]
	public float myspeed;
	[HideInInspector]
	public bool victoryLap;
	/// <summary>
	/// 0 outside slipstream, 1 at fullSlipStreamDist behind a car.
	/// </summary>
	[HideInInspector]
	public float slipStream;

	private bool catchUp;
	private Rigidbody body;
	private CarWear wear;

	void Awake()
	{
		trans = transform;
		if (carControl == null)
			carControl = GetComponent<CarControl>();
		body = GetComponent<Rigidbody>();
		wear = GetComponent<CarWear>();
	}

	void Start()
	{
		// A car without its own engine sound gets the player's or the traffic's sound prefab.
		if (carSound == null && GameComponents.Instance != null)
		{
			CarSound prefab = (carControl is CarControl_Player) ? GameComponents.Instance.carSoundPlayerPrefab : GameComponents.Instance.carSoundAIPrefab;
			if (prefab != null)
			{
				carSound = Instantiate(prefab) as CarSound;
				carSound.transform.parent = trans;
				carSound.transform.localPosition = Vector3.zero;
			}
		}
	}

	public void enableCatchUp()
	{
		catchUp = true;
	}

	public void InstantSpeed(float speed)
	{
		myspeed = speed;
	}

	public void Physics_FixedUpdate()
	{
		if (DrivenByRigidbody())
			return;

		float target = desiredSpeed;
		if (catchUp)
		{
			slipStream = SlipStreamFactor();
			target *= 1f + slipStreamSpeedBonus * slipStream;
		}
		myspeed = Mathf.MoveTowards(myspeed, target, acceleration * Time.deltaTime);
	}

	public void Physics_Update()
	{
		if (!DrivenByRigidbody())
		{
			float dt = Time.deltaTime;
			Vector3 pos = trans.position;
			if (carControl != null && carControl.enabled && carControl.lanes != null)
			{
				pos.x = Mathf.MoveTowards(pos.x, carControl.desiredLaneInfo.position, laneChangeSpeed * (1f + carControl.turning) * dt);
			}
			pos.z += myspeed * dt;
			trans.position = pos;
		}

		if (carSound != null)
		{
			carSound.updateSound(wear != null ? wear.gasTankState : 1f, myspeed, topSpeed);
		}
	}

	/// <summary>
	/// A moving rigidbody (the outro car, or this car once its control is switched off at the end
	/// of the race) is left to the engine's integration.
	/// </summary>
	bool DrivenByRigidbody()
	{
		if (body == null)
			return false;
		if (body.velocity != Vector3.zero)
		{
			myspeed = body.velocity.z;
			return true;
		}
		if (carControl != null && !carControl.enabled && myspeed > 0f)
		{
			body.velocity = new Vector3(0f, 0f, myspeed);
			return true;
		}
		return false;
	}

	float SlipStreamFactor()
	{
		GameMode gm = GameMode.Instance;
		if (gm == null || gm.spawnManager == null)
			return 0f;

		float factor = 0f;
		foreach (CarPhysics other in gm.spawnManager.enemies)
		{
			if (other == this)
				continue;
			Vector3 delta = other.trans.position - trans.position;
			if (delta.z <= 0f || delta.z >= gm.zeroSlipStreamDist || Mathf.Abs(delta.x) > slipStreamWidth)
				continue;
			factor = Mathf.Max(factor, Mathf.InverseLerp(gm.zeroSlipStreamDist, gm.fullSlipStreamDist, delta.z));
		}
		return factor;
	}

	void OnTriggerEnter(Collider other)
	{
		GameMode gm = GameMode.Instance;
		if (gm == null || gm.car != this || gm.isEndGame())
			return;

		GameItem item = other.GetComponent<GameItem>();
		if (item != null)
		{
			item.onPlayerCarEnter();
			return;
		}

		CarPhysics enemy = other.GetComponent<CarPhysics>();
		if (enemy != null && gm.spawnManager != null)
		{
			gm.spawnManager.HitEnemy(enemy);
		}
	}
}
