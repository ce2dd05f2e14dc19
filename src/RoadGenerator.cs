using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the race's items ahead of the player car (milestones, fuel markers in the refuel sections,
/// friends' records), removes them once passed, and shifts the whole race back by WORLD_SHIFT
/// whenever the car passes that z, so coordinates stay small.
/// </summary>
public class RoadGenerator : MonoBehaviour
{
	/// <summary>
	/// Length of one road piece; a refuel section is GameMode.REFUEL_SEGMENTS pieces long.
	/// </summary>
	public static float ROAD_LENGTH = 40f;
	public const float WORLD_SHIFT = 800f;

	public static RoadGenerator Instance { get; private set; }

	public RacingCameraEffects racingCameraEffects = new RacingCameraEffects();

	[HideInInspector]
	public float roadAngle;
	[HideInInspector]
	public float roadMiddlePosition;

	/// <summary>
	/// Race distance between two milestones.
	/// </summary>
	public float milestoneDistance = 1000f;
	/// <summary>
	/// The first milestone, where the race distance starts, lies this far ahead of the car when play starts.
	/// </summary>
	public float firstMilestoneAhead = 50f;
	public float layAhead = 300f;
	public float destroyBehind = 50f;

	private bool started;
	// Road coordinates are z plus everything shifted so far.
	private float shifted;
	private float raceStartZ;
	private float nextMilestoneZ;
	private float nextFuelItem;
	private float friendsLaidTo;
	private int tier;
	private FriendRecordsContainer friends;
	private List<FriendRecord> friendRecords = new List<FriendRecord>();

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

		roadMiddlePosition = (gm.racingLanes[0].position + gm.racingLanes[gm.racingLanes.Count - 1].position) / 2f;

		Transform car = gm.car.trans;
		if (car.position.z > WORLD_SHIFT)
			ShiftWorld(gm);

		float carRoadZ = car.position.z + shifted;
		if (!started && gm.state == GameMode.eState.ingame)
		{
			started = true;
			raceStartZ = nextMilestoneZ = carRoadZ + firstMilestoneAhead;
			InitFriends();
		}

		if (started && !gm.isEndGame())
		{
			float ahead = carRoadZ + layAhead;
			while (nextMilestoneZ < ahead)
			{
				LayItem(gm, gm.itemPrefabs.milestone, roadMiddlePosition, nextMilestoneZ).change = 1f;
				nextMilestoneZ += milestoneDistance;
			}
			LayFuel(gm, ahead - raceStartZ);
			LayFriends(gm, ahead - raceStartZ);
		}

		RemovePassedItems(gm, car.position.z - destroyBehind);
	}

	GameItem LayItem(GameMode gm, GameObject prefab, float x, float roadZ)
	{
		GameObject go = Instantiate(prefab, new Vector3(x, 0f, roadZ - shifted), Quaternion.identity) as GameObject;
		go.transform.parent = gm.transform;
		return go.GetComponent<GameItem>();
	}

	/// <summary>
	/// One fuel marker per road piece of each refuel section, in the service lane.
	/// </summary>
	void LayFuel(GameMode gm, float aheadDistance)
	{
		if (gm.itemPrefabs.fuel == null || (gm.nightRaceConfig.nightRace && !gm.nightRaceConfig.enableFuel))
			return;

		while (true)
		{
			float sectionStart = gm.getNextFuelPoint(nextFuelItem) - gm.REFUEL_SEGMENTS * ROAD_LENGTH;
			if (nextFuelItem < sectionStart)
				nextFuelItem = sectionStart;
			if (nextFuelItem > aheadDistance)
				return;
			LayItem(gm, gm.itemPrefabs.fuel, gm.serviceLane.position, raceStartZ + nextFuelItem);
			nextFuelItem += ROAD_LENGTH;
		}
	}

	void InitFriends()
	{
		friends = Profile.Instance.social.myFriends;
		tier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
		friends.InitTier(tier);
		friendsLaidTo = 0f;
	}

	/// <summary>
	/// Friends' records are distances in yards; one is laid where the race distance reaches it.
	/// </summary>
	void LayFriends(GameMode gm, float aheadDistance)
	{
		if (aheadDistance <= friendsLaidTo)
			return;

		friends.GetRecords(friendsLaidTo, aheadDistance, ref friendRecords, tier);
		foreach (FriendRecord record in friendRecords)
		{
			GameItem item = LayItem(gm, gm.itemPrefabs.friend, roadMiddlePosition, raceStartZ + record.value / GameMode.YARD);
			PopulationGroup group = item.GetComponent<PopulationGroup>();
			group.FaceTexture = record.friend.photoData;
			group.FriendName = record.friend.name;
			group.Point = record.value;
			Logger.Log("Friend's record laid: " + record.friend.name + " " + record.value + " yd at z " + item.transform.position.z);
		}
		friendsLaidTo = aheadDistance;
	}

	void RemovePassedItems(GameMode gm, float limitZ)
	{
		foreach (Transform child in gm.transform)
		{
			if (child.position.z < limitZ && child.GetComponent<GameItem>() != null)
				Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Everything under the GameMode object (the player car, the spawn manager with the traffic,
	/// the items and icons) moves back together with the cameras and the outro cars.
	/// </summary>
	void ShiftWorld(GameMode gm)
	{
		Vector3 shift = new Vector3(0f, 0f, WORLD_SHIFT);
		shifted += WORLD_SHIFT;

		foreach (Transform child in gm.transform)
		{
			child.position -= shift;
		}

		gm.carCam.Transport(shift);
		TVCamera.Instance.Transport(shift);
		gm.TransportOutroCar(shift);
	}
}
