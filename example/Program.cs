/*
 * Parses the command line into a run length (--seconds, 60 by default) and a list of time:action
 * steps, starts the game scene, and advances the engine clock to each step's time before
 * performing that step. Steps are sorted by time, and the first step past the run length ends the
 * loop along with every later one. After the steps the clock runs on to the run length, and the
 * final state of the race, results, missions and menu is printed. Perform turns each action into
 * pointer input, a key press, NGUI-style messages, a reachability change, a friend record or the
 * night-race buy offer. An unknown argument stops the run with exit code 2, while an unknown
 * action is only reported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
	// Starts the game scene in the stand-in engine and plays a script of timed input steps (see README.md).
	public static class Program
	{
		/// <summary>
		/// One scripted input: the clock time in seconds, and the action text after the first
		/// colon.
		/// </summary>
		class ScriptStep
		{
			public float time;
			public string action;
		}

		public static int Main(string[] args)
		{
			float seconds = 60f;
			List<ScriptStep> steps = new List<ScriptStep>();
			for (int i = 0; i < args.Length; i++)
			{
				// --seconds takes the next argument; when it is the last argument it falls through
				// to the T:action parse, which fails because there is no colon.
				if (args[i] == "--seconds" && i + 1 < args.Length)
				{
					// float.Parse throws on a value that is not a number, so the run ends with an
					// exception rather than exit code 2.
					seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
					continue;
				}
				// Only the first colon splits time from action: 3:friend:42:Rival:300 gives time 3
				// and action friend:42:Rival:300.
				int colon = args[i].IndexOf(':');
				float time;
				if (colon < 0 || !float.TryParse(args[i].Substring(0, colon), NumberStyles.Float, CultureInfo.InvariantCulture, out time))
				{
					Console.Error.WriteLine("Unknown argument: " + args[i] + " (expected --seconds N or T:action)");
					return 2;
				}
				steps.Add(new ScriptStep { time = time, action = args[i].Substring(colon + 1) });
			}
			// List.Sort is not stable, so steps given the same time have no guaranteed order
			// between them.
			steps.Sort((a, b) => a.time.CompareTo(b.time));

			Engine.Reset();
			Scene.Start();

			foreach (ScriptStep step in steps)
			{
				if (step.time > seconds)
					break;
				// Step times are absolute; a step due at or before the current time, such as one
				// right after a swipe, runs at once.
				RunUntil(step.time);
				// The line shows the clock time actually reached and the car's state before the
				// action is performed.
				Console.WriteLine("[" + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + " s] " + step.action + CarState());
				Perform(step.action);
			}
			// Runs on to the run length even when no steps were given.
			RunUntil(seconds);

			PrintResult();
			// Unity writes the player's prefs when the application quits.
			PlayerPrefs.Save();
			return 0;
		}

		static void RunUntil(float time)
		{
			// The clock only moves forward: from 2.0 to a step at 5.0 it runs 3.0 s, and an
			// earlier or equal time runs nothing.
			if (time > Time.unscaledTime)
				Engine.Run(time - Time.unscaledTime);
		}

		public static void Perform(string action)
		{
			// On the 2048x1536 screen that Scene.Start sets, taps land at (512, 768) and (1536,
			// 768), and swipes move 200 px from the centre x of 1024 to 824 or 1224.
			float middleY = Screen.height / 2f;
			float centreX = Screen.width / 2f;
			switch (action)
			{
			case "tap-left":
				Tap(new Vector3(Screen.width / 4f, middleY, 0f));
				return;
			case "tap-right":
				Tap(new Vector3(Screen.width * 3f / 4f, middleY, 0f));
				return;
			case "swipe-left":
				Swipe(new Vector3(centreX, middleY, 0f), new Vector3(centreX - 200f, middleY, 0f));
				return;
			case "swipe-right":
				Swipe(new Vector3(centreX, middleY, 0f), new Vector3(centreX + 200f, middleY, 0f));
				return;
			}
			if (action == "night-race")
			{
				// Opens the buy panel's night-race offer, standing in for the menu's night-race entry that this project lacks.
				// As on the results screen: enabled only while today's night race is unused and a ticket or the entry cost is at hand.
				bool available = DailyEventController.Instance.IsNightRaceAvailable();
				bool hasTicket = Profile.Instance.data.total.tickets > 0;
				bool canStart = available && (hasTicket || Profile.Instance.data.total.coins >= GameMode.nightRaceEntryCost);
				// The button text is the localized start text with a ticket and otherwise the
				// entry cost as a number; the description key depends only on whether today's race
				// is available.
				BuyPanelController.Instance.ShowPanel(!canStart, BuyPanelType.NightRace, hasTicket ? Localization.Get("BuyPanel.Start Night Race.Start") : GameMode.nightRaceEntryCost.ToString(), Localization.Get(available ? "BuyPanel.Start Night Race.Description" : "BuyPanel.Not Available Night Race.Description"), Localization.Get("BuyPanel.Start Night Race.Title"), hasTicket);
			}
			else if (action == "offline" || action == "online")
			{
				Engine.InternetReachable = action == "online";
			}
			else if (action.StartsWith("friend:"))
			{
				// A friend's record of the selected car's tier, as the platform would deliver it: friend:ID:Name:yards.
				string[] parts = action.Split(':');
				// parts[1] is the ID and parts[2] the name; fewer than four parts throws, and a
				// name containing a colon shifts the yards into the wrong part.
				Profile.Instance.social.myFriends.Add(parts[1], parts[2], null, null);
				// The record goes to the tier of the currently selected car, with the yards parsed
				// in the invariant culture.
				Profile.Instance.social.myFriends.AddRecordForTierByPlayerID(parts[1], TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning), float.Parse(parts[3], CultureInfo.InvariantCulture));
			}
			else if (action.StartsWith("key:"))
			{
				// Enum.Parse ignores case here, so key:f12 works; an unknown key name throws.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), action.Substring(4), true));
			}
			else if (action.StartsWith("press:"))
			{
				Press(action.Substring(6));
			}
			else
			{
				Console.Error.WriteLine("Unknown action: " + action);
			}
		}

		static void Tap(Vector3 position)
		{
			// A tap is a swipe that ends where it began.
			Swipe(position, position);
		}

		static void Swipe(Vector3 from, Vector3 to)
		{
			Engine.PointerDown(from);
			// One frame passes between press and release, so every tap or swipe advances the clock
			// by FrameTime.
			Engine.Step(Engine.FrameTime);
			Engine.PointerUp(to);
		}

		// The press, release and click NGUI's UICamera sends to the object under the pointer.
		static void Press(string name)
		{
			GameObject target = FindIncludingInactive(name);
			if (target == null)
			{
				Console.Error.WriteLine("No object named " + name);
				return;
			}
			if (!target.activeInHierarchy)
				Console.Error.WriteLine(name + " is inactive: as in Unity, it receives no messages");
			// The messages are sent even after the inactive warning; they go out as pressed,
			// released and clicked, in that order, and objects with no receiver ignore them.
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// GameObject.Find first, as Unity would; then every scene object by name, inactive ones too.
		public static GameObject FindIncludingInactive(string name)
		{
			GameObject found = GameObject.Find(name);
			if (found != null)
				return found;
			HashSet<Transform> roots = new HashSet<Transform>();
			// Roots are gathered from the transforms that FindObjectsOfType returns, and each
			// root's whole tree is then walked, so inactive children below those roots are
			// reached.
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				roots.Add(t.root);
			// HashSet iteration order is unspecified, so when two roots hold a matching name,
			// either object may be returned.
			foreach (Transform root in roots)
			{
				Transform match = FindInTree(root, name);
				if (match != null)
					return match.gameObject;
			}
			return null;
		}

		static Transform FindInTree(Transform t, string name)
		{
			// The search is depth-first in child order and checks each object before its children;
			// the first match wins.
			if (t.name == name)
				return t;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform match = FindInTree(t.GetChild(i), name);
				if (match != null)
					return match;
			}
			return null;
		}

		// The player car's lane, gas, lives, speed, slipstream factor and engine pitch, while a race exists.
		static string CarState()
		{
			GameMode mode = GameMode.Instance;
			// Returns an empty string when no race exists, so the step line then shows only the
			// action.
			if (mode == null || mode.car == null)
				return "";
			CarWear wear = mode.car.GetComponent<CarWear>();
			// Reads the first AudioSource on the car sound, and shows a dash when the car has no
			// sound.
			string pitch = mode.car.carSound != null ? mode.car.carSound.GetComponent<AudioSource>().pitch.ToString("0.000", CultureInfo.InvariantCulture) : "-";
			return " (lane " + mode.carcontrol.currentLane + ", gas " + wear.gasTankState.ToString("0.00", CultureInfo.InvariantCulture) + "/" + wear.gasTankCapacity
				+ ", lives " + wear.pistonState + "/" + wear.pistonCapacity + ", speed " + mode.car.myspeed.ToString("0.0", CultureInfo.InvariantCulture) + ", slipstream " + mode.car.slipStream.ToString("0.00", CultureInfo.InvariantCulture) + ", pitch " + pitch + ")";
		}

		static void PrintResult()
		{
			Console.WriteLine("--- result after " + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + " s (scene " + Application.loadedLevel + ") ---");
			// The menu's state is printed only while scene 1 is loaded.
			if (Application.loadedLevel == 1)
				MenuScene.Print();
			Console.WriteLine("sound muted: music " + SoundManager.musicMuted + ", effects " + SoundManager.sfxMuted + (FinishedGUI.instance != null ? "; results input: " + FinishedGUI.instance.activeMenu : ""));
			GameMode mode = GameMode.Instance;
			if (mode != null)
			{
				Console.WriteLine("state: " + mode.state + ", game over reason: " + mode.gameOverReason + CarState());
				// Distance is multiplied by GameMode.YARD and floored, and coins are floored too.
				Console.WriteLine("distance: " + Mathf.FloorToInt(mode.raceStats.distance * GameMode.YARD) + " yd, coins: " + Mathf.FloorToInt(mode.raceStats.coins) + ", overtakes: " + mode.raceStats.overtakes + ", laps: " + mode.lap);
			}
			GameObject finishPanel = GameUIPanels.GetPanel(PanelName.Finish_Panel);
			// With no finish panel, the results and missions sections are skipped.
			if (finishPanel == null)
				return;
			UILabel[] labels = finishPanel.GetComponentsInChildren<UILabel>();
			// Labels on inactive objects are not returned, so an inactive results widget prints as
			// not shown.
			Console.WriteLine(labels.Length > 0 ? "results screen:" : "results screen: not shown");
			foreach (UILabel label in labels)
				Console.WriteLine("  " + label.name + ": " + label.text);
			GameObject missionPanel = GameUIPanels.GetPanel(PanelName.Mission_Panel);
			UIWidget missions = missionPanel != null ? GameUIPanels.GetMainWitget(missionPanel) : null;
			// The missions section is printed only while the mission widget is active in the
			// hierarchy.
			if (missions != null && missions.gameObject.activeInHierarchy)
			{
				Console.WriteLine("missions panel:");
				foreach (UILabel label in missions.GetComponentsInChildren<UILabel>())
					Console.WriteLine("  " + label.name + ": " + label.text + " (colour " + label.color + ")");
				foreach (UIProgressBar bar in missions.GetComponentsInChildren<UIProgressBar>())
					Console.WriteLine("  " + bar.transform.parent.name + "/" + bar.name + ": " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
				foreach (UISprite sprite in missions.GetComponentsInChildren<UISprite>())
					Console.WriteLine("  " + sprite.name + ": sprite " + sprite.spriteName);
			}
		}
	}
}
