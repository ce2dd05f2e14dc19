/*
 * Assembles menu scene 1 from blank objects: a tagged main camera with its alpha quad, the input
 * controller, the GameController that Scene.Controller also builds for the game scene, and one UI
 * root used for both orientations. Build then adds the main menu, plus, credits, options, mission,
 * message and buy panels, hands the remaining panels to MenuPanels.Build, and finally points the
 * main menu at the header made there. Panel gives every panel a screen-sized main widget; the
 * options builders wire the window's buttons, partly through Scene.Fill and partly by reflection
 * on OptionsWidgetController's In and Out fields. Print reads the same objects back after a run
 * and writes their state to the console.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Example
{
	// The menu scene (1) as Unity would load it, built from blank placeholders: the menu's 3D camera, the UI camera
	// and the GameController with the game scene's prefabs, whose UI root holds the main menu, the plus panel, the
	// credits, options, missions, message and buy panels with the children their scripts look up.
	public static class MenuScene
	{
		/// <summary>
		/// These are the names of OptionsWidgetController's sliding item fields; Options and Print
		/// look up each name and its In and Out variants by reflection, so each must match a public
		/// field exactly, or GetField returns null and the call after it throws.
		/// </summary>
		static readonly string[] OptionItems = { "musicButton", "soundButton", "tapButton", "swipeButton", "backButton", "creditsButton", "restoreButton", "localization" };

		public static void Build()
		{
			// A null parent makes this a root object; the MainCamera tag is the one Camera.main
			// looks for.
			GameObject camera = Scene.Node("Main Camera", null, typeof(Camera), typeof(Menu3DCaneraParams));
			camera.tag = "MainCamera";
			camera.GetComponent<Menu3DCaneraParams>().alphaQuad = Scene.Node("AlphaQuad", camera, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			Scene.Node("GameInputController", null, typeof(GameInputController));

			GameComponents components = Scene.Controller();
			// The menu runs no race: its race logic prefab is kept switched off.
			components.gameLogicPrefab.gameObject.SetActive(false);
			// The single menu root serves as both the portrait and the landscape root.
			GuiRootPanelLoader root = Scene.RootAsset("UI Root(3D)");
			components.uiRoot3D = root;
			components.landscapeUiRoot3D = root;

			// Panel returns the main widget, and builders reach the panel object as that widget's
			// parent.
			MainMenuGUI mainMenu = MainMenu(Panel(root, "Main_Menu_Panel", "Main Menu Widget"));
			GameObject plus = Panel(root, "Main_Menu_Plus_Panel", "Main Menu Plus Widget");
			plus.transform.parent.gameObject.AddComponent<MainMenuPlusController>().mainWidget = plus.GetComponent<UIWidget>();
			// The credits come before the options: the options' Start closes the credits, which needs theirs done.
			Credits(Panel(root, "Credits_Panel", "Credits Widget"));
			Options(Panel(root, "Options_Panel", "Options Widget"));
			Scene.MissionPanel(Panel(root, "Mission_Panel", "Mission Widget"));
			Scene.MessagePanel(Panel(root, "Message_Panel", "Message Widget"));
			// The buy panel sits directly under the root, not inside any panel's widget.
			Scene.BuyPanel(root.gameObject);
			MenuPanels.Build(root.gameObject);
			// The header is made by MenuPanels.Build, so this lookup must follow it; passing true
			// includes inactive objects in the search.
			mainMenu.header = root.GetComponentInChildren<HeaderContainerAnim>(true);
		}

		// A direct child of the root named after its PanelName, with its main widget (the screen's size) first.
		static GameObject Panel(GuiRootPanelLoader root, string panelName, string widgetName)
		{
			GameObject panel = Scene.Node(panelName, root.gameObject);
			UIWidget widget = Scene.Node(widgetName, panel, typeof(UIWidget)).GetComponent<UIWidget>();
			// Panels here always get the landscape 2048x1536 size, since one root stands for both
			// orientations.
			widget.width = 2048;
			widget.height = 1536;
			return widget.gameObject;
		}

		static MainMenuGUI MainMenu(GameObject widget)
		{
			// The GUI script goes on the panel and the widget controller on its main widget.
			MainMenuGUI gui = widget.transform.parent.gameObject.AddComponent<MainMenuGUI>();
			gui.mainWidget = widget.AddComponent<MainMenuWidgetController>();
			Scene.Node("OptionsButton", widget, typeof(UISprite), typeof(OptionsButton));
			Scene.Node("MissionsButton", widget, typeof(UISprite), typeof(MissionsButton));
			// Fill gives the button's empty engine-typed fields blank children named after them.
			Scene.Fill(Scene.Node("LeaderBoardButton", widget, typeof(UISprite)).AddComponent<LeaderBoardButton>());
			Scene.Fill(Scene.Node("AchievementsButton", widget, typeof(UISprite)).AddComponent<AchievementsButton>());
			return gui;
		}

		static void Credits(GameObject widget)
		{
			CreditsContoller credits = widget.transform.parent.gameObject.AddComponent<CreditsContoller>();
			credits.creditsScreen = widget.GetComponent<UIWidget>();
			credits.creditsScrollBar = Scene.Node("Scroll Bar", widget, typeof(UIScrollBar)).GetComponent<UIScrollBar>();
			credits.scrollView = Scene.Node("Scroll View", widget, typeof(UIScrollView)).GetComponent<UIScrollView>();
			// The scroll view's vertical bar is the same object as creditsScrollBar, whose value
			// Print reports.
			credits.scrollView.verticalScrollBar = credits.creditsScrollBar;
		}

		// The options window with the sliding items (from the left to their In markers) and the tutorial, log-in and
		// Facebook buttons that stay; beside the widget its back button and the tutorial the help button swaps in.
		static void Options(GameObject widget)
		{
			GameObject panel = widget.transform.parent.gameObject;
			OptionsWidgetController options = widget.AddComponent<OptionsWidgetController>();
			// HelpController sits on the panel; the options window is made under the main widget,
			// while the tutorial is made beside that widget, directly under the panel.
			HelpController help = panel.AddComponent<HelpController>();
			help.optionsWidget = Scene.Node("Options Window", widget, typeof(UIWidget)).GetComponent<UIWidget>();
			GameObject window = help.optionsWidget.gameObject;
			GameObject tutorial = Scene.Node("Tutorial Widget", panel, typeof(UIWidget));
			help.tutorialWidget = tutorial.GetComponent<UIWidget>();
			// The close button calls DeactiveTutorial by name through its EventDelegate, and the
			// tutorial is switched off only after that child exists.
			Scene.Node("TutorialCloseButton", tutorial, typeof(UISprite), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(help, "DeactiveTutorial"));
			tutorial.SetActive(false);
			OptionsPanelController controller = panel.AddComponent<OptionsPanelController>();
			controller.mainWidget = widget.GetComponent<UIWidget>();
			controller.optionsWindget = help.optionsWidget;

			options.musicButton = Switch(window, "MusicButton", SwitchAnim.SwitchType.Music);
			options.soundButton = Switch(window, "SoundButton", SwitchAnim.SwitchType.Sound);
			options.tapButton = Control(window, "TapControlButton", false);
			options.swipeButton = Control(window, "SwipeControlButton", true);
			// The back button is a child of the panel, outside the sliding widget.
			GameObject back = Scene.Node("OptionsBackButton", panel, typeof(UISprite), typeof(MainMenuBackButton));
			options.backButton = back.GetComponent<UISprite>();
			options.mainMenuBackButton = back.GetComponent<MainMenuBackButton>();
			options.mainMenuBackButton.buttonType = BackButtonType.Options;
			options.mainMenuBackButton.tutorial = help;
			CreditsButton credits = Scene.Node("CreditsButton", window, typeof(UISprite)).AddComponent<CreditsButton>();
			credits.optionsController = options;
			credits.tutorial = help;
			options.creditsButton = credits.GetComponent<UISprite>();
			options.restoreButton = Scene.Node("RestoreButton", window, typeof(UISprite), typeof(RestoreButton)).GetComponent<UISprite>();
			options.localization = Scene.Node("LanguageButton", window, typeof(UIWidget)).GetComponent<UIWidget>();
			Scene.Fill(options.localization.gameObject.AddComponent<ChangeLocalizaton>());
			// Fill sets only fields that are still null, so the buttons assigned above stay and
			// the remaining fields become blank children named after them; Marker below reads
			// fields this call fills, so the loop must come after it.
			Scene.Fill(options);
			for (int i = 0; i < OptionItems.Length; i++)
			{
				// i from 0 to 7 gives y 540, 390, 240, 90, -60, -210, -360 and -510; each In
				// marker is 600x120 at x 0, and each Out marker is at x -2048, a screen width to
				// the left.
				float y = 540f - 150f * i;
				UIWidget itemIn = Marker(options, OptionItems[i] + "In", 0f, y);
				itemIn.width = 600;
				itemIn.height = 120;
				Marker(options, OptionItems[i] + "Out", -2048f, y);
			}

			// The help button opens the tutorial by calling ActiveTutorial by name.
			Scene.Node("HelpButton", window, typeof(UISprite), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(help, "ActiveTutorial"));
			Scene.Fill(Scene.Node("GooglePlayButton", window, typeof(UISprite)).AddComponent<GameCenterOptions>());
			GameObject facebook = Scene.Node("FacebookButton", window, typeof(UISprite), typeof(FacebookOptions));
			Scene.Fill(facebook.AddComponent<FacebookLoginOut>());
			// The panel controller is filled last, after its main widget and window fields are
			// set, so those values stay.
			Scene.Fill(controller);
		}

		static UISprite Switch(GameObject window, string name, SwitchAnim.SwitchType type)
		{
			GameObject button = Scene.Node(name, window, typeof(UISprite));
			// Fill returns the SwitchAnim, so the type is set on the filled component.
			Scene.Fill(button.AddComponent<SwitchAnim>()).type = type;
			button.AddComponent<OptionsSwitchButton>();
			return button.GetComponent<UISprite>();
		}

		static UISprite Control(GameObject window, string name, bool swipe)
		{
			OptionsTapAndSwipeButton button = Scene.Node(name, window, typeof(UISprite)).AddComponent<OptionsTapAndSwipeButton>();
			// Each button gets a new SwipeOrTapController of its own; only the swipe flag tells
			// the two apart.
			button.control = new SwipeOrTapController();
			button.swipe = swipe;
			return button.GetComponent<UISprite>();
		}

		static UIWidget Marker(OptionsWidgetController options, string field, float x, float y)
		{
			// The field is read by name, cast to UIWidget and moved; a missing or unfilled field
			// makes this line or the next one throw.
			UIWidget marker = (UIWidget)typeof(OptionsWidgetController).GetField(field).GetValue(options);
			marker.transform.localPosition = new Vector3(x, y, 0f);
			return marker;
		}

		// What the menu shows at the end of an example run: the panels' widgets that are up, where the options' items
		// are, the texts, sprites and bars that show, the saved settings, the credits' scroll and the restorable items.
		public static void Print()
		{
			GameObject root = GameObject.Find("UI Root(3D)");
			// Returns without output when no object has the exact name UI Root(3D).
			if (root == null)
				return;
			Console.WriteLine("menu screen:");
			// Each entry is added with a leading comma and space, which the Substring below
			// strips: ", A, B" becomes "A, B", and an empty list stays empty.
			string shown = "";
			foreach (PanelName name in Enum.GetValues(typeof(PanelName)))
			{
				GameObject panel = GameUIPanels.GetPanel(name);
				if (panel != null && GameUIPanels.GetMainWitget(panel).gameObject.activeInHierarchy)
					shown += ", " + GameUIPanels.GetMainWitget(panel).name;
			}
			// These three objects are found by path under the root; a missing one makes FindChild
			// return null and the check throw.
			foreach (string path in new[] { "Options_Panel/Tutorial Widget", "Message_Panel/Message Widget/panel", "BuyPanel/window" })
				if (root.transform.FindChild(path).gameObject.activeInHierarchy)
					shown += ", " + path;
			shown = shown.Substring(Math.Min(2, shown.Length));
			Console.WriteLine("  shown: " + shown);
			OptionsWidgetController options = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Options_Panel)).GetComponent<OptionsWidgetController>();
			int itemsIn = 0;
			foreach (string item in OptionItems)
			{
				FieldInfo field = typeof(OptionsWidgetController).GetField(item);
				// An item counts as in when its local position equals its In marker's.
				if (((UIWidget)field.GetValue(options)).transform.localPosition == ((UIWidget)typeof(OptionsWidgetController).GetField(item + "In").GetValue(options)).transform.localPosition)
					itemsIn++;
			}
			Console.WriteLine("  options items at their In markers: " + itemsIn + " of " + OptionItems.Length + (options.runningAnimation ? " (moving)" : ""));
			// GetComponentsInChildren without true skips inactive objects, so hidden panels print
			// no labels here.
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text))
					Console.WriteLine("  " + label.transform.parent.name + "/" + label.name + ": " + label.text);
			foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>())
				if (!string.IsNullOrEmpty(sprite.spriteName))
					Console.WriteLine("  " + sprite.transform.parent.name + "/" + sprite.name + " sprite: " + sprite.spriteName);
			foreach (UIProgressBar bar in root.GetComponentsInChildren<UIProgressBar>())
				Console.WriteLine("  " + bar.transform.parent.name + "/" + bar.name + ": " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
			PlayerSetup setup = Profile.Instance.data.playerSetup;
			// swipe_control 0 reads as tap, 1 as swipe, and any other value as not chosen.
			Console.WriteLine("  settings: music volume " + setup.music_volume + " (muted " + SoundManager.musicMuted + "), sound volume " + setup.effect_volume + " (muted " + SoundManager.sfxMuted + "), control " + (setup.swipe_control == 0 ? "tap" : setup.swipe_control == 1 ? "swipe" : "not chosen") + ", language " + Localization.language + ", Google Play logged in " + GameCenterOptions.LoggedIn);
			CreditsContoller credits = GameUIPanels.GetPanel(PanelName.Credits_Panel).GetComponent<CreditsContoller>();
			Console.WriteLine("  credits scroll: " + credits.creditsScrollBar.value.ToString("0.00", CultureInfo.InvariantCulture));
			string cars = "";
			foreach (PlayerCarTuning car in Profile.Instance.data.playerCars.cars)
				cars += " " + car.carID;
			Console.WriteLine("  cars owned:" + cars + "; permanent boost " + Profile.Instance.data.PermanentBoost + "; store purchases " + BillingStore.Purchases.Count);
		}
	}
}
