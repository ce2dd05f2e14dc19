using UnityEngine;

/// <summary>
/// The player car's gas tank and lives. Gas burns by the current lane's gasConsumption per metre
/// driven while the race is on; running dry or losing the last life ends the race.
/// </summary>
public class CarWear : MonoBehaviour
{
	public DebugSettings debugSettings = new DebugSettings();

	public float gasTankCapacity = 10f;
	public float gasTankState = 10f;
	public int pistonCapacity = 3;
	public int pistonState = 3;

	private CarControl control;
	private CarPhysics physics;
	private float lastZ;
	private float immuneUntil = -1f;

	bool isImmune
	{
		get { return Time.time < immuneUntil; }
	}

	void Awake()
	{
		control = GetComponent<CarControl>();
		physics = GetComponent<CarPhysics>();
		gasTankState = gasTankCapacity;
	}

	void Start()
	{
		lastZ = transform.position.z;
	}

	void Update()
	{
		float z = transform.position.z;
		float driven = z - lastZ;
		if (driven < 0f)
			driven += RoadGenerator.WORLD_SHIFT;
		lastZ = z;

		GameMode gm = GameMode.Instance;
		if (gm == null || gm.state != GameMode.eState.ingame || !debugSettings.gasConsumption)
			return;

		float consumption = control.currentLaneInfo.gasConsumption * driven;
		if (physics != null)
			consumption *= 1f - gm.slipStreamFuelSave * physics.slipStream;
		gasTankState -= consumption;

		if (gasTankState <= 0f)
		{
			gasTankState = 0f;
			gm.GameOver(GameMode.eGameOverReason.Gas);
		}
	}

	/// <summary>
	/// Negative delta is damage, ignored while immune or with piston loss switched off.
	/// </summary>
	public void ChangeLives(float delta)
	{
		if (delta < 0f && (isImmune || !debugSettings.pistonLoss))
			return;

		int before = pistonState;
		pistonState = Mathf.Clamp(pistonState + Mathf.RoundToInt(delta), 0, pistonCapacity);
		if (pistonState != before)
			Debug.Log("Lives " + pistonState + "/" + pistonCapacity);
		if (pistonState <= 0)
		{
			GameMode.Instance.GameOver(GameMode.eGameOverReason.Piston);
		}
	}

	public bool canSurviveLoot(float delta)
	{
		return pistonState + delta > 0f || isImmune;
	}

	public void GrantImmunity(float seconds)
	{
		immuneUntil = Mathf.Max(immuneUntil, Time.time + seconds);
	}
}
