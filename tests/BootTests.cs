/*
 * Boots the game scene for a new player and checks the result after about five seconds of game
 * time. It checks which objects sit under the GameController, where the UI root is placed, the
 * landscape HUD and the ad SDK's start message. It also checks that the reward video loads only
 * once the five-second mark has passed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void GameControllerCreatesTheCoreObjectsAndLoadsTheRewardVideoAfterFiveSecondsOfGameTime()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output goes to a buffer so the SDK's start line can be searched afterwards; the
		// finally block restores it even if the run throws.
		Console.SetOut(log);
		bool loadedEarly;
		try
		{
			GameHost.Start();
			// Runs of 4.8 s and then 0.5 s straddle the five-second point: the video must be
			// absent at 4.8 s and loaded by 5.3 s.
			Engine.Run(4.8f);
			loadedEarly = AdvertManager.Instance.IsRewardVideoLoaded("reward_video");
			Engine.Run(0.5f);
		}
		finally
		{
			Console.SetOut(console);
		}

		Transform controller = UnityEngine.Object.FindObjectOfType<GameController>().transform;
		foreach (string name in new[] { "CarClasses", "Missions", "PlayerProfile", "LightRotator", "GameLogic", "UI Root(3D)" })
			Assert.Equal(controller, GameObject.Find(name).transform.parent);
		Transform uiRoot = GameObject.Find("UI Root(3D)").transform;
		Assert.Equal(-200f, uiRoot.position.x);
		UIWidget hud = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Ingame_Panel));
		Assert.True(hud.width > hud.height, "the landscape root is used on a tablet-sized screen");
		Assert.Contains("Fyber SDK started with app id " + GameController.FyberAppIdAndroid, log.ToString());
		Assert.False(loadedEarly);
		Assert.True(AdvertManager.Instance.IsRewardVideoLoaded("reward_video"));
	}
}
