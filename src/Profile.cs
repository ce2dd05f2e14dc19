using UnityEngine;

/// <summary>
/// The player's saved data (JSON in PlayerPrefs "profile"), loaded when the profile is created.
/// </summary>
public class Profile : MonoBehaviour
{
	private const string PREFS_KEY = "profile";

	public static Profile Instance { get; private set; }

	public static ProfileData Data
	{
		get { return Instance.data; }
	}

	public ProfileData data;
	public SocialData social = new SocialData();
	public float comboMultiplier = 1f;

	[HideInInspector]
	public GameObject selectedCar;

	public PlayerCarTuning selectedPlayerCarTuning
	{
		get { return data.playerCars.GetCar(data.selectedCarID); }
	}

	void Awake()
	{
		Instance = this;
		if (PlayerPrefs.HasKey(PREFS_KEY))
		{
			data = JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString(PREFS_KEY));
		}
		else
		{
			data = new ProfileData();
		}
		selectedCar = FindCarPrefab(data.selectedCarID);
		if (data.playerCars.cars.Count == 0)
		{
			data.playerCars.AddCar(data.selectedCarID, selectedCar != null ? selectedCar.GetComponent<CarTuning>().CarName : "");
		}
	}

	private static GameObject FindCarPrefab(int id)
	{
		if (CarClasses.Instance == null)
		{
			return null;
		}
		foreach (CarClass carClass in CarClasses.Instance.carClasses)
		{
			foreach (GameObject prefab in carClass.carPrefabs)
			{
				if (prefab != null && prefab.GetComponent<CarTuning>().ID == id)
				{
					return prefab;
				}
			}
		}
		return null;
	}

	public static void Save()
	{
		PlayerPrefs.SetString(PREFS_KEY, JsonUtility.ToJson(Instance.data));
		PlayerPrefs.Save();
	}

	public void AddGold(int amount, bool save)
	{
		data.currentGold += amount;
		data.totalGold += amount;
		if (save)
		{
			Save();
		}
	}

	/// <summary>
	/// Missions to complete at this level to reach the next one: three more than the level.
	/// </summary>
	public static int getRequirementsForNextLevel(int level)
	{
		return 3 + level;
	}

	/// <summary>
	/// The platform here has no achievements to unlock; with a signed-in player the progress they
	/// would follow is logged.
	/// </summary>
	public void UpdateAchievements()
	{
		if (UnityEngine.Social.localUser.authenticated)
		{
			Logger.Log("Achievements: level " + data.playerLevel + ", races " + data.total.races + ", yards " + Mathf.FloorToInt(data.total.distance * GameMode.YARD));
		}
	}
}
