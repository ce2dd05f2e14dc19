using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Traffic in the racing lanes: spawns the opponent prefab ahead of the player while the
/// race is on, counts overtakes and near misses with their loot and icons, handles the player hitting a
/// car, and places repair pickups.
/// </summary>
public class SpawnManager : MonoBehaviour
{
	public static SpawnManager Instance { get; private set; }

	[HideInInspector]
	public List<CarPhysics> enemies = new List<CarPhysics>();

	public int maxEnemies = 5;
	public float spawnInterval = 2f;
	public float spawnAhead = 150f;
	/// <summary>
	/// A new car keeps at least this z distance to any car already in its lane.
	/// </summary>
	public float minGap = 25f;
	public float removeBehind = 30f;
	/// <summary>
	/// Traffic drives at this fraction of its lane's speed limit.
	/// </summary>
	public float trafficSpeedFactor = 0.6f;
	/// <summary>
	/// Centre distance in x at which two cars' sides touch.
	/// </summary>
	public float carWidth = 2f;
	/// <summary>
	/// Centre distance in z below which two cars are alongside.
	/// </summary>
	public float carLength = 4.5f;
	/// <summary>
	/// A pass with a side gap below this while alongside, and no hit, is a near miss.
	/// </summary>
	public float nearMissDistance = 1.5f;
	public float repairAhead = 150f;
	public Color[] trafficColors = new Color[] { Color.red, Color.blue, Color.yellow, Color.white, Color.green };

	private float nextSpawnTime;
	private int blackWindowCars;
	private CarPhysics blackCar;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	void Update()
	{
		GameMode gm = GameMode.Instance;
		if (gm == null || gm.car == null)
			return;

		Vector3 playerPos = gm.CarPos;
		for (int i = enemies.Count - 1; i >= 0; --i)
		{
			CarPhysics enemy = enemies[i];
			Vector3 pos = enemy.trans.position;
			if (!enemy.carControl.overtaken && pos.z - playerPos.z < carLength && Mathf.Abs(pos.x - playerPos.x) - carWidth < nearMissDistance)
				enemy.carControl.nearmissed = true;
			if (!enemy.carControl.overtaken && pos.z < playerPos.z)
			{
				enemy.carControl.overtaken = true;
				if (gm.state == GameMode.eState.ingame)
					Overtaken(gm, enemy, pos);
			}
			if (pos.z < playerPos.z - removeBehind)
			{
				enemies.RemoveAt(i);
				Destroy(enemy.gameObject);
			}
		}

		if (gm.state == GameMode.eState.ingame && gm.getEnemyCar() != null && enemies.Count < maxEnemies && Time.time >= nextSpawnTime)
		{
			nextSpawnTime = Time.time + spawnInterval;
			Spawn(gm, playerPos.z + spawnAhead);
		}
	}

	void Overtaken(GameMode gm, CarPhysics enemy, Vector3 pos)
	{
		gm.raceStats.overtakes++;
		EventIcon.createEventIcon(gm.iconPrefabs.overtake, pos, new Loot(gm.LOOT_OVERTAKE, 0f));

		if (enemy.carControl.nearmissed)
		{
			gm.raceStats.nearmisses++;
			EventIcon.createEventIcon(gm.iconPrefabs.nearMiss, pos, new Loot(gm.LOOT_NEARMISS, 0f));
			gm.ShowNearmissGUI();
		}
	}

	void Spawn(GameMode gm, float z)
	{
		int lane = Random.Range(1, gm.allLanes.Count);
		float x = gm.allLanes[lane].position;
		foreach (CarPhysics other in enemies)
		{
			Vector3 pos = other.trans.position;
			if (Mathf.Abs(pos.x - x) < carWidth && Mathf.Abs(pos.z - z) < minGap)
				return;
		}

		GameObject go = Instantiate(gm.getEnemyCar(), new Vector3(x, 0f, z), Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		CarPhysics enemy = go.GetComponent<CarPhysics>();
		enemy.carControl.currentLane = enemy.carControl.desiredLane = lane;
		enemy.topSpeed = enemy.desiredSpeed = getTrafficSpeed(lane);
		enemy.InstantSpeed(enemy.topSpeed);

		bool black = IsNextBlackCar(gm);
		if (black)
		{
			blackCar = enemy;
			Debug.Log("Black car in lane " + lane);
		}
		Paint(gm, go.GetComponent<CarPaint>(), black);

		enemies.Add(enemy);
	}

	/// <summary>
	/// Inside the black-car window every blackCarRatio-th car is the black car, once per window;
	/// a window passed without one may still get it, then the next window is set.
	/// </summary>
	bool IsNextBlackCar(GameMode gm)
	{
		GameMode.BlackCarConfiguration config = gm.blackCarConfig;
		if (gm.GetBlackCarConfig() != null)
		{
			blackWindowCars++;
			if (config.ExistsBlackCar || blackWindowCars % config.blackCarRatio != 0)
				return false;
			config.ExistsBlackCar = true;
			return true;
		}
		if (gm.raceStats.distance * GameMode.YARD > config.maxYard)
		{
			bool black = !config.ExistsBlackCar && config.CreateBlackCarEndDistance();
			config.GenerateNewSection();
			blackWindowCars = 0;
			return black;
		}
		return false;
	}

	void Paint(GameMode gm, CarPaint paint, bool black)
	{
		paint.SetVinyl(Random.Range(0, gm.vinyls.Count));
		if (black)
		{
			paint.SetColor(Color.black, true);
			paint.RemoveRaceNumber();
		}
		else
		{
			paint.SetColor(trafficColors[Random.Range(0, trafficColors.Length)], false);
			paint.SetRaceNumber(Random.Range(1, 100));
		}
	}

	/// <summary>
	/// The player car touched a traffic car: it costs a life (unless immune), the black car pays
	/// its bonus, and the car is removed.
	/// </summary>
	public void HitEnemy(CarPhysics enemy)
	{
		GameMode gm = GameMode.Instance;
		if (gm.state != GameMode.eState.ingame || !enemies.Remove(enemy))
			return;

		Loot loot = new Loot(0f, -1f);
		gm.raceStats.hits++;
		if (enemy == blackCar)
		{
			gm.raceStats.blackcarhits++;
			loot.coins = gm.blackCarConfig.plusCoin;
		}

		bool survives = gm.canSurviveLoot(loot);
		Destroy(enemy.gameObject);
		gm.giveLoot(loot);

		// A fatal hit gets its fly-away sound from GameMode's end of the race.
		if (gm.car.carSound != null && survives)
			gm.car.carSound.OnCollision(CarSound.eCollisionKind.slipAway);
		if (enemy.carSound != null)
			enemy.carSound.OnCollision(CarSound.eCollisionKind.slipAway);
	}

	public void createRepair()
	{
		GameMode gm = GameMode.Instance;
		int lane = Random.Range(1, gm.allLanes.Count);
		Vector3 pos = new Vector3(gm.allLanes[lane].position, 0f, gm.CarPos.z + repairAhead);
		GameObject item = Instantiate(gm.itemPrefabs.repair, pos, Quaternion.identity) as GameObject;
		item.transform.parent = gm.transform;
	}

	public float getTrafficSpeed(int lane)
	{
		return GameMode.Instance.allLanes[lane].speedLimit * trafficSpeedFactor;
	}
}
