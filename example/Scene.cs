/*
 * Builds game scene 3 and the GameController that both scenes share out of blank objects, and
 * starts the player's run by registering the menu (1) and game (3) builders with the engine and
 * loading scene 3. The builders lay out the objects, components, field values and child paths the
 * game's scripts look up. Node creates or finds objects by slash-separated path, and Fill points a
 * component's empty engine-typed fields at descendants named after them, making blank children
 * when none exists. Prefabs come from Engine.CreateAsset and are stored on GameComponents or
 * GameMode, while scene objects hang under the cameras, the controller or the two UI roots.
 * MenuScene reuses Controller, RootAsset, Node, Fill and the mission, message and buy panel
 * builders.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
	// The scenes Unity would load with their prefabs, built from blank placeholders: the objects, components,
	// inspector values and child paths the game's scripts expect, with no meshes, textures or sounds.
	public static class Scene
	{
		/// <summary>
		/// Index parity picks the body layout: B, A and I (even indices) get two LOD bodies, while
		/// C and T get a single body.
		/// </summary>
		static readonly string[] EnemyCars = { "Racecar_B_Enemycar", "Racecar_C_Enemycar", "Racecar_A_Enemycar", "Racecar_T_Enemycar", "Racecar_I_Enemycar" };

		// The player's start on a tablet-sized screen: scene 3 entered as LevelLoader enters it, a night race when
		// the saved profile's night-race flag is set (the buy panel's night-race button sets it).
		public static void Start()
		{
			// The screen is landscape 2048x1536; BuildGame makes UI roots for both orientations.
			Engine.SetScreen(2048, 1536);
			Engine.RegisterScene(1, MenuScene.Build);
			Engine.RegisterScene(3, BuildGame);
			// A missing profile key means a day race; the profile JSON is read here, before any
			// scene loads, and ActualScene is set before scene 3 is loaded.
			bool night = PlayerPrefs.HasKey("profile") && JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("profile")).nightRace.nightRace;
			GameUIPanels.ActualScene = night ? SceneType.Game_Night : SceneType.Game;
			Engine.LoadScene(3);
		}

		static void BuildGame()
		{
			// The enemy cars are registered as resources under their names each time scene 3 is
			// built.
			for (int i = 0; i < EnemyCars.Length; i++)
				Engine.RegisterResource(EnemyCars[i], EnemyCar(EnemyCars[i], i % 2 == 0));

			GameObject actionCamera = Node("Actioncamera", null, typeof(Animator), typeof(TVCameraEvent));
			Animator animator = actionCamera.GetComponent<Animator>();
			// The main camera is a child of the action camera, and its TVCamera is given that
			// object's Animator and the clips below, which Clip also adds to the Animator.
			GameObject mainCamera = Node("Main Camera", actionCamera, typeof(Camera), typeof(CarCamera), typeof(TVCamera));
			mainCamera.tag = "MainCamera";
			mainCamera.GetComponent<CarCamera>().settings = new CarCameraSettings();
			TVCamera tv = mainCamera.GetComponent<TVCamera>();
			tv.animator = animator;
			// The intro lasts 6 s and the outro 3 s, and both end with an EndCamera event at their
			// last moment.
			tv.intro_animations.Add(Clip(animator, "intro", 6f, true));
			tv.outro_animations.Add(Clip(animator, "outro", 3f, true));
			// The results camera keeps rolling: an EndCamera at its end would make TVCamera show the results again.
			tv.results_animations.Add(Clip(animator, "results", 3f, false));
			// `key:F12` saves a screenshot; its Start takes the TV camera into the first slot.
			CameraScreenshotCreator screenshots = Node("ScreenshotCreator", null, typeof(CameraScreenshotCreator)).GetComponent<CameraScreenshotCreator>();
			screenshots.camerasInOrder = new[] { mainCamera.GetComponent<Camera>() };
			screenshots.resWidth = 1024;
			screenshots.resHeight = 768;
			// A second object, named with a capital S, holds the separate ScreenShotCreator type.
			Node("ScreenShotCreator", null, typeof(ScreenShotCreator));
			Node("GameInputController", null, typeof(GameInputController));

			RaceNumbers numbers = Node("RaceNumbers", null, typeof(RaceNumbers)).GetComponent<RaceNumbers>();
			// Ten materials, named RaceNumber_0 to RaceNumber_9, fill indices 0 to 9.
			numbers.racenumbers = new Material[10];
			for (int i = 0; i < 10; i++)
				numbers.racenumbers[i] = new Material { name = "RaceNumber_" + i };

			GameComponents components = Controller();
			components.roadGenerator = Node("RoadGenerator", null, typeof(RoadGenerator)).GetComponent<RoadGenerator>();
			// The portrait root is made first and stored as uiRoot3D; the landscape root comes
			// second.
			components.uiRoot3D = UiRoot(false);
			components.landscapeUiRoot3D = UiRoot(true);
		}

		// The GameController both scenes hold, with the game's prefabs (assets); the scene adds its UI roots.
		internal static GameComponents Controller()
		{
			// A null parent makes this a root object, and each call makes a new one, since Node
			// never looks up root objects.
			GameObject controller = Node("GameController", null, typeof(GameController), typeof(GameComponents));
			GameComponents components = controller.GetComponent<GameComponents>();
			components.carClassesPrefab = Asset<CarClasses>("CarClasses");
			CarClass carClass = new CarClass { name = "Class 1" };
			// Class 1 holds the first player car, which GameLogic below also takes as the race's
			// player car.
			carClass.carPrefabs.Add(PlayerCar());
			components.carClassesPrefab.carClasses.Add(carClass);
			// A class the player buys (its SKU is one of the billing store's): restore gives its car back.
			GameObject secondCar = PlayerCar();
			secondCar.name = "Racecar_B_Player";
			// The second car differs from the first only in ID (21 against 11), car name and
			// object name; its specs are the same.
			secondCar.GetComponent<CarTuning>().ID = 21;
			secondCar.GetComponent<CarTuning>().CarName = "Racecar B";
			CarClass secondClass = new CarClass { name = "Class 2", skuAndroid = "car_2" };
			secondClass.carPrefabs.Add(secondCar);
			components.carClassesPrefab.carClasses.Add(secondClass);
			components.missionsPrefabs = Asset<Missions>("Missions");
			components.playerProfilePrefab = Asset<Profile>("PlayerProfile");
			// No components are added to the light rotator here.
			components.lightRotatorPrefab = Engine.CreateAsset("LightRotator");
			components.gameLogicPrefab = GameLogic(carClass.carPrefabs[0]);
			components.soundManagerPrefab = Asset<SoundManager>("SoundManager");
			components.textureSwitcherPrefab = Asset<ThemeSwitcher>("ThemeSwitcher");
			components.dailyEventControllerPrefab = Asset<DailyEventController>("DailyEventController");
			// Player and AI sounds are built the same way but are separate assets.
			components.carSoundPlayerPrefab = CarSoundPrefab("CarSoundPlayer");
			components.carSoundAIPrefab = CarSoundPrefab("CarSoundAI");
			return components;
		}

		static GameObject PlayerCar()
		{
			GameObject car = Engine.CreateAsset("Racecar_A_Player");
			// topSpeed 50 matches the stock specs below; the tuned specs raise pistons from 3 to
			// 5, top speed to 60, acceleration to 14 and turning to 1.
			car.AddComponent<CarPhysics>().topSpeed = 50f;
			car.AddComponent<CarControl_Player>();
			car.AddComponent<CarWear>();
			car.AddComponent<Rigidbody>();
			// The player gets a solid box, not a trigger, 2 wide, 1.5 high and 4.5 long.
			Box(car, new Vector3(2f, 1.5f, 4.5f), false);
			CarTuning tuning = car.AddComponent<CarTuning>();
			tuning.ID = 11;
			tuning.CarName = "Racecar A";
			tuning.selectablePaint.AddRange(new[] { "Racecar_A_Vinyl_01", "Racecar_A_Vinyl_02", "Racecar_A_Vinyl_03" });
			tuning.carColors = new[] { Color.red, Color.blue, Color.yellow, Color.white };
			tuning.Stock = new CarSpecs { maxPistonCapacity = 3f, topSpeed = 50f, acceleration = 10f, turning = 0f };
			tuning.Tuned = new CarSpecs { maxPistonCapacity = 5f, topSpeed = 60f, acceleration = 14f, turning = 1f };
			// Racecar_A is made with its Animator first; the next path finds it and adds
			// Body_Complete under it.
			Node("Racecar_A", car, typeof(Animator));
			Node("Racecar_A/Body_Complete", car, typeof(MeshRenderer));
			return car;
		}

		// Traffic in one of the two body layouts CarPaint knows: two LOD bodies under "Renderer", or one body with
		// its race numbers set in the inspector.
		static GameObject EnemyCar(string name, bool withLods)
		{
			GameObject car = Engine.CreateAsset(name);
			car.AddComponent<CarPhysics>();
			car.AddComponent<CarControl_Traffic>();
			// The outro throws one in with its Rigidbody.
			car.AddComponent<Rigidbody>();
			// Traffic boxes are triggers, unlike the player's solid box.
			Box(car, new Vector3(2f, 1.5f, 4.5f), true);
			CarPaint paint = car.AddComponent<CarPaint>();
			// With LODs the prefix holds {0}, which gives Renderer/LOD0/Racecar_A/ and
			// Renderer/LOD1/Racecar_A/; without them there is a single Racecar_A/ prefix and one
			// pass.
			string body = withLods ? "Renderer/LOD{0}/Racecar_A/" : "Racecar_A/";
			for (int lod = 0; lod < (withLods ? 2 : 1); lod++)
			{
				string prefix = string.Format(body, lod);
				// Each body gets the same three renderers: the body and two race-number parts.
				Node(prefix + "Body_Complete", car, typeof(MeshRenderer));
				Node(prefix + "raceNumerO", car, typeof(MeshRenderer));
				Node(prefix + "raceNumerT", car, typeof(MeshRenderer));
			}
			// Only the single-body layout is filled, so CarPaint's empty fields point at
			// descendants of the same name, made blank when missing; the LOD layout leaves them
			// empty.
			if (!withLods)
				Fill(paint);
			return car;
		}

		static CarSound CarSoundPrefab(string name)
		{
			GameObject go = Engine.CreateAsset(name);
			// The first AudioSource loops, and GetComponent<AudioSource>, as CarState uses it,
			// returns that one; the second keeps its defaults.
			go.AddComponent<AudioSource>().loop = true;
			go.AddComponent<AudioSource>();
			CarSound sound = go.AddComponent<CarSound>();
			// Each of the two crash lists gets one clip.
			sound.crashAndFly.Add(new AudioClip { name = "crash_fly" });
			sound.crashAndSlip.Add(new AudioClip { name = "crash_slip" });
			return sound;
		}

		static GameMode GameLogic(GameObject playerCar)
		{
			GameMode mode = Asset<GameMode>("GameLogic");
			mode.playerCarPrefab = playerCar;
			// The service lane at -7 is the slowest at 30; the racing lanes, 3.5 apart at -3.5, 0
			// and 3.5, allow 40, 45 and 50, with gas use rising from 0.0025 to 0.003.
			mode.serviceLane = new LaneSetup { position = -7f, speedLimit = 30f, gasConsumption = 0.002f };
			mode.racingLanes = new List<LaneSetup>
			{
				new LaneSetup { position = -3.5f, speedLimit = 40f, gasConsumption = 0.0025f },
				new LaneSetup { position = 0f, speedLimit = 45f, gasConsumption = 0.0027f },
				new LaneSetup { position = 3.5f, speedLimit = 50f, gasConsumption = 0.003f },
			};
			mode.blackCarConfig = new GameMode.BlackCarConfiguration();
			// The night race has five car counts, from 20 to 40 in steps of 5, and pays one gold
			// per overtake.
			mode.nightRaceConfig = new GameMode.NightRaceConfiguration { numberOfCars = new[] { 20, 25, 30, 35, 40 }, goldPerOvertakes = 1 };
			// The spawn manager's component is created and its GameObject is stored.
			mode.spawnManagerPrefab = Asset<SpawnManager>("SpawnManager").gameObject;
			mode.slipStreamPrefab = Engine.CreateAsset("SlipStream");
			mode.iconPrefabs = new IconPrefabs
			{
				overtake = Icon("Icon_Overtake"),
				nearMiss = Icon("Icon_NearMiss"),
				hitAndRun = Icon("Icon_HitAndRun"),
				flipOver = Icon("Icon_FlipOver"),
				fuel = Icon("Icon_Fuel"),
			};
			// The friend's icon stays until GameItem_Friend removes it.
			GameObject friendIcon = Icon("Icon_Friend");
			friendIcon.GetComponent<EventIcon>().lifeTime = 0f;
			// The fuel item's box runs the road's full length and shares the fuel icon above;
			// repair gets an icon of its own, and the milestone gets none.
			mode.itemPrefabs = new ItemPrefabs
			{
				milestone = Item<GameItem_Milestone>("Milestone", new Vector3(20f, 4f, 2f), null),
				fuel = Item<GameItem_Fuel>("Fuel", new Vector3(3f, 4f, RoadGenerator.ROAD_LENGTH), mode.iconPrefabs.fuel),
				repair = Item<GameItem_Repair>("Repair", new Vector3(2f, 2f, 2f), Icon("Icon_Repair")),
				friend = Item<GameItem_Friend>("Friend", new Vector3(20f, 4f, 2f), friendIcon),
			};
			// The repair item's change is set to 1, and the other items keep their default.
			mode.itemPrefabs.repair.GetComponent<GameItem>().change = 1f;
			// Only the friend item carries a PopulationGroup.
			mode.itemPrefabs.friend.AddComponent<PopulationGroup>();
			// There are three hints each for totaled and out of fuel, and two each for
			// disqualified and finished.
			mode.totaledHints_ = new[] { "HINT_TOTALED_1", "HINT_TOTALED_2", "HINT_TOTALED_3" };
			mode.outOfFuelHints_ = new[] { "HINT_FUEL_1", "HINT_FUEL_2", "HINT_FUEL_3" };
			mode.disqualifiedHints_ = new[] { "HINT_DISQ_1", "HINT_DISQ_2" };
			mode.finishedHints_ = new[] { "HINT_FINISHED_1", "HINT_FINISHED_2" };
			return mode;
		}

		static GameObject Item<T>(string name, Vector3 size, GameObject icon) where T : GameItem
		{
			GameObject item = Engine.CreateAsset(name);
			// Items are trigger boxes of the given size, and the GameItem script gets the icon
			// prefab, which may be null, as it is for the milestone.
			Box(item, size, true);
			item.AddComponent<T>().icon = icon;
			return item;
		}

		static void Box(GameObject go, Vector3 size, bool trigger)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
		}

		static GameObject Icon(string name)
		{
			GameObject icon = Engine.CreateAsset(name);
			// Fill gives EventIcon's empty engine-typed fields blank children with matching names.
			Fill(icon.AddComponent<EventIcon>());
			return icon;
		}

		// The UI root with its panels, each a direct child named after its PanelName; a panel's first child is its
		// main widget, sized to the screen orientation the root is made for.
		static GuiRootPanelLoader UiRoot(bool landscape)
		{
			GuiRootPanelLoader root = RootAsset(landscape ? "UI Root(3D) Landscape" : "UI Root(3D)");
			// Landscape roots are 2048x1536 and portrait ones 1536x2048, the size each panel's
			// main widget gets.
			int width = landscape ? 2048 : 1536;
			int height = landscape ? 1536 : 2048;
			Func<string, string, bool, GameObject> panel = (panelName, widgetName, active) =>
			{
				GameObject p = Node(panelName, root.gameObject);
				// The panel is switched before its widget is made, so an inactive panel's children
				// are inactive in the hierarchy from the start.
				p.SetActive(active);
				UIWidget main = Node(widgetName, p, typeof(UIWidget)).GetComponent<UIWidget>();
				main.width = width;
				main.height = height;
				return main.gameObject;
			};
			// Intro, ingame and pause panels start inactive; finish, moving elements, mission and
			// message panels start active, though FinishPanel and MissionPanel switch off their
			// main widgets.
			panel("Intro_Panel", "Intro Widget", false);
			IngamePanel(panel("Ingame_Panel", "Ingame Widget", false));
			panel("Pause_Panel", "Pause Widget", false);
			FinishPanel(panel("Finish_Panel", "Finished Widget", true));
			panel("Moving_Elements_Panel", "Moving Elements Widget", true);
			MissionPanel(panel("Mission_Panel", "Mission Widget", true));
			MessagePanel(panel("Message_Panel", "Message Widget", true));
			return root;
		}

		static void IngamePanel(GameObject hud)
		{
			IngameGUI gui = hud.AddComponent<IngameGUI>();
			// GameMode takes the panel's first ProgressBarWithArrows as the pit warning, the second as the fuel sign.
			foreach (string bar in new[] { "PitWarning", "FuelSign" })
			{
				// Node makes the bar's parent and its progressBar child; FindChild then gets that
				// parent, which takes the ProgressBarWithArrows and is switched off after Fill.
				Node(bar + "/progressBar", hud, typeof(UIProgressBar));
				Fill(hud.transform.FindChild(bar).gameObject.AddComponent<ProgressBarWithArrows>()).gameObject.SetActive(false);
			}

			// The fuel gauge's labels and its in and out background sprites sit at fixed paths,
			// next to the gauge parts that Gauge adds.
			gui.fuelAnim = Node("FuelAnim", hud, typeof(UIWidget), typeof(FuelAnim)).GetComponent<FuelAnim>();
			Node("FuelAnim/MainBackgoundBlack/YardLabel", hud, typeof(UILabel));
			Node("FuelAnim/MainBackgoundBlack/YDLabel", hud, typeof(UILabel));
			Node("FuelAnim/MainIcon/MainIcon_BGin", hud, typeof(UISprite));
			Node("FuelAnim/MainIcon/MainIcon_BGout", hud, typeof(UISprite));
			Gauge(gui.fuelAnim.gameObject, "ProgressBar");
			Fill(gui.fuelAnim);

			// DamageAnim's widget field is pointed at its own UIWidget before Fill, which only
			// fills fields that are still null.
			gui.damageAnim = Node("DamageAnim", hud, typeof(UIWidget), typeof(DamageAnim), typeof(CarWearDisplayNGUI)).GetComponent<DamageAnim>();
			gui.damageAnim.widget = gui.damageAnim.GetComponent<UIWidget>();
			Gauge(gui.damageAnim.gameObject, "ProgressBarSlider");
			Fill(gui.damageAnim);

			Fill(Node("FuelSignArrows", hud, typeof(FuelSignArrowsController)).GetComponent<FuelSignArrowsController>());

			// Fill returns the controller, and the loop below reads its mainWidget, so the buttons
			// land under the widget Fill set.
			gui.controlPanel = Fill(Node("ControlPanel", hud, typeof(ControlPanelController)).GetComponent<ControlPanelController>());
			gui.controlPanel.controll = new SwipeOrTapController();
			// The swipe button is made first; both buttons share the controller and differ only in
			// their swipe flag.
			foreach (bool swipe in new[] { true, false })
			{
				TapOrSwipePanelButton button = Node(swipe ? "SwipeButton" : "TapButton", gui.controlPanel.mainWidget.gameObject, typeof(UISprite), typeof(TapOrSwipePanelButton)).GetComponent<TapOrSwipePanelButton>();
				button.control = gui.controlPanel;
				button.swipe = swipe;
			}
			// The GUI is filled last, so its fuelAnim, damageAnim and controlPanel keep the values
			// set above.
			Fill(gui);
		}

		// The sprites FuelAnim and DamageAnim read from their gauge's parts, and its slider.
		static void Gauge(GameObject gauge, string slider)
		{
			foreach (string sprite in new[] { "MainBackgoundBlack", "MainBackgound", "MainIcon" })
				Node(sprite, gauge, typeof(UISprite));
			Node(slider, gauge, typeof(UISlider));
		}

		static void FinishPanel(GameObject widget)
		{
			GameObject panel = widget.transform.parent.gameObject;
			// The results widget is switched off before its scripts are added, while its panel
			// stays active.
			widget.SetActive(false);
			FinishedGUI gui = widget.AddComponent<FinishedGUI>();
			widget.AddComponent<FinishedWidgetController>();

			Node("resultsContainer/distContainer/distance", widget, typeof(UILabel));
			Node("resultsContainer/distContainer/distanceLabel", widget, typeof(UILabel));
			Node("resultsContainer/distContainer/distContainerBG", widget, typeof(UISprite));
			Node("resultsContainer/cashContainer/income", widget, typeof(UILabel));
			Node("resultsContainer/cashContainer/bestDistance", widget, typeof(UILabel));
			Node("resultsContainer/cashContainer/totalIncome", widget, typeof(UILabel));
			Node("resultsContainer/cashContainer/cashContainerBG", widget, typeof(UISprite));
			foreach (string part in new[] { "friendDistance", "friendDistanceLabel", "friendName" })
				Node("resultsContainer/friendContainer/" + part, widget, typeof(UILabel));
			Node("resultsContainer/friendContainer/friendImage", widget, typeof(UITexture));
			Node("resultsContainer/screenshot", widget, typeof(UITexture), typeof(ScreenShotToFinsh));
			GameObject advert = Node("resultsContainer/advertContainer/advertButton", widget, typeof(UISprite), typeof(UIButton));
			// ClickAdvert, RestartGame and tapTapToProceed are bound by name through
			// EventDelegate, so FinishedGUI's methods must keep those names.
			advert.GetComponent<UIButton>().onClick.Add(new EventDelegate(gui, "ClickAdvert"));
			Node("advertButtonLabel", advert, typeof(UILabel));
			Node("advertButtonIconAd", advert, typeof(UISprite));
			Node("advertButtonIconBuy", advert, typeof(UISprite));

			GameObject buttons = Node("bottomButtonsContainer", widget, typeof(UIWidget));
			GameObject race = Node("raceButton", buttons, typeof(UISprite), typeof(UIButton));
			race.GetComponent<UIButton>().onClick.Add(new EventDelegate(gui, "RestartGame"));
			foreach (string part in new[] { "normalRaceButtonSprite", "nightRaceButtonSprite" })
				Node(part, race, typeof(UISprite));
			Node("countdownLabel", race, typeof(UILabel));
			Node("nextRaceLabel", race, typeof(UILabel));
			Node("proceedButton", buttons, typeof(UISprite), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(gui, "tapTapToProceed"));
			Node("ourGamesButton", buttons, typeof(UISprite), typeof(OurGamesButton)).GetComponent<OurGamesButton>().resultsGUI = gui;
			Fill(Node("gamecenterButton", buttons, typeof(UISprite), typeof(LeaderBoardButton)).GetComponent<LeaderBoardButton>());
			// FinishPanel runs once per UI root, so twice for each game scene build, but
			// LogScoresEvents subscribes only on its first call.
			LogScoresEvents();
			// The face the game's Resources folder holds for a friend without a photo.
			Engine.RegisterResource("user_default", new Texture2D(64, 64) { name = "user_default" });
			ResultsMissionButton missions = Node("mission_resultsButton", buttons, typeof(UISprite), typeof(ResultsMissionButton)).GetComponent<ResultsMissionButton>();
			missions.finishedGui = gui;
			// The missions button gets both the GUI and the widget controller added above.
			missions.finishedWidgetController = widget.GetComponent<FinishedWidgetController>();
			GameObject challenge = Node("challengeButton", buttons, typeof(UISprite), typeof(UIButton), typeof(FinshedPanelChallengeButton));
			Node("defaultShareButtonSprite", challenge, typeof(UISprite));
			Node("defaultShareButtonLabel", challenge, typeof(UILabel));
			Node("bottomButtonsBG", buttons, typeof(UISprite));

			GameObject done = Node("missionDoneContainer", widget, typeof(UIWidget), typeof(BoxCollider), typeof(MissionDoneContainerLevelUpAnimation));
			gui.missionDoneContainerCollider = done.GetComponent<BoxCollider>();
			for (int i = 1; i <= 3; i++)
			{
				MissionRow(Node("ActualMissionsForDone/Mission" + i, done, typeof(UIWidget)));
				// The rows come in from the left, and a completed one leaves to the right.
				float y = 400f - 300f * i;
				// For rows 1 to 3, y is 100, -200 and -500; Out lies a screen width to the left,
				// Out2 a screen width to the right, and In at x 0.
				Node("ActualMissionsForDone/Mission" + i + "Out", done, typeof(UIWidget)).transform.localPosition = new Vector3(-2048f, y, 0f);
				Node("ActualMissionsForDone/Mission" + i + "Out2", done, typeof(UIWidget)).transform.localPosition = new Vector3(2048f, y, 0f);
				Node("ActualMissionsForDone/Mission" + i + "In", done, typeof(UIWidget)).transform.localPosition = new Vector3(0f, y, 0f);
			}
			LevelHeader(Node("LevelHeaderResults", done, typeof(UIWidget)));
			gui.mainWidget = widget.GetComponent<UIWidget>();
			// The record animation sits directly under the results widget and is filled before the
			// GUI.
			gui.recordAnimation = Fill(Node("recordAnimation", widget, typeof(RecordAnimation)).GetComponent<RecordAnimation>());
			// Filling the GUI after mainWidget, recordAnimation and missionDoneContainerCollider
			// are set keeps those values.
			Fill(gui);

			// On the results widget, so it wakes and updates only once the race is over.
			FinishedPanelController controller = widget.AddComponent<FinishedPanelController>();
			controller.defaultShareButtonShareFunction = challenge.GetComponent<UIButton>();
			controller.AdvertNavigation = advert.AddComponent<GameInputNavigation>();
			Fill(controller);

			// The finish-reason widget sits beside the results widget, directly under the panel,
			// and starts inactive and fully transparent.
			GameObject reason = Node("FinishReason Widget", panel, typeof(UIWidget), typeof(EndRaceGUI));
			reason.SetActive(false);
			reason.GetComponent<UIWidget>().alpha = 0f;
			Fill(reason.GetComponent<EndRaceGUI>());

			// The buy pop-up the race button opens after a night race.
			BuyPanel(panel);
		}

		internal static void BuyPanel(GameObject parent)
		{
			// Both scenes use this builder: the game scene under the finish panel, and the menu
			// directly under its UI root.
			BuyPanelController buy = Node("BuyPanel", parent, typeof(BuyPanelController)).GetComponent<BuyPanelController>();
			Node("window/titleLabel", buy.gameObject, typeof(UILabel));
			Node("window/descriptionLabel", buy.gameObject, typeof(UILabel));
			GameObject buyButton = Node("window/buyButton", buy.gameObject, typeof(UISprite), typeof(UIButton));
			// Buy and Close are bound by name through EventDelegate.
			buyButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(buy, "Buy"));
			Node("buttonLabel", buyButton, typeof(UILabel));
			Node("priceIcon", buyButton, typeof(UISprite));
			Node("window/closeButton", buy.gameObject, typeof(UISprite), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(buy, "Close"));
			// Fill points the window field at the existing window child, which is then hidden.
			Fill(buy).window.SetActive(false);
		}

		internal static void MissionPanel(GameObject widget)
		{
			// The mission widget starts inactive, while its panel stays as UiRoot or MenuScene
			// left it.
			widget.SetActive(false);
			MissionWidgetController missions = widget.AddComponent<MissionWidgetController>();
			for (int i = 1; i <= 3; i++)
			{
				MissionRow(Node("missionsContainer/mission" + i, widget, typeof(UIWidget)));
				// Rows 1 to 3 have In markers at x 0 and y 100, -200 and -500, and Out markers a
				// screen width to the left.
				Node("mission" + i + "In", widget, typeof(UIWidget)).transform.localPosition = new Vector3(0f, 400f - 300f * i, 0f);
				Node("mission" + i + "Out", widget, typeof(UIWidget)).transform.localPosition = new Vector3(-2048f, 400f - 300f * i, 0f);
			}
			// The back button sits beside the sliding widget, so its Update still runs when the widget has slid out;
			// both back scripts start disabled and the widget's Start enables the one of the scene.
			GameObject back = Node("backButton", widget.transform.parent.gameObject, typeof(UISprite), typeof(MainMenuBackButton), typeof(InGameResultsBackButton));
			back.GetComponent<MainMenuBackButton>().buttonType = BackButtonType.Missions;
			missions.mainMenuBackButton = back.GetComponent<MainMenuBackButton>();
			missions.inGameBackButton = back.GetComponent<InGameResultsBackButton>();
			missions.mainMenuBackButton.enabled = false;
			missions.inGameBackButton.enabled = false;
			missions.backButton = back.GetComponent<UISprite>();
			// The back button's In marker is at (-900, -600), and its Out marker is 600 px lower;
			// both sit inside the widget.
			Node("backButtonIn", widget, typeof(UISprite)).transform.localPosition = new Vector3(-900f, -600f, 0f);
			Node("backButtonOut", widget, typeof(UISprite)).transform.localPosition = new Vector3(-900f, -1200f, 0f);
			LevelHeader(Node("levelHeader", widget, typeof(UIWidget)));
			missions.missionTitleAnimation1 = Node("missionTitleConatiner/missionTitle", widget, typeof(UILabel), typeof(TweenScale)).GetComponent<TweenScale>();
			Fill(missions);
			// The skip pop-up: one button per mission slot; choosing one closes it.
			SkipMission skip = Node("skipMissionPopup", widget, typeof(UIWidget), typeof(SkipMission)).GetComponent<SkipMission>();
			skip.missionWidget = missions;
			for (int i = 0; i < 3; i++)
			{
				MissionSkipPopupButton button = Node("skipMission" + (i + 1), skip.gameObject, typeof(UISprite), typeof(MissionSkipPopupButton)).GetComponent<MissionSkipPopupButton>();
				button.skipMission = skip;
				// missionNumber is 0-based, while the button names run from skipMission1 to
				// skipMission3.
				button.missionNumber = i;
			}
		}

		/// <summary>
		/// The flag lasts for the whole process, so the handlers are attached once even though
		/// FinishPanel runs for each UI root and each build of scene 3; without it, every extra
		/// subscription would log each score again.
		/// </summary>
		static bool scoresLogged;

		// The leaderboard screens are the platform's: the host prints the Scores lists' events a finished race fires.
		static void LogScoresEvents()
		{
			if (scoresLogged)
				return;
			scoresLogged = true;
			Scores.globalScoreAdded += (tier, s) => LogScore("global distance", tier, s);
			Scores.friendScoreAdded += (tier, s) => LogScore("friends' distance", tier, s);
			Scores.globalMoneyAdded += (tier, s) => LogScore("global money", tier, s);
			Scores.friendMoneyAdded += (tier, s) => LogScore("friends' money", tier, s);
		}

		static void LogScore(string list, int tier, Score s)
		{
			// A rank 1 global distance score in tier 2 is logged as "Scores: global distance tier
			// 2: 1." followed by the alias and the value, with (mine) added when it is the
			// player's.
			Debug.Log("Scores: " + list + " tier " + tier + ": " + s.rank + ". " + s.alias + " " + s.value + (s.its_my_score ? " (mine)" : ""));
		}

		internal static void MessagePanel(GameObject widget)
		{
			Node("panel/title", widget, typeof(UILabel));
			Node("panel/text", widget, typeof(UILabel));
			// Fill points the controller's panel field at the panel child made above, which is
			// then hidden.
			Fill(widget.AddComponent<MessagePanelController>()).panel.SetActive(false);
		}

		// A mission's row as the mission widgets show it.
		static void MissionRow(GameObject row)
		{
			Node("MissionDetails/Label", row, typeof(UILabel));
			Node("MissionDetails/Progress Bar", row, typeof(UIProgressBar));
			Node("IconHolder/Icon", row, typeof(UISprite));
			// The Node above makes IconHolder bare, and it gets its UISprite afterwards, so it is
			// both a sprite and the Icon's parent.
			row.transform.FindChild("IconHolder").gameObject.AddComponent<UISprite>();
		}

		static void LevelHeader(GameObject header)
		{
			Node("LevelContainer/ProgressBar/LevelNumber", header, typeof(UILabel));
			Node("LevelContainer/ProgressBar/Background", header, typeof(UISprite));
			Node("LevelContainer/ProgressBar/Foreground", header, typeof(UISprite));
			// The ProgressBar object gets its UIProgressBar only after its label and two sprites
			// exist under it.
			header.transform.FindChild("LevelContainer/ProgressBar").gameObject.AddComponent<UIProgressBar>();
		}

		static AnimationClip Clip(Animator animator, string name, float length, bool endsCamera)
		{
			AnimationClip clip = new AnimationClip { name = name, length = length };
			// Every clip gets a Begin event at time 0; EndCamera is added at the clip's length
			// only when asked for, and the clip is then added to the animator's list.
			List<AnimationEvent> events = new List<AnimationEvent> { new AnimationEvent { time = 0f, functionName = "Begin" } };
			if (endsCamera)
				events.Add(new AnimationEvent { time = clip.length, functionName = "EndCamera" });
			clip.events = events.ToArray();
			animator.clips.Add(clip);
			return clip;
		}

		internal static T Asset<T>(string name) where T : Component
		{
			// Returns the added component, not the GameObject, so callers reach the object through
			// the component.
			return Engine.CreateAsset(name).AddComponent<T>();
		}

		// A UI root as NGUI lays it out: its camera is its first child, and its scale maps the widgets' pixels onto the
		// screen (the stand-in camera draws 10 px a unit).
		internal static GuiRootPanelLoader RootAsset(string name)
		{
			GuiRootPanelLoader root = Asset<GuiRootPanelLoader>(name);
			root.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			Node("Camera", root.gameObject, typeof(Camera), typeof(UICamera));
			return root;
		}

		// The object at the path "a/b/c" under parent (a root object when parent is null), made blank where missing,
		// with the given components added.
		internal static GameObject Node(string path, GameObject parent, params Type[] components)
		{
			Transform t = parent != null ? parent.transform : null;
			foreach (string part in path.Split('/'))
			{
				// With no parent the lookup is skipped, so the first segment always becomes a new
				// root object, even when one with that name exists.
				Transform child = t != null ? t.FindChild(part) : null;
				if (child == null)
				{
					child = new GameObject(part).transform;
					// Unlike MenuPanels.Node, this does not reset the local scale after parenting.
					child.parent = t;
				}
				t = child;
			}
			foreach (Type type in components)
				t.gameObject.AddComponent(type);
			return t.gameObject;
		}

		// As a scene would have it: each null public field of a GameObject, Transform, engine or NGUI component type
		// points to the descendant named after the field, made as a blank child (with that component) when missing.
		internal static T Fill<T>(T component) where T : Component
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				// A field is skipped when its type is not a Unity object, when the type is defined
				// outside GameObject's assembly (game scripts included), or when it already holds
				// a value.
				if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.Assembly != typeof(GameObject).Assembly || (UnityEngine.Object)field.GetValue(component) != null)
					continue;
				// The descendant search runs depth-first from the component's object; with no
				// match, a blank child named after the field is made directly under it.
				Transform target = Descendant(component.transform, field.Name) ?? Node(field.Name, component.gameObject).transform;
				// GameObject and Transform fields take the target itself; other component types
				// take the target's existing component or a newly added one.
				if (type == typeof(GameObject))
					field.SetValue(component, target.gameObject);
				else if (type == typeof(Transform))
					field.SetValue(component, target);
				else
					field.SetValue(component, target.GetComponent(type) ?? target.gameObject.AddComponent(type));
			}
			return component;
		}

		static Transform Descendant(Transform parent, string name)
		{
			// Children are checked in index order, each before its own children, and the starting
			// object itself is never matched; the first match wins.
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.name == name)
					return child;
				Transform found = Descendant(child, name);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
