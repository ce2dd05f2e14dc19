/*
 * Builds the menu scene's animated panels under a UI root out of blank GameObjects, each at a
 * fixed child path with its NGUI widget type, local position and pixel size, and wires the panel
 * scripts to those children. Build makes each builder's container with Widget (or with Node for
 * the tuning labels) and hands it on, so every later path resolves under that container. Node
 * reuses any object already at a path segment and only adds the requested components, which lets
 * one call nest a child under an object that another call made. Slide makes a moving part together
 * with its In and Out marker siblings and places the part at its In spot.
 */
using System;
using UnityEngine;

namespace Example
{
	// The menu scene's animated panels, built under its UI root from blank placeholders with the child paths their
	// scripts look up: the header, the car view, the paint buttons, the three tuning bars and the main menu's tuning
	// labels, the buy pop-up with its wall, the buy button widget, the description paginator, leaderboard rows and a
	// CameraScreenshotCreator with its camera. Positions are in the UI's pixels on a 2048x1536 screen; the paint
	// buttons and the pop-up's buttons are the remote control's GameInputNavigation buttons.
	public static class MenuPanels
	{
		public static void Build(GameObject uiRoot)
		{
			// Containers are made here and handed on, so each builder's positions are relative to
			// its own container rather than to the root.
			Header(Widget<UIWidget>(uiRoot, "HeaderContainer", 0f, 668f, 2048, 200));
			CarView(Widget<UIWidget>(uiRoot, "CarViewContainer", -500f, -50f, 800, 700));
			CarPaint(Widget<UIWidget>(uiRoot, "CarPaintContainer", -500f, -550f, 800, 200));
			TuningBars(Widget<UIWidget>(uiRoot, "CarTuningContainer", 500f, 0f, 900, 600));
			// MainMenuTuningBars is made by Node with no components, so its labels hang under a
			// plain transform that has no widget of its own.
			TuningLabels(Node(uiRoot, "MainMenuTuningBars"));
			// BuyPopUp takes the root itself because it makes two siblings there: the pop-up and
			// the wall behind it.
			BuyPopUp(uiRoot);
			BuyButton(Widget<UIWidget>(uiRoot, "BuyButtonWidget", 600f, -550f, 400, 150));
			DescriptionPaginator(Widget<UIWidget>(uiRoot, "DescriptionPaginator", 500f, -400f, 900, 100));
			LeaderBoard(Widget<UIWidget>(uiRoot, "LeaderBoard", 0f, 0f, 1200, 1000));

			// The screenshot creator gets a single camera, made as its own child, as the only
			// entry of camerasInOrder.
			CameraScreenshotCreator screenshots = Node(uiRoot, "ScreenshotCreator", typeof(CameraScreenshotCreator)).GetComponent<CameraScreenshotCreator>();
			screenshots.camerasInOrder = new[] { Node(screenshots.gameObject, "ScreenshotCamera", typeof(Camera)).GetComponent<Camera>() };
			// 1024x768 is half the layout's 2048x1536 in each direction.
			screenshots.resWidth = 1024;
			screenshots.resHeight = 768;
		}

		static void Header(GameObject header)
		{
			header.AddComponent<HeaderContainerAnim>();
			// The left and right halves move a further 700 px outwards when they leave: In at x
			// -700 and 700, Out at -1400 and 1400.
			Slide<UISprite>(header, "Left", "LeftIn", "LeftOut", -700f, 0f, -1400f, 0f, 600, 120);
			Slide<UISprite>(header, "Right", "RightIn", "RightOut", 700f, 0f, 1400f, 0f, 600, 120);
			Slide<UISprite>(header, "whiteLine", "whiteLineIn", "whiteLineOut", 0f, -60f, -2048f, -60f, 2048, 4);
			Slide<UISprite>(header, "Detail0", "Detail0In", "Detail0Out", 0f, -70f, 2048f, -70f, 2048, 4);
			Slide<UISprite>(header, "Detail1", "Detail1In", "Detail1Out", 0f, -80f, -2048f, -80f, 2048, 4);
			Slide<UISprite>(header, "Options", "OptionsIn", "OptionsOut", 950f, 0f, 1200f, 0f, 120, 120);
			// The path goes through the Options sprite that Slide just made, since Node finds that
			// child instead of making a new one.
			Widget<UISprite>(header, "Options/Icon", 0f, 0f, 80, 80);
			// The quit button mirrors the options button on the left: In at x -950, Out at -1200.
			Slide<UISprite>(header, "Quit Button", "Quit In", "Quit Out", -950f, 0f, -1200f, 0f, 120, 120);
			Widget<UIWidget>(header, "PlayerNameBG", -700f, 0f, 400, 80);
			Widget<UILabel>(header, "MoneyLabel", 650f, 0f, 200, 60);
			Widget<UILabel>(header, "CurrencyLabel", 800f, 0f, 80, 60);
			GameObject bar = Widget<UIWidget>(header, "LevelProgressBar", 0f, 0f, 400, 40);
			bar.AddComponent<UIProgressBar>();
			// LevelNumber is a child of the bar, so its x of -220 is measured from the bar and not
			// from the header.
			Widget<UILabel>(bar, "LevelNumber", -220f, 0f, 40, 40);

			// The quit button is the TV's; elsewhere the white line takes its place.
			GameObjectSelectorWithActualPlatform selector = header.AddComponent<GameObjectSelectorWithActualPlatform>();
			PlatformSpecificObject quit = new PlatformSpecificObject();
			// FindChild looks only at the header's direct children, where Slide put both objects,
			// so these lines must follow those Slide calls or FindChild finds nothing.
			quit.gameObject = header.transform.FindChild("Quit Button").gameObject;
			quit.alternativeGameObject = header.transform.FindChild("whiteLine").gameObject;
			quit.platformTypes = new[] { PlatformTypes.AndroidTV };
			selector.objects = new[] { quit };
		}

		static void CarView(GameObject view)
		{
			// The name plate leaves sideways to x -1200 at the same height, 280 px above the
			// view's centre; the two labels below are nested through the same path.
			Slide<UISprite>(view, "CarNameConatiner", "CarNameConatinerIn", "CarNameConatinerOut", 0f, 280f, -1200f, 280f, 500, 100);
			Widget<UILabel>(view, "CarNameConatiner/CarName", 0f, 15f, 400, 50);
			Widget<UILabel>(view, "CarNameConatiner/CarTier", 0f, -30f, 400, 30);
			GameObject pages = Widget<UIWidget>(view, "CarPaginatorContainer", 0f, -300f, 300, 40);
			// i from 0 to 3 gives dots at x -90, -30, 30 and 90, named Dot1 to Dot4 and centred on
			// the 300 px paginator.
			for (int i = 0; i < 4; i++)
				Widget<UISprite>(pages, "Dot" + (i + 1), -90f + 60f * i, 0f, 30, 30);
			// The purchase button leaves straight down, from y -200 to -900.
			Slide<UISprite>(view, "PurchaseCar", "PurchaseCarIn", "PurchaseCarOut", 0f, -200f, 0f, -900f, 300, 100);
			GameObject unlock = Widget<UIWidget>(view, "LevelUnlock", 250f, 150f, 150, 150);
			Widget<UILabel>(unlock, "LevelNumber", 0f, 0f, 80, 60);
			Widget<UISprite>(unlock, "Background", 0f, 0f, 150, 150);
			view.AddComponent<CarViewContainerAnim>();
		}

		static void CarPaint(GameObject paint)
		{
			paint.AddComponent<CarPaintContainerAnim>();
			for (int i = 1; i <= 4; i++)
			{
				// i from 1 to 4 gives x -270, -90, 90 and 270, 180 px apart; each button's In
				// marker shares its spot and its Out marker lies 400 px lower.
				float x = -270f + 180f * (i - 1);
				GameObject button = Widget<UISprite>(paint, "PaintButton" + i, x, 0f, 120, 120);
				button.AddComponent<GameInputNavigation>();
				Widget<UIWidget>(paint, "PaintButton" + i + "In", x, 0f, 120, 120);
				Widget<UIWidget>(paint, "PaintButton" + i + "Out", x, -400f, 120, 120);
			}
			// The two backgrounds sit at x -300 and 300, on either side of the row of buttons.
			Widget<UISprite>(paint, "BGLeft", -300f, 0f, 200, 200);
			Widget<UISprite>(paint, "BGRight", 300f, 0f, 200, 200);
		}

		// Engine, body and running gear, each filled to its container's width; three of five level signs full.
		static void TuningBars(GameObject container)
		{
			string[] names = { "EngineTuningBar", "BodyTuningBar", "RunningGearTuningBar" };
			for (int b = 0; b < names.Length; b++)
			{
				// b from 0 to 2 stacks the 180 px bars at y 200, 0 and -200 inside the 600 px tall
				// container.
				GameObject bar = Widget<UIWidget>(container, names[b], 0f, 200f - 200f * b, 900, 180);
				Shine(bar);
				bar.AddComponent<CarTuningBarAnim>();
				AutoCarTuningWidgetSizer sizer = bar.AddComponent<AutoCarTuningWidgetSizer>();
				sizer.widget = bar.GetComponent<UIWidget>();
				sizer.parentWidget = container.GetComponent<UIWidget>();

				// Every bar's icon holder keeps the name IconHolderEngine, with In and Out markers
				// at x -370 and -600, and gets a Shine of its own besides the bar's.
				Shine(Slide<UISprite>(bar, "IconHolderEngine", "IconHolderEngineIn", "IconHolderEngineOut", -370f, 0f, -600f, 0f, 160, 160));
				Widget<UISprite>(bar, "IconHolderEngine/Icon", 0f, 0f, 120, 120);
				GameObject strip = Widget<UIWidget>(bar, "Bar", 60f, 30f, 600, 60);
				Widget<UILabel>(strip, "Price", 220f, 0f, 150, 50);
				// The signs' container sits inside the bar strip, so sign positions are relative
				// to that child of the strip and not to the bar.
				GameObject signs = Widget<UIWidget>(strip, "Container", -80f, 0f, 400, 50);
				// Sign x runs -160, -80, 0, 80 and 160 for i from 0 to 4; signs 1 to 3 get alpha 1
				// and signs 4 and 5 get 0.3.
				for (int i = 0; i < 5; i++)
					Widget<UISprite>(signs, "Sign" + (i + 1), -160f + 80f * i, 0f, 60, 40).GetComponent<UISprite>().alpha = i < 3 ? 1f : 0.3f;
				// The inner Widget call makes the holder first, and the description label is then
				// nested in it.
				Widget<UILabel>(Widget<UIWidget>(bar, "DescriptionHolder", 60f, -40f, 600, 60), "Description", 0f, 0f, 560, 50);
				Widget<UISprite>(bar, "BlackBottom", 60f, -80f, 600, 10);
				Widget<UISprite>(bar, "BlackTopRight", 380f, 80f, 100, 10);
			}
		}

		static void Shine(GameObject target)
		{
			// Adds a 100x100 sprite named Shine at the target's origin and a ShineAnim whose shine
			// field points at that sprite's widget; the target's own widget is left as it is.
			target.AddComponent<ShineAnim>().shine = Widget<UISprite>(target, "Shine", 0f, 0f, 100, 100).GetComponent<UIWidget>();
		}

		static void TuningLabels(GameObject labels)
		{
			MainMenuTuningBarAnimation bars = labels.AddComponent<MainMenuTuningBarAnimation>();
			// The three labels stack 40 px apart at y 420, 380 and 340, all at x -500, and each
			// field of the animation gets its own label.
			bars.engineTuningLabel = Widget<UILabel>(labels, "EngineTuningLabel", -500f, 420f, 300, 40).GetComponent<UILabel>();
			bars.bodyTuningLabel = Widget<UILabel>(labels, "BodyTuningLabel", -500f, 380f, 300, 40).GetComponent<UILabel>();
			bars.runningGearTuningLabel = Widget<UILabel>(labels, "RunningGearTuningLabel", -500f, 340f, 300, 40).GetComponent<UILabel>();
		}

		// The pop-up and its wall; the cancel button (also the remote's Back key) sends it out.
		static void BuyPopUp(GameObject uiRoot)
		{
			GameObject wall = Widget<UIWidget>(uiRoot, "BuyPopUpWall", 0f, 0f, 2048, 1536);
			wall.SetActive(false);
			GameObject popUp = Widget<UIWidget>(uiRoot, "BuyPopUp", 0f, 0f, 1000, 700);
			BuyPopUpAnim anim = popUp.AddComponent<BuyPopUpAnim>();
			anim.wall = wall.GetComponent<UIWidget>();
			foreach (string part in new[] { "Top", "Bottom" })
			{
				// y is 1 for Top and -1 for Bottom, so the top half sits at 150 with its Middle
				// marker at 400 and its Out marker at 1100, and the bottom half mirrors it below
				// the centre.
				float y = part == "Top" ? 1f : -1f;
				Widget<UIWidget>(popUp, part + "Container", 0f, 150f * y, 1000, 300);
				Widget<UIWidget>(popUp, part + "ContainerIn", 0f, 150f * y, 1000, 300);
				Widget<UIWidget>(popUp, part + "ContainerMiddle", 0f, 400f * y, 1000, 300);
				Widget<UIWidget>(popUp, part + "ContainerOut", 0f, 1100f * y, 1000, 300);
			}
			GameObject cancel = Slide<UISprite>(popUp, "CancelButton", "CancelButtonIn", "CancelButtonOut", -250f, -250f, -250f, -1000f, 200, 100);
			// EventDelegate names GoOut as a string, so the click relies on BuyPopUpAnim keeping a
			// method of that name.
			cancel.AddComponent<UIButton>().onClick.Add(new EventDelegate(anim, "GoOut"));
			cancel.AddComponent<GameInputNavigation>();
			cancel.AddComponent<SpecialInputController>().buttonType = GameInputController.ButtunType.Back;
			// Buy mirrors cancel on the right, at x 250 instead of -250, and like it leaves down
			// to y -1000.
			GameObject buy = Slide<UISprite>(popUp, "Buy", "BuyIn", "BuyOut", 250f, -250f, 250f, -1000f, 200, 100);
			buy.AddComponent<BoxCollider>();
			buy.AddComponent<GameInputNavigation>();
			Widget<UILabel>(buy, "Money", 0f, 0f, 160, 60);
			Widget<UILabel>(popUp, "PopUpTitle", 0f, 250f, 800, 80);
			Widget<UILabel>(popUp, "PopUpDetails", 0f, 50f, 800, 200);
		}

		static void BuyButton(GameObject widget)
		{
			BuyButtonWidgetController controller = widget.AddComponent<BuyButtonWidgetController>();
			controller.upgradeButton = Widget<UISprite>(widget, "upgradeButton", 0f, 0f, 300, 100).GetComponent<UIWidget>();
			// The money label hangs under the upgrade button's object, reached through the widget
			// the controller already holds.
			controller.money = Widget<UILabel>(controller.upgradeButton.gameObject, "money", 0f, 0f, 200, 60).GetComponent<UILabel>();
			controller.upgradeButtonIn = Widget<UISprite>(widget, "upgradeButtonIn", 0f, 0f, 300, 100).GetComponent<UISprite>();
			// The button's In marker shares its spot and its Out marker is 500 px lower.
			controller.upgradeButtonOut = Widget<UISprite>(widget, "upgradeButtonOut", 0f, -500f, 300, 100).GetComponent<UISprite>();
		}

		static void DescriptionPaginator(GameObject widget)
		{
			Paginator paginator = widget.AddComponent<Paginator>();
			// Three pages share one spot and only Page0 starts active; button i sits at x -60, 0
			// or 60, 60 px below them, and selects page i.
			paginator.pages = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				paginator.pages[i] = Widget<UILabel>(widget, "Page" + i, 0f, 0f, 800, 80);
				paginator.pages[i].SetActive(i == 0);
				PaginatorDescriptionButton button = Widget<UISprite>(widget, "DescriptionButton" + i, -60f + 60f * i, -60f, 40, 40).AddComponent<PaginatorDescriptionButton>();
				button.paginator = paginator;
				button.selectPage = i;
			}
		}

		// Five rows and the table's title, one for each screen orientation.
		static void LeaderBoard(GameObject table)
		{
			for (int i = 1; i <= 5; i++)
			{
				// Row i sits at y 400 - 120i, giving 280, 160, 40, -80 and -200 for rows 1 to 5,
				// each 100 px tall with 20 px between rows.
				GameObject row = Widget<UIWidget>(table, "Row" + i, 0f, 400f - 120f * i, 1100, 100);
				// Every row gets the table's widget and its 1-based row number.
				row.AddComponent<LeaderBoardItem>().leaderBoardTable = table.GetComponent<UIWidget>();
				row.GetComponent<LeaderBoardItem>().row_number = i;
				Widget<UILabel>(row, "Position", -450f, 0f, 100, 60);
				Widget<UILabel>(row, "Name", 0f, 0f, 600, 60);
				Widget<UILabel>(row, "Point", 450f, 0f, 200, 60);
				Widget<UISprite>(row, "BackGround", 0f, 0f, 1100, 100);
			}
			ScreenOrientatioSpecificObject title = new ScreenOrientatioSpecificObject();
			title.gameObject = Widget<UILabel>(table, "TitleLandscape", 0f, 430f, 1000, 60);
			title.alternativeGameObject = Widget<UILabel>(table, "TitlePortrait", 0f, 430f, 600, 120);
			// The landscape title is the main object, listed with both landscape orientations; the
			// narrower, taller portrait title is its alternative.
			title.screenOrientations = new[] { ScreenOrientation.LandscapeLeft, ScreenOrientation.LandscapeRight };
			table.AddComponent<GameObjectSelectorWithScreenOrientation>().objects = new[] { title };
		}

		// A moving part with its In and Out markers (same size), placed at its In marker.
		static GameObject Slide<T>(GameObject parent, string name, string inName, string outName, float inX, float inY, float outX, float outY, int width, int height) where T : UIWidget
		{
			// The markers are made before the moving part, so the part is the last of the three
			// children; only the part is returned, so callers hang further children and components
			// on it.
			Widget<T>(parent, inName, inX, inY, width, height);
			Widget<T>(parent, outName, outX, outY, width, height);
			return Widget<T>(parent, name, inX, inY, width, height);
		}

		static GameObject Widget<T>(GameObject parent, string path, float x, float y, int width, int height) where T : UIWidget
		{
			// Node adds a T even when the object already exists, and GetComponent returns the
			// first T, so on an object that already had one, the older widget is the one that gets
			// sized.
			GameObject go = Node(parent, path, typeof(T));
			go.transform.localPosition = new Vector3(x, y, 0f);
			T widget = go.GetComponent<T>();
			widget.width = width;
			widget.height = height;
			// The GameObject is returned, not the widget, so callers use GetComponent when they
			// need the component.
			return go;
		}

		// The object at the path "a/b/c" under parent, made blank where missing, with the given components added.
		static GameObject Node(GameObject parent, string path, params Type[] components)
		{
			Transform t = parent.transform;
			// Each slash-separated segment is looked up among the current object's direct children
			// and made blank when missing; for example, Options/Icon finds Options and makes Icon
			// under it.
			foreach (string part in path.Split('/'))
			{
				Transform child = t.FindChild(part);
				if (child == null)
				{
					child = new GameObject(part).transform;
					child.parent = t;
					// Assigning parent keeps the world scale, so under a root scaled 0.1 a new
					// child would get a local scale of 10; resetting it keeps sizes in the UI's
					// pixels.
					child.localScale = Vector3.one;
				}
				t = child;
			}
			// Components go only on the last object of the path; the objects along the way stay
			// bare.
			foreach (Type type in components)
				t.gameObject.AddComponent(type);
			return t.gameObject;
		}
	}
}
