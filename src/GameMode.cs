/*
 * Runs one endless survival race as a single scene-wide instance. Awake spawns and tunes the
 * player car, collects the lanes and picks the opponent prefab. Start enters the intro state. Each
 * Update steps enemy and player physics, then in the ingame state tracks distance, the fuel
 * schedule, the pit-lane warning, signs and repair spawns. GameOver is the single way into the
 * outro state: it folds the run's stats into the profile, saves, and ChangeState shows the end
 * screen. Most pit and fuel-sign logic relies on shared flags (inThePit, pitWarning, fuelSign)
 * that must only change while the state is ingame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMode : MonoBehaviour
{
	/// <summary>
	/// Sets the distance window, in yards, in which a black car may appear. GameMode reads the
	/// current run distance from raceStats, which must be a SurvivalStats.
	/// </summary>
	[System.Serializable]
	public class BlackCarConfiguration
	{
		public float repeatYard = 2000f;
		public float minYard = 500f;
		public float maxYard = 1000f;
		public float plusCoin = 5f;
		/// <summary>
		/// Width of the window (maxYard - minYard). It is kept when GenerateNewSection moves the
		/// window forward.
		/// </summary>
		private float minYardAndMxYardDistance;
		private bool existsBlackCar = false;
		[HideInInspector]
		public int blackCarRatio = 3;
		public bool ExistsBlackCar {
			get {
				return existsBlackCar;
			}
			set {
				existsBlackCar = value;
			}
		}
		/// <summary>
		/// True while the run's distance, converted to yards, lies inside the closed range
		/// [minYard, maxYard].
		/// </summary>
		public bool GoodConfig(){
			SurvivalStats survival = GameMode.Instance.raceStats as SurvivalStats;
			float distanceAsYard = survival.distance * YARD;
			if (distanceAsYard >= minYard && distanceAsYard <= maxYard) {
				return true;
			}

			return false;
		}
		/// <summary>
		/// Only once the run has passed maxYard does this return the scene-wide
		/// createBlackCarEndDistance switch; before that it is false.
		/// </summary>
		public bool CreateBlackCarEndDistance(){
			SurvivalStats survival = GameMode.Instance.raceStats as SurvivalStats;
			float distanceAsYard = survival.distance * YARD;
			if (distanceAsYard > maxYard) {
				return GameMode.Instance.createBlackCarEndDistance;
			}
			return false;
		}
		/// <summary>
		/// Generates a new section for the black car, starting repeatYard after the current distance.
		/// </summary>
		public void GenerateNewSection(){
			// Example: minYard 500 and maxYard 1000 give a width of 500. At 1200 yards with
			// repeatYard 2000 the new window becomes 3200 to 3700 yards.
			minYardAndMxYardDistance = maxYard - minYard;
			SurvivalStats survival = GameMode.Instance.raceStats as SurvivalStats;
			float distanceAsYard = survival.distance * YARD;
			minYard = distanceAsYard + repeatYard; 
			maxYard = distanceAsYard + repeatYard + minYardAndMxYardDistance;
			existsBlackCar = false;
		}
	}
	
	/// <summary>
	/// Night-race settings. Awake copies nightRace from the profile, and the other fields change
	/// fuel, reward and camera behaviour when it is set.
	/// </summary>
	[System.Serializable]
	public class NightRaceConfiguration {
		public bool nightRace = false;
		public int seed;
		/// <summary>
		/// Indexed by the player car's tier. Each entry is the overtake count that doubles the
		/// night reward and counts as 100% in the failure analytics.
		/// </summary>
		public int[] numberOfCars;
		public bool enableFuel = false;
		public int goldPerOvertakes;
		public Color cameraClearColor = Color.black;
		public int winnerGoldReward = 1;
	}
	
	public bool createBlackCarEndDistance = true;
	
	public const int startInLane = 1;
	
	public float sfxAnnouncementDelay = 10f;
	
	/// <summary>
	/// Fuel point schedule in metres, worked through by getNextFuelPoint: the first point is at
	/// fuelFirst. Each later gap starts at fuelIncrement and grows by fuelAccelerate.
	/// </summary>
	public float fuelFirst = 3300;
	public float fuelIncrement = 3000f;
	public float fuelAccelerate = 600f;
	public float showPitDistanceBeforePit = 1500f;
	public float secondsForRepair = 40f;
	
	/// <summary>
	/// Backing field for Instance. The first GameMode to run Awake claims it.
	/// </summary>
	private static GameMode instance;
	
	/// <summary>
	/// Time.time after which the next random announcement sound may play.
	/// </summary>
	private float nextAnnouncement;
	private float nextRepairLootTime = 0f;
	
	public BlackCarConfiguration blackCarConfig;
	
	public IconPrefabs iconPrefabs = new IconPrefabs();
	public ItemPrefabs itemPrefabs = new ItemPrefabs();
	public RoadGenerator roadGenerator;
	
	[HideInInspector]
	public CarPhysics car;
	[HideInInspector]
	public Renderer[] carRenderers;
	[HideInInspector]
	public CarControl carcontrol;
	[HideInInspector]
	internal CarWear carwear;
	
	[HideInInspector]
	private Vector3 lastCarPos;
	
	
	public float LOOT_OVERTAKE = 1f;
	public float LOOT_NEARMISS = 6f;
	/// <summary>
	/// Seconds the player may stay in the service lane outside a fuel section before being
	/// disqualified.
	/// </summary>
	public float PIT_TIMEOUT = 3f;
	/// <summary>
	/// Fuel gained per metre driven while refuelling in the pit.
	/// </summary>
	public float REFUEL_PER_METER = 0.05f;
	public int REFUEL_SEGMENTS = 3;
	public float REFUEL_PRESIGN_DISTANCE = 200f;
	public float zeroSlipStreamDist = 20f;
	public float fullSlipStreamDist = 5f;
	
	/// <summary>
	/// Yards per metre. Distances are stored in metres and converted with this factor for display,
	/// stats and the black-car window.
	/// </summary>
	public static float YARD = 1.09361f;
	
	[HideInInspector]
	public CarCamera carCam;
	
	[HideInInspector]    
	public eState state = eState.none;
	[HideInInspector]    
	public eGameOverReason gameOverReason = eGameOverReason.unknown;	
	/// <summary>
	/// Update compares the two milestone fields: when currentMileStone differs from prevMileStone a
	/// new lap is counted. Both start at -1, so nothing fires until the milestone is set from
	/// elsewhere.
	/// </summary>
	[HideInInspector]
	public int prevMileStone = -1;
	[HideInInspector]
	public int currentMileStone = -1;
	[HideInInspector]
	public int lap;
	/// <summary>
	/// -1 means no reward has been worked out yet. Any value of 0 or more is returned as is by
	/// later calls.
	/// </summary>
	private int actualReward = -1; // lazy evaluation;
	
	/// <summary>
	/// True while the car is reported in the service lane. Refuelling and the pit warning depend on
	/// it.
	/// </summary>
	private bool inThePit = false;
	private bool pitWarning = false;
	private float pitTimeout = 0f;
    
	/// <summary>
	/// fuelSign tells whether the fuel progress bar is shown. fuelSignWanted tells whether the car
	/// is in the pre-sign stretch before a fuel section.
	/// </summary>
	private bool fuelSign = false;
	private bool fuelSignWanted = false;
    
	private bool showNextPitDistance = false;
	
	/// <summary>
	/// Distance in metres of the end of the next fuel section. It starts at 0 and is recomputed
	/// whenever the run passes it.
	/// </summary>
	public float nextFuelPoint;
	
	private GameObject go;
	public SpawnManager spawnManager;
    
	public GameObject playerCarPrefab;
    
	[Range(0.0f, 1.0f)]
	public float playerEngineLevel;
    
	[Range(0.0f, 1.0f)]
	public float playerTurningLevel;
    
	[Range(0.0f, 1.0f)]
	public float playerPistonCapacity;
    
	public LaneSetup serviceLane;
    
	public List<LaneSetup> racingLanes;
    
	[HideInInspector]
	public CommonStats raceStats;
    
	public GameObject slipStreamPrefab;
    
	[Range(0.0f, 1.0f)]
	public float slipStreamFuelSave = 0f;
    
	public float currentMultiplier;
	/// <summary>
	/// This field stores all lanes: the service lane first, followed by the racing lanes.
	/// </summary>
	[HideInInspector]
	public List<LaneSetup> allLanes ;
    
	/// <summary>
	/// Panel whose ProgressBarWithArrows children the pit and fuel bars use. Index 0 is the pit
	/// warning bar and index 1 is the fuel sign bar.
	/// </summary>
	private GameObject _activeGUI;

	public GameObject spawnManagerPrefab;

	public SlipStreamEffectManager slipstreamManager;

	/// <summary>
	/// Order matters here: lanes, profile data and the car must exist before the camera, opponent
	/// prefab and spawn manager are set up.
	/// </summary>
	void Awake ()
	{
		
		// First instance wins. A second GameMode keeps running but does not replace the static
		// reference.
		if (instance == null) {
			instance = this;
		}
		
		if (roadGenerator == null)
			roadGenerator = GameComponents.Instance.roadGenerator;
		
		raceStats = new SurvivalStats();
		
		// The service lane goes first, at index 0, followed by the racing lanes in inspector
		// order.
		allLanes = new List<LaneSetup>(1 + racingLanes.Count);
		allLanes.Add (serviceLane);
		allLanes.AddRange (racingLanes);


		nightRaceConfig.nightRace = Profile.Instance.data.nightRace.nightRace;
		// In a night race every lane burns no gas.
		if(nightRaceConfig.nightRace) {
			foreach(LaneSetup setup in allLanes) {
				setup.gasConsumption = 0f;
			}
		}
		
		if(Profile.Instance != null && Profile.Instance.selectedCar != null)
		{
			playerCarPrefab = Profile.Instance.selectedCar;
		}
		
		if(Profile.Instance.selectedPlayerCarTuning != null) {
			playerEngineLevel = Profile.Instance.selectedPlayerCarTuning.engineLevel;
			playerTurningLevel = Profile.Instance.selectedPlayerCarTuning.RunningLevel;
			playerPistonCapacity = Profile.Instance.selectedPlayerCarTuning.bodyLevel;
		}
		
		// The car is parented under this object and placed on the first racing lane, 10 units
		// forward.
		go = Instantiate(playerCarPrefab) as GameObject;
		go.transform.parent = gameObject.transform;
		go.transform.position = new Vector3(racingLanes[0].position, 0f, 10f);
		car = go.GetComponent<CarPhysics>();
		carRenderers = go.GetComponentsInChildren<Renderer>();
		carcontrol = go.GetComponent<CarControl>();
		carwear = go.GetComponent<CarWear>();
		
		CarTuning ct = go.GetComponent<CarTuning>();
		// Applies the saved paint job as two textures (the name, and the name plus "_Alpha") and
		// the colour chosen for that paint job, all on the body renderer's material.
		if (Profile.Instance.selectedPlayerCarTuning != null) {
			(go.transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer> ()).material.SetTexture("_VinylTex", Resources.Load<Texture>(ct.selectablePaint [Profile.Instance.selectedPlayerCarTuning.selected_paint_job]));
			(go.transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer> ()).material.SetTexture("_VinylTexInt", Resources.Load<Texture>(ct.selectablePaint [Profile.Instance.selectedPlayerCarTuning.selected_paint_job] + "_Alpha"));
			(go.transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>()).material.SetColor("_Color", ct.carColors[Profile.Instance.selectedPlayerCarTuning.selected_colors[Profile.Instance.selectedPlayerCarTuning.selected_paint_job]]);
		}
		if(nightRaceConfig.nightRace) {
			carwear.pistonState = carwear.pistonCapacity = 1;
		} else {
			// Piston capacity is interpolated between stock and tuned by bodyLevel. Example: stock
			// 3, tuned 5 and bodyLevel 0.5 give (int)(3 + 2 * 0.5) = 4. Night races always give a
			// capacity of 1.
			carwear.pistonState = carwear.pistonCapacity = (int) (ct.Stock.maxPistonCapacity + (ct.Tuned.maxPistonCapacity - ct.Stock.maxPistonCapacity) * ct.bodyLevel);
		}
		
		
		// The main camera must carry a CarCamera; it follows the new car from here on.
		carCam = Camera.main.GetComponent<CarCamera>();
		carCam.SetCar(car.gameObject);
		car.enableCatchUp();
		setEnemyCar();
		GameObject newSpawnManager = Instantiate(spawnManagerPrefab) as GameObject;
		spawnManager = newSpawnManager.GetComponent<SpawnManager>();
		spawnManager.transform.parent = transform;

		slipstreamManager = gameObject.AddComponent<SlipStreamEffectManager>();
		
		MissionContainer.Init ();
		
		currentMultiplier = Profile.Instance.comboMultiplier;
        

		myRecordBeaten = false;
	}
	
	
	/// <summary>
	/// Returns the config only while the run is inside its yard window, else null, so callers must
	/// check for null.
	/// </summary>
	public BlackCarConfiguration GetBlackCarConfig(){
		if (blackCarConfig.GoodConfig()) {
			return blackCarConfig;
		}
		return null;
	}
	
	public void ShowNearmissGUI()
	{
		IngameGUI.Instance.ShowNearMissGUI();
	}

	/// <summary>
	/// Restores the pistons to full capacity whatever value is passed.
	/// </summary>
	public void recoverDamage(float f)
	{
		carwear.pistonState = carwear.pistonCapacity;
	}
	
	/// <summary>
	/// Destroys the spawn manager and drops the loaded opponent and vinyl assets. The static
	/// instance is cleared only if it points to this object.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(spawnManager.gameObject);
		spawnManager = null;
		
		forgetEnemyCar();
		
		if(Instance == this)
		{
			Instance = null;
		}
	}
    
	public static int nightRaceEntryCost = 0; 
	public static int[] upgradeCosts = new int[] {350, 800, 1800, 3500};
    
	public static Loot LOOT_PER_MILESTONE = new Loot(1f, 1f);
	
	/// <summary>
	/// Lazily finds a GameMode in the scene when none has registered yet. This may return null if
	/// the scene has none.
	/// </summary>
	public static GameMode Instance 
	{ 
		get
        {
			if( instance == null )
			{
				instance = (GameMode) FindObjectOfType(typeof(GameMode));
			}

			return instance; 
		}
		set 
		{
			instance = value; 
		}
	}

	public NightRaceConfiguration nightRaceConfig;
	
	/// <summary>
	/// Each read builds a fresh localized array. On the checked platform type the key with " ATV"
	/// appended is tried first, and the plain key is used if that lookup gives null or text still
	/// containing " ATV".
	/// </summary>
	public string [] totaledHints {
		get {
			int len = totaledHints_.Length;
			string [] ret = new string [len];
			for( int i=0; i!=len; ++i )
			{
				string hint = null;
				if( PlatformChecker.PlatformType == PlatformTypes.Amazon )
				{
					hint = Localization.Get(totaledHints_[i]+" ATV");
				}
				if( hint == null || hint.Contains(" ATV") )
				{
					hint = Localization.Get(totaledHints_[i]);
				}
				ret[i] = hint;
			}
			return ret;
		}
	}
	
	public string [] outOfFuelHints {
		get {
			int len = outOfFuelHints_.Length;
			string [] ret = new string [len];
			for( int i=0; i!=len; ++i )
			{
				string hint = null;
				if( PlatformChecker.PlatformType == PlatformTypes.Amazon )
				{
					hint = Localization.Get(outOfFuelHints_[i]+" ATV");
				}
				if( hint == null || hint.Contains(" ATV") )
				{
					hint = Localization.Get(outOfFuelHints_[i]);
				}
				ret[i] = hint;
			}
			return ret;
		}
	}
	
	public string [] disqualifiedHints {
		get {
			int len = disqualifiedHints_.Length;
			string [] ret = new string [len];
			for( int i=0; i!=len; ++i )
			{
				string hint = null;
				if( PlatformChecker.PlatformType == PlatformTypes.Amazon )
				{
					hint = Localization.Get(disqualifiedHints_[i]+" ATV");
				}
				if( hint == null || hint.Contains(" ATV") )
				{
					hint = Localization.Get(disqualifiedHints_[i]);
				}
				ret[i] = hint;
			}
			return ret;
		}
	}
	
	/// <summary>
	/// Finished hints have no platform variant and are looked up by their plain keys only.
	/// </summary>
	public string [] finishedHints {
		get {
			int len = finishedHints_.Length;
			string [] ret = new string [len];
			for( int i=0; i!=len; ++i )
			{
				ret[i] = Localization.Get(finishedHints_[i]);
			}
			return ret;
		}
	}
	
	public string[] totaledHints_;
	
	public string[] outOfFuelHints_;
	
	public string[] disqualifiedHints_;
	
	public string[] finishedHints_;
	private FinishedGUI finishedGUI;
	
	private FuelAnim fuelAnim;
	
	
	/// <summary>
	/// Start runs after every Awake, so the UI panels found here already exist.
	/// </summary>
	public void Start ()
	{
		fuelAnim = GameUIPanels.GetPanel(PanelName.Ingame_Panel).GetComponentInChildren<FuelAnim>();
		finishedGUI = GameUIPanels.GetPanel( PanelName.Finish_Panel ).transform.FindChild( "Finished Widget" ).GetComponent<FinishedGUI>();
		
		if( Profile.Instance.selectedPlayerCarTuning != null )
		{
			FlurryAndroid.logEvent("gamestart_withcar_"+Profile.Instance.selectedPlayerCarTuning.carID);
			FlurryAndroid.logEvent("playtime_withcar_"+Profile.Instance.selectedPlayerCarTuning.carID,true);
		}
		
		// LOOT_PER_MILESTONE is static, so it is reset here to this run's starting multiplier.
		LOOT_PER_MILESTONE.Set(currentMultiplier, currentMultiplier);
		
		
		// fire off intro on state set
		ChangeState(eState.intro);
		
		// Drops every car-class prefab reference so the asset unload below can release them.
		if( !object.ReferenceEquals(CarClasses.Instance, null) )
		{
			for( int i=0; i != CarClasses.Instance.carClasses.Count; ++i )
			{
				CarClass c = CarClasses.Instance.carClasses[i];
				for( int j=0; j!= c.carPrefabs.Count; ++j )
				{
					c.carPrefabs[j] = null;
				}
			}
		}
		
		SwitchTheme ();
		
		Resources.UnloadUnusedAssets(); // to release reference of unused prefabs
	}

	private float lastFuelIconTime;
	public float fuelIconPeriod = 0.8f;
	private bool myRecordBeaten = false;
	
	/// <summary>
	/// Pays gold only for overtakes beyond those already counted today, then stores the new count.
	/// Example: 4 counted earlier, 10 now, 3 gold each gives 18. If 10 meets the tier's car count,
	/// the reward doubles to 36. Later calls return the cached value.
	/// </summary>
	public int GetNightraceReward() {
		if(actualReward > -1) return actualReward;
		int previouslyCheckedInOvertakes = Profile.Instance.data.nightRace.overtakesToday;
		int results = raceStats.overtakes;
		int reward = 0;
		if(results > previouslyCheckedInOvertakes) {
			actualReward = reward = (results - previouslyCheckedInOvertakes) * nightRaceConfig.goldPerOvertakes;
			Profile.Instance.data.nightRace.overtakesToday = results;
		}

		// When the run added no new overtakes, reward stays 0 even if the threshold is met.
		int maxOvertakes = Instance.nightRaceConfig.numberOfCars[TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning)];
		if(results >= maxOvertakes)
		{
			actualReward = reward = reward * 2;
		}
		return reward;
	}
	
	/// <summary>
	/// Night races paint every camera background with the configured clear colour. The
	/// ThemeSwitcher is then set to Night or Day, and a ThemeSwitcher must exist in the scene.
	/// </summary>
	private void SwitchTheme() {
		if(nightRaceConfig.nightRace) {
			// switching camera clear colors
			Camera[] cams = FindObjectsOfType<Camera>();
			foreach(Camera cam in cams) {
				cam.backgroundColor = nightRaceConfig.cameraClearColor;
			}
		}

		ThemeSwitcher switcher = FindObjectOfType<ThemeSwitcher>();
		if(nightRaceConfig.nightRace) {
			switcher.SwitchTheme(ThemeSwitcher.Theme.Night);
		} else {
			switcher.SwitchTheme(ThemeSwitcher.Theme.Day);
		}
	}
	
	/// <summary>
	/// Runs the per-step physics once per rendered frame from Update instead of on the fixed
	/// timestep: enemies first, then the player.
	/// </summary>
	void NotFixedUpdate()
	{
		for( int i=0; i!= spawnManager.enemies.Count; ++i )
		{
			spawnManager.enemies[i].Physics_FixedUpdate();
		}
		car.Physics_FixedUpdate();
	}
	
	/// <summary>
	/// Physics steps come first, so positions read below are already this frame's.
	/// </summary>
	void Update()
	{
		NotFixedUpdate();
		
		for( int i=0; i!= spawnManager.enemies.Count; ++i )
		{
			spawnManager.enemies[i].Physics_Update();
		}
		car.Physics_Update();
		
		// Each milestone change adds a lap, takes a screenshot and raises the loot multiplier
		// before the GUI shows the new lap.
		if (prevMileStone != currentMileStone) {
			lap++;
			ScreenShotCreator.Instance.CreateScreenshot(ScreenShotCreator.ScreenShotEvent.Milestone);

			_updateLootPerMilestone();
			prevMileStone = currentMileStone;

			IngameGUI.Instance.ShowMileStoneGUI(lap);
		}
		
		switch(state)
		{
		case eState.ingame:
			// distance tracking
			float distDiff = (CarPos.z - lastCarPos.z);
			// A smaller z means the world was shifted back. Adding WORLD_SHIFT restores the true
			// forward step, so distance keeps growing.
			if (CarPos.z < lastCarPos.z)
			{
				distDiff += RoadGenerator.WORLD_SHIFT;// just switching back around shape of world, so need to crrect
			}
			
			// Distance counts only after the first milestone has been set. The screenshot for
			// beating the saved best distance fires once per run.
			if (currentMileStone >= 0) {
				raceStats.distance += distDiff;
				
				if( !myRecordBeaten && raceStats.distance >= Profile.Data.survivalBest.distance )
				{
					ScreenShotCreator.Instance.CreateScreenshot(ScreenShotCreator.ScreenShotEvent.NewRecord);
					myRecordBeaten = true;
				}
			}
			
			raceStats.time += Time.deltaTime;
			
			// The fuel schedule runs in day races, and in night races only when fuel is enabled.
			if(!nightRaceConfig.nightRace || (nightRaceConfig.nightRace && nightRaceConfig.enableFuel)) {
				// After passing a fuel point, the next one is computed. Being still in the pit at
				// that moment starts the pit warning, because the car has left the refuel section
				// inside the service lane.
				if(nextFuelPoint < raceStats.distance) {
					nextFuelPoint = getNextFuelPoint(raceStats.distance);
					if( FuelSignArrowsController.Instance.ActiveWidget() )
					{
						FuelSignArrowsController.Instance.Hide();
					}
					if(inThePit) {
						enablePitWarning();
					}
				} else if(pitWarning && isFuelSection()) {
					disablePitWarning();
				}
			}
			if(inThePit && !pitWarning) {
				// Example: 20 m driven at 0.05 per metre adds 1 unit of fuel, capped at the tank
				// capacity. A fuel icon spawns at most once per fuelIconPeriod seconds.
				float refuel = distDiff * REFUEL_PER_METER;
				
				
				if(lastFuelIconTime + fuelIconPeriod <= Time.time)
				{
					EventIcon.createEventIcon(iconPrefabs.fuel, car.transform.position);
					lastFuelIconTime = Time.time;
				}
				
				carwear.gasTankState = Mathf.Min(carwear.gasTankState+refuel, carwear.gasTankCapacity);
			}

			// check fuel animation 
			if( fuelAnim == null )
				fuelAnim = GameUIPanels.GetPanel(PanelName.Ingame_Panel).GetComponentInChildren<FuelAnim>();
			// handle next pit distance
			float nextPitDistance = nextFuelPoint - raceStats.distance;
			// Length of the refuel section before nextFuelPoint: REFUEL_SEGMENTS road pieces.
			float showNextPitDistanceDistance = REFUEL_SEGMENTS * RoadGenerator.ROAD_LENGTH;
			if (!showNextPitDistance) {
				// The countdown appears once the section is closer than showPitDistanceBeforePit
				// but not yet reached.
				if( nextFuelPoint > 0 && raceStats.distance > 0 && nextPitDistance < showPitDistanceBeforePit && nextPitDistance > showNextPitDistanceDistance) {
					fuelAnim.ShowNextPitDistance();
					showNextPitDistance = true;
				}
			} else {
				// Shows the yards left until the refuel section starts, not until the fuel point,
				// clamped at 0. It hides once the car is inside the section.
				int nextPitDistanceAdjusted = Mathf.RoundToInt((nextPitDistance - showNextPitDistanceDistance) * YARD);

				if(nextPitDistanceAdjusted < 0) {
					nextPitDistanceAdjusted = 0;
				}

				fuelAnim.SetNextPitDistnace( nextPitDistanceAdjusted.ToString());
				
				if(nextPitDistance < showNextPitDistanceDistance) {
					fuelAnim.HideNextPitDistance();
					showNextPitDistance = false;
				}
			}
			
			if (nextAnnouncement < Time.time) {
				// The next announcement comes after a random 1 to 2 times sfxAnnouncementDelay, so
				// 10 to 20 s with the default.
				nextAnnouncement = Time.time + sfxAnnouncementDelay + sfxAnnouncementDelay*UnityEngine.Random.value;
				SoundManager.Play("game announcement");
			}
			
			// The pit timer counts down only while warned. At zero the run ends as disqualified
			// and the bar shows the remaining fraction.
			if (pitWarning) { 
				pitTimeout -= Time.deltaTime;
				if (pitTimeout < 0) {
					GameOver(eGameOverReason.PitLane);
				}
				
				ProgressBarWithArrows bar = null;
				if(_activeGUI != null)
				{
					bar = _activeGUI.GetComponentInChildren<ProgressBarWithArrows>();
				}
				
				if (bar)
					bar.SetValue(pitTimeout / PIT_TIMEOUT);
			}
			
			// The pre-sign stretch is the REFUEL_PRESIGN_DISTANCE metres just before the refuel
			// section begins.
			var refuelStart = nextFuelPoint - REFUEL_SEGMENTS*RoadGenerator.ROAD_LENGTH;
			var presignStart = refuelStart - REFUEL_PRESIGN_DISTANCE;
			
			if (raceStats.distance > presignStart && raceStats.distance < refuelStart) {
				
				fuelSignWanted = true;
				showFuelSign();
				
				if (fuelSign) {
					// The fuel sign bar fills from 1 down to 0 as the car nears the section start.
					ProgressBarWithArrows pbwa = _activeGUI.GetComponentsInChildren<ProgressBarWithArrows>(true)[1];
					pbwa.SetValue((refuelStart-raceStats.distance)/REFUEL_PRESIGN_DISTANCE);
				}
				
			} else {
				fuelSignWanted = false;
				hideFuelSign();
			}
			
			if(!nightRaceConfig.nightRace) {
				// add repair items if there is no repair item random creation while out of fuel sign is open or fuel point
				addRepairItem();
			}
			
			break;
		}
		
		lastCarPos=CarPos;
	}
	
	
	/// <summary>
	/// Fades out the reason widget and switches the finish panel to its main widget, then refreshes
	/// it. The mission-done banner shows when any of the first three missions has reached
	/// completion.
	/// </summary>
	public void thingsToDoWhenResultComes(){
		
		TweenAlpha.Begin(GameUIPanels.GetWitget(GameUIPanels.GetPanel( PanelName.Finish_Panel), "FinishReason Widget" ).gameObject, 0.5f, 0);
		GameUIPanels.GetMainWitget( GameUIPanels.GetPanel( PanelName.Finish_Panel ) ).gameObject.SetActive( true );
		_activeGUI = GameUIPanels.GetMainWitget( GameUIPanels.GetPanel( PanelName.Finish_Panel ) ).gameObject;
		
		finishedGUI.RefreshGUI();
		
		float criteria = 0.99999f;
		
		// 0.99999 treats progress that is only a float's rounding error below 1 as done. At least
		// three current missions must exist.
		if (MissionContainer.currentMissions[0].Progress() > criteria ||
		    MissionContainer.currentMissions[1].Progress() > criteria ||
		    MissionContainer.currentMissions[2].Progress() > criteria )
		{
			finishedGUI.SetMissionDoneGUI();
		}
		
		finishedGUI.ComeIn();
		
		TVCamera.Instance.StartCinematicCamera( TVCameraType.results );
	}
	
	/// <summary>
	/// Spawns repair items at random times, but not near a fuel stop.
	/// </summary>
	void addRepairItem()
	{
		float closePadding = 200; // edge to edge - buffer that ignores a repair
		float repairTreshold = 600; // pre fuelpoint, enable repair or not
		
		// Example with nextFuelPoint 6300 and a section of length L: no repairs from 6300 - L -
		// 600 up to 6500.
		if( nextFuelPoint - REFUEL_SEGMENTS*RoadGenerator.ROAD_LENGTH - repairTreshold <= raceStats.distance &&
		    raceStats.distance < nextFuelPoint + closePadding )
		{
			return;
		}
		
		// The timer starts at 0, so the first expiry only schedules the next time and spawns
		// nothing.
		bool first = (nextRepairLootTime == 0f);
		
		if (nextRepairLootTime < Time.time)
		{
			// The next repair comes after secondsForRepair/2 plus up to secondsForRepair, so 20 to
			// 60 s with the default 40.
			nextRepairLootTime = Time.time + secondsForRepair/2.0f + UnityEngine.Random.value * secondsForRepair;
			// we skip creating the first, cause many loots will be created at the same place
			if (!first) SpawnManager.Instance.createRepair();
		}
	}
	
	/// <summary>
	/// Steps through the accelerating schedule until it passes from. With defaults, the points are
	/// 3300, 6300, 9900 and 14100. From 5000 this returns 6300, and from exactly 6300 it returns
	/// 9900.
	/// </summary>
	public float getNextFuelPoint(float from)
	{
		float nfp = fuelFirst;
		float inc = fuelIncrement;
		
		while (nfp <= from)
		{
			nfp += inc;
			inc += fuelAccelerate;
		}
		
		return nfp;
	}
	
	public Vector3 CarPos {
		get {
			return car.transform.position;
		}
	}
	
	/// <summary>
	/// Each milestone after the first adds 1 to the multiplier, capped at 5. The static loot factor
	/// is then updated.
	/// </summary>
	private void _updateLootPerMilestone()
	{
		if( currentMileStone > 0 )
		{
			currentMultiplier += 1f;
		}
        
		if(currentMultiplier >= 5f)
			currentMultiplier = 5f;

		float m = currentMultiplier;
		LOOT_PER_MILESTONE.Set(m, m);
	}
	
	/// <summary>
	/// Entry actions run only on a real change of state, so repeating the same state does nothing.
	/// </summary>
	public void ChangeState(eState st)
	{
		
		if (state != st)
		{
			state = st;
			switch (state)
			{
			case eState.intro:
				SoundManager.Play("music game loop");
				SoundManager.Play("game ambient loop");
			
				carCam.ChangeState( CarCamera.eState.intro );
				car.InstantSpeed(car.topSpeed);
				GameUIPanels.GetPanel(PanelName.Intro_Panel).gameObject.SetActive(true);
				_activeGUI = GameUIPanels.GetPanel(PanelName.Intro_Panel).gameObject;
				break;
			case eState.ingame:
				carCam.ChangeState( CarCamera.eState.drive );
				GameUIPanels.GetPanel(PanelName.Intro_Panel).gameObject.SetActive(false);
				GameUIPanels.GetPanel(PanelName.Ingame_Panel).gameObject.SetActive(true);
				IngameGUI.Instance.StartGuiAnimations();
				GameUIPanels.GetPanel(PanelName.Pause_Panel).gameObject.SetActive(true);
				_activeGUI = GameUIPanels.GetPanel(PanelName.Ingame_Panel).gameObject;
				break;
			case eState.outro:
				SoundManager.Stop("game ambient loop");
			
				carCam.ChangeState( CarCamera.eState.outro );
				IngameGUI.Instance.GoOut();

				_activeGUI = null;
				
				TVCamera.Instance.StartCinematicCamera( TVCameraType.outro );
				
				Logger.Log("Show EndRace");
				GameUIPanels.GetWitget(GameUIPanels.GetPanel( PanelName.Finish_Panel ), "FinishReason Widget").gameObject.SetActive( true );
				EndRaceGUI endRaceGUI = GameUIPanels.GetWitget(GameUIPanels.GetPanel( PanelName.Finish_Panel ), "FinishReason Widget").GetComponent<EndRaceGUI>();
				
				// Player input is cut and drag lowered, so the car coasts during the outro.
				carcontrol.enabled = false;
				
				car.rigidbody.drag = 0.5f;
				
				// Disable car animator unless the race was finished.
				if (gameOverReason != eGameOverReason.Finished)
				{
					car.transform.FindChild("Racecar_A").GetComponent<Animator>().enabled = false;
				}
				
				switch (gameOverReason)
				{
				case eGameOverReason.Gas:
					// Random.Range with ints excludes the upper bound, so any hint index is valid.
					// The property is read twice, so the array is built twice.
					endRaceGUI.SetReason( EndRaceGUI.GameFinishReason.Fuel, outOfFuelHints[UnityEngine.Random.Range(0, outOfFuelHints.Length)]);
					break;
				case eGameOverReason.Piston:
					
					// On a crash an opponent is thrown in, a collision sound plays, and a large
					// yaw torque on a heavier body spins the car.
					StartCoroutine( ThrowSomeCarsIn() );
					
					car.carSound.OnCollision(CarSound.eCollisionKind.flyAway);
					car.rigidbody.AddTorque(0.0f, 1e7f, 0.0f);
					car.rigidbody.mass = 1000f;
					
					endRaceGUI.SetReason( EndRaceGUI.GameFinishReason.Crash, totaledHints[UnityEngine.Random.Range(0, totaledHints.Length)]);
					break;
				case eGameOverReason.PitLane:
					endRaceGUI.SetReason( EndRaceGUI.GameFinishReason.Disq, disqualifiedHints[UnityEngine.Random.Range(0, disqualifiedHints.Length)]);
					break;
				// A finished race keeps the animator running and lets the car roll on with no drag
				// and no rotation.
				case eGameOverReason.Finished:
					endRaceGUI.SetReason( EndRaceGUI.GameFinishReason.Finished, finishedHints[UnityEngine.Random.Range(0, finishedHints.Length)]);
					car.victoryLap = true;
					
					car.rigidbody.drag = 0;
					car.rigidbody.angularDrag = 0;
					car.rigidbody.freezeRotation = true;
					
					break;
				}
				
				
				TweenAlpha.Begin(GameUIPanels.GetWitget(GameUIPanels.GetPanel( PanelName.Finish_Panel), "FinishReason Widget" ).gameObject, 0.5f, 1);
				
				if(GameUIPanels.ActualScene == SceneType.Game_Night) {
					SurvivalStats nightRaceStats = Instance.raceStats as SurvivalStats;
					int ticketNum = Instance.nightRaceConfig.numberOfCars[TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning)];
					// Overtakes as a percentage of the tier's car count. Example: 6 of 8 gives 75.
					// Only runs under 100 are logged as failed.
					int ratio = Mathf.RoundToInt(Mathf.InverseLerp(0f, ticketNum, nightRaceStats.overtakes) * 100);
					if(ratio < 100) {
						Dictionary<string, string> data = new Dictionary<string, string>();
						data.Add("PERCENT", ratio.ToString());
						float gold = Profile.Instance.data.currentGold;
						// Gold is rounded down to hundreds for the event. Example: 1234 becomes
						// 1200.
						data.Add("GOLD", ((int)gold - gold % 100).ToString());
						FlurryEventManager.LogEvent("NIGHT_RACE_FAILED", data);
					}
				}
				break;
			// Endgame only releases the GUI reference and input. The outro effects are left in
			// place.
			case eState.endgame:
				_activeGUI = null;
				
				carcontrol.enabled = false;
				break;
			}
		}
	}
	

	/// <summary>
	/// Cars spawned for the crash outro. TransportOutroCar moves them along with world shifts.
	/// </summary>
	public LinkedList<GameObject> outroCars = new LinkedList<GameObject>(); 
	IEnumerator ThrowSomeCarsIn()
	{
		// Spawns the opponent 5 units above and 40 behind the player, turned 90 degrees about y,
		// with its control disabled.
		Vector3 origin = new Vector3(car.trans.position.x, car.trans.position.y+5.0f, car.trans.position.z-40.0f);
		GameObject outroCar = Instantiate(Instance.itemPrefabs.opponent, origin, Quaternion.Euler(0,90,0)) as GameObject;
		
		outroCar.GetComponent<CarControl>().enabled = false;
		outroCars.AddLast( outroCar );
		// The velocity is set one frame later. Then it moves forward at the traffic speed of the
		// player's lane while spinning about x.
		yield return null; // one update delay
		Rigidbody rb = outroCar.GetComponent<CarPhysics>().GetComponent<Rigidbody>();
		
		float speed = SpawnManager.Instance.getTrafficSpeed(car.carControl.currentLane);

		rb.velocity = new Vector3(0.0f, 0.0f, speed);
		rb.angularVelocity = new Vector3(10.0f, 0, 0);
	}
	
	/// <summary>
	/// Subtracts the same world shift applied to the road, so the outro cars keep their place
	/// relative to the scene.
	/// </summary>
	public void TransportOutroCar( Vector3 shift )
	{
		foreach( GameObject car in outroCars )
		{
			car.transform.position -= shift;
		}
	}
	
	public bool isEndGame()
	{
		return state == eState.outro || state == eState.endgame;
	}
	
	public void GameOver(eGameOverReason reason)
	{
		// Only the first call in the ingame state does anything. ChangeState(outro) below leaves
		// ingame, so later calls return here.
		if (state != eState.ingame) return; // to prevent multiple calls
		
		if( !object.ReferenceEquals(car.dragAffect, null) )
		{
			car.dragAffect.gameObject.SetActive(false);
		}
		
		gameOverReason = reason;
		// Coins are floored before they are added to profile totals and reported.
		raceStats.coins = Mathf.Floor(raceStats.coins);
		
		// The run is folded into the survival totals and bests, then into the global totals.
		_GameOver_Survival(ref Profile.Data.survival, ref Profile.Data.survivalBest);
		_GameOver_Global(ref Profile.Data.total);
		
		// With no player car tuning selected, as the start allows, the per-car statistics and
		// their analytics are skipped.
		if( Profile.Instance.selectedPlayerCarTuning != null )
		{
			Profile.Instance.selectedPlayerCarTuning.race_counter++;
			Profile.Instance.selectedPlayerCarTuning.total_distance += (int)(raceStats.distance * YARD);
			Profile.Instance.selectedPlayerCarTuning.total_race_time += raceStats.time;
		}
		
		MissionContainer.UpdateMissions(false); // force update for mission container
		
		if( Profile.Instance.selectedPlayerCarTuning != null )
		{
			Dictionary<string, string> gameEndEvent = new Dictionary<string, string>();
			float fixedDist = raceStats.distance*YARD;
			// Distance is sent in yards, rounded down to thousands. Example: 2345.6 m is about
			// 2565 yd, which is sent as 2000.
			gameEndEvent.Add("distance", ((int)(fixedDist - fixedDist % 1000)).ToString());
			gameEndEvent.Add("money", raceStats.coins.ToString());
			gameEndEvent.Add("race_counter", Profile.Instance.selectedPlayerCarTuning.race_counter.ToString());
			float totalDist = Profile.Instance.selectedPlayerCarTuning.total_distance;
			gameEndEvent.Add("total_distance", ((int)(totalDist - totalDist % 1000)).ToString());
			gameEndEvent.Add("total_race_time", Profile.Instance.selectedPlayerCarTuning.total_race_time.ToString());
			
			FlurryAndroid.endTimedEvent("playtime_withcar_"+Profile.Instance.selectedPlayerCarTuning.carID);
			FlurryAndroid.logEvent("gameend_withcar_"+Profile.Instance.selectedPlayerCarTuning.carID,gameEndEvent);
		}
		
		
		Profile.Instance.data.total.races++;
		
		if(nightRaceConfig.nightRace) {
			DailyEventController.Instance.RegisterNightRaceEnd(reason == eGameOverReason.Finished);
		}
		
		// The profile is saved after all counters are updated and before social data is sent.
		Profile.Save();
		
		// The last argument is the car ID divided by 10, minus 1. For example, ID 23 gives 1.
		Profile.Instance.social.UpdateSocialData(
			raceStats.distance*YARD,
			raceStats.coins,
			Profile.Instance.data.totalGold,
			car.transform.GetComponent<CarTuning>().ID / 10 - 1);
		
		Profile.Instance.UpdateAchievements();
		
		UpdateRaceConditionsForMissions();
		// Mission flags are refreshed while the state is still ingame, and only then does the
		// outro begin. Enemy car assets are released afterward.
		ChangeState(eState.outro);

		Instance.forgetEnemyCar();

		StartCoroutine( ScreenShotCreator.Instance.CreateScreenshotAfrer(ScreenShotCreator.ScreenShotEvent.GameOver, 1f) );
		GameUIPanels.GetMainWitget( GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel) ).gameObject.SetActive( false );
		GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel).gameObject.SetActive(false);
		// All looping alarm and refuel sounds stop, and their flags are cleared, so no later
		// toggle tries to stop them again.
		SoundManager.Stop( "game fuel alarm loop" );    
		isRefuelSound = false;
		SoundManager.Stop( "refuel sound loop" );
		gameAlertSound = false;
		SoundManager.Stop( "game alert loop" );
	}
	
	/// <summary>
	/// With bonus reset to 0, the coin multiplication leaves the coins unchanged. Each best field
	/// keeps its own maximum, so the bests can come from different runs.
	/// </summary>
	void _GameOver_Survival(ref SurvivalStats survival, ref SurvivalStats best)
	{
		SurvivalStats srv = (raceStats as SurvivalStats);
		survival.bonus = 0;
		srv.coins *= 1 + survival.bonus;
		survival.overtakes += srv.overtakes;
		survival.distance += srv.distance;
		survival.coins += srv.coins;
		
		best.time = Mathf.Max(best.time, srv.time);
		best.overtakes = Mathf.Max(best.overtakes, srv.overtakes);
		best.distance = Mathf.Max(best.distance, srv.distance);
		best.coins = Mathf.Max(best.coins, srv.coins);	
	}
	
	/// <summary>
	/// Adds this run's time, overtakes, distance and coins to the all-time totals.
	/// </summary>
	void _GameOver_Global(ref CommonStats total)
	{
		total.time += raceStats.time;
		total.overtakes += raceStats.overtakes;
		total.distance += raceStats.distance;
		total.coins += raceStats.coins;
	}
	
	/// <summary>
	/// True inside the refuel section: from REFUEL_SEGMENTS road lengths before nextFuelPoint, up
	/// to but not including it. It is always false in a night race without fuel.
	/// </summary>
	public bool isFuelSection(float distance)
	{
		if(nightRaceConfig.nightRace && !nightRaceConfig.enableFuel) return false;
		return distance >= nextFuelPoint - REFUEL_SEGMENTS*RoadGenerator.ROAD_LENGTH && 
			distance < nextFuelPoint;
	}

	private bool fuelSectionPlayed;
	private bool gameAlertSound;
	private bool isRefuelSound;
	private bool newFuelSign;
	
	/// <summary>
	/// Called on service-lane entry and exit. It only reacts to changes, and only while ingame.
	/// </summary>
	public void carIsInTheServiceLane( bool itis )
	{
		if (state != eState.ingame) return;
		
		if (itis)
		{
			if(!inThePit) {
				inThePit = true;
				
				// Entering outside a fuel section starts the disqualification countdown. Inside a
				// section it just refuels.
				if(!isFuelSection()) {
					enablePitWarning();
				}
			}
		}
		else
		{
			if(inThePit) {
				inThePit = false;
				
				disablePitWarning();
			}
		}
	}
	
	/// <summary>
	/// Checks the night-race rule, then the refuel section at the run's current distance.
	/// </summary>
	public bool isFuelSection()
	{
		if(nightRaceConfig.nightRace && !nightRaceConfig.enableFuel) return false;
		
		return isFuelSection(raceStats.distance);
	}
	
	/// <summary>
	/// Hides the fuel sign first, since both bars cannot show together. It then shows bar 0, resets
	/// the timer to PIT_TIMEOUT and starts the alert loop once.
	/// </summary>
	private void enablePitWarning()
	{
		if(state != eState.ingame)
			return;
		
		hideFuelSign();
		
		var pbwa = _activeGUI.GetComponentsInChildren<ProgressBarWithArrows>(true)[0];
		pbwa.Show();
		
		pitTimeout = PIT_TIMEOUT;
		
		if(!gameAlertSound)
		{
			gameAlertSound = true;
			SoundManager.Play("game alert loop");
		}
		
		if( FuelSignArrowsController.Instance.ActiveWidget() )
			FuelSignArrowsController.Instance.Hide();
		
		pitWarning = true;
	}
	
	/// <summary>
	/// After the warning clears, the fuel sign may come back if the car is still in the pre-sign
	/// stretch.
	/// </summary>
	private void disablePitWarning() {
		if(state != eState.ingame)
			return;
		
		var pbwa = _activeGUI.GetComponentsInChildren<ProgressBarWithArrows>(true)[0];
		pbwa.Hide();
		
		if(gameAlertSound)
		{
			gameAlertSound = false;
			SoundManager.Stop( "game alert loop" );
		}
		
		pitWarning = false;
		
		showFuelSign();
	}

	/// <summary>
	/// Shows bar 1 and starts the alarm loop only when the sign is wanted, not shown yet, and no
	/// pit warning is active.
	/// </summary>
	private void showFuelSign() {

		if(state != eState.ingame)
			return;

		var pbwa = _activeGUI.GetComponentsInChildren<ProgressBarWithArrows>(true)[1];
		
		if (fuelSignWanted && !fuelSign && !pitWarning) {
			fuelSign = true;
			SoundManager.Play( "game fuel alarm loop" );
			pbwa.Show();
		}
	}
	
	/// <summary>
	/// Hiding a shown sign switches to the arrow widget if it is not already active. It also arms
	/// newFuelSign, so the next pit entry can be counted.
	/// </summary>
	private void hideFuelSign() {
		
		if(state != eState.ingame)
			return;
		
		var pbwa = _activeGUI.GetComponentsInChildren<ProgressBarWithArrows>(true)[1];
		
		if (fuelSign) {
			fuelSign = false;
			pbwa.Hide();
			if( ! FuelSignArrowsController.Instance.ActiveWidget() )
			{
				FuelSignArrowsController.Instance.Show();
				SoundManager.Stop( "game fuel alarm loop" );
			}
			newFuelSign = true;
		}
	}
	
	/// <summary>
	/// Works on a copy, so the caller's loot is unchanged. The copy is combined with the current
	/// milestone factor through Cross and then granted.
	/// </summary>
	public void giveLootByMilestone( Loot loot )
	{
		if( loot != null )
		{
			Loot converted = new Loot();
			converted.Set( loot );
			converted.Cross( LOOT_PER_MILESTONE );
			giveLoot( converted );
		}
	}
	
	
	/// <summary>
	/// Coins go to the run stats. The piston value goes to the car's lives through CarWear.
	/// </summary>
	public void giveLoot( Loot loot )
	{
		raceStats.coins += loot.coins;
		carwear.ChangeLives(loot.piston);
	}
	
	public bool canSurviveLoot( Loot loot )
	{
		return carwear.canSurviveLoot(loot.piston);
	}
	
	/// <summary>
	/// The player car's ID divided by 10 picks the opponent prefab. For example, ID 23 gives 2,
	/// which loads the C model. Unknown groups fall back to the B model.
	/// </summary>
	public void setEnemyCar()
	{	
		CarTuning carTuning = (Profile.Instance.selectedCar.GetComponent<CarTuning>());
		switch (carTuning.ID / 10)
		{	
			case 1:
				itemPrefabs.opponent = Resources.Load<GameObject>("Racecar_B_Enemycar");
				break;
			case 2:
				itemPrefabs.opponent = Resources.Load<GameObject>("Racecar_C_Enemycar");
				break;
			case 3:
				itemPrefabs.opponent = Resources.Load<GameObject>("Racecar_A_Enemycar");
				break;
			case 4:
				itemPrefabs.opponent = Resources.Load<GameObject>("Racecar_T_Enemycar");
				break;
			case 5:
				itemPrefabs.opponent = Resources.Load<GameObject>("Racecar_I_Enemycar");
				break;
			default :
				itemPrefabs.opponent = Resources.Load<GameObject>("Racecar_B_Enemycar");
				break;
        }
		// Loads each paint texture of the player car and its "_Alpha" pair into matching lists, so
		// index i of both lists refers to the same paint.
		for (int i=0; i<carTuning.selectablePaint.Count; i++)
		{
			vinyls.Add(Resources.Load<Texture>( carTuning.selectablePaint[i] ));
			vinyls_alpha.Add( Resources.Load<Texture>( carTuning.selectablePaint[i]+"_Alpha") );
		}
		
	}
	
	[HideInInspector]
	public List<Texture> vinyls = new List<Texture>();
	[HideInInspector]
	public List<Texture> vinyls_alpha = new List<Texture>();
    public GameObject getEnemyCar()
    {
        return itemPrefabs.opponent;
    }

	/// <summary>
	/// Drops the opponent prefab and vinyl texture references. Both OnDestroy and GameOver call
	/// this.
	/// </summary>
	public void forgetEnemyCar()
	{
		itemPrefabs.opponent = null;
		vinyls.Clear();
		vinyls_alpha.Clear();
	}
	
	void LateUpdate()
	{
		// Mission conditions are refreshed after every Update while racing.
		if ( state == eState.ingame )
			UpdateRaceConditionsForMissions();
	}
	
	/// <summary>
	/// Lane index 0 together with the refuel section decides the three lane-related mission flags.
	/// </summary>
	private void UpdateRaceConditionsForMissions()
	{
		bool isFuelArea = isFuelSection();
		
		MissionContainer.UpdateFlag( eMissionCondition.on_the_red_line, ( carcontrol.currentLane == 0 && !isFuelArea ));
		MissionContainer.UpdateFlag( eMissionCondition.not_using_red_line, ( carcontrol.currentLane != 0 || isFuelArea ));
		MissionContainer.UpdateFlag( eMissionCondition.no_pit_usage, !(carcontrol.currentLane==0 && isFuelArea));
		
		// Pit use is counted at most once per visit, and only after a fuel sign has been hidden
		// since the last count.
		if (!fuelSectionPlayed && isFuelArea && carcontrol.currentLane == 0)
		{
			if( FuelSignArrowsController.Instance.ActiveWidget() )
				FuelSignArrowsController.Instance.Hide();
			if(newFuelSign) {
				newFuelSign = false;
				fuelSectionPlayed = true;
				raceStats.pit_lane_used ++;
			}
		}
		
		// Leaving the section or the lane allows the next visit to be counted again.
		if ((!isFuelArea) || (carcontrol.currentLane > 0))
		{
			fuelSectionPlayed = false;
		}
		
		// The refuel loop plays only while in lane 0 inside a section. The flag keeps Play and
		// Stop from repeating every frame.
		if(isFuelArea && !isRefuelSound && carcontrol.currentLane == 0) {
			isRefuelSound = true;
			SoundManager.Play("refuel sound loop");
		} else if(!isFuelArea || carcontrol.currentLane != 0) {
			if(isRefuelSound) {
				isRefuelSound = false;
				SoundManager.Stop("refuel sound loop");
			}
		}

		// Current run stats are pushed to the missions before they are re-evaluated.
		MissionContainer.AddStat( raceStats );
		MissionContainer.UpdateMissions( false );
	}
	
	/// <summary>
	/// Why the run ended. It selects the end-screen reason and hint in ChangeState(outro).
	/// </summary>
	public enum eGameOverReason
	{
		unknown = 0,
		Finished = 1,
		Gas = 2,
		Piston = 3,
		PitLane = 4,
	}
	
	/// <summary>
	/// Race flow states. Update's per-frame race logic runs only in ingame, and isEndGame covers
	/// outro and endgame.
	/// </summary>
	public enum eState
	{
		none = 0,
		intro = 1,
		ingame = 2,
		pause = 3,
		outro = 4,
		endgame = 5,
	}
}
