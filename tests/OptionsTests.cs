using System;
using UnityEngine;
using Xunit;

// Job 5: the options in the menu scene (scene 1), reached as the results screen reaches it, through LevelLoader.
public class OptionsTests
{
	static string StartInMenu()
	{
		GameCenterOptions.loggedIn = true;
		HelpController.activeTutorial = false;
		string dataPath = GameHost.Start();
		LevelLoader.LoadLevel(1, false);
		Engine.Step(Engine.FrameTime);
		return dataPath;
	}

	static void OpenOptions()
	{
		Engine.Run(2.5f);
		Press("OptionsButton");
		Engine.Run(1f);
	}

	// What NGUI sends to the object under the pointer; an inactive object receives nothing.
	static void Press(string name)
	{
		GameObject target = Example.Program.FindIncludingInactive(name);
		Assert.True(target.activeInHierarchy, name + " is shown");
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static GameObject Find(string name)
	{
		return Example.Program.FindIncludingInactive(name);
	}

	static ProfileData Saved()
	{
		return JsonUtility.FromJson<ProfileData>(PlayerPrefs.GetString("profile"));
	}

	static string Label(string button)
	{
		return Find(button).GetComponentInChildren<UILabel>().text;
	}

	[Fact]
	public void OptionsOpenAfterTheInputDelaySaveASwitchAndTheControlAndBackReturnsToTheMainMenu()
	{
		StartInMenu();
		Engine.Run(0.5f);
		Press("OptionsButton");
		Engine.Run(1f);
		Assert.False(Find("Options Widget").activeSelf, "no input in the first seconds");

		OpenOptions();
		Assert.True(Find("Options Widget").activeSelf);
		Assert.False(Find("Main Menu Widget").activeSelf);
		Assert.Equal(Find("musicButtonIn").transform.localPosition, Find("MusicButton").transform.localPosition);

		Press("MusicButton");
		Press("SwipeControlButton");
		Assert.Equal(0f, Saved().playerSetup.music_volume);
		Assert.Equal(1f, Saved().playerSetup.effect_volume);
		Assert.True(SoundManager.musicMuted);
		Assert.False(SoundManager.sfxMuted);
		Assert.Equal("menu_content_options_off", Find("MusicButton").GetComponent<SwitchAnim>().stateSprite.spriteName);
		Assert.Equal(1, Saved().playerSetup.swipe_control);
		Press("TapControlButton");
		Assert.Equal(0, Saved().playerSetup.swipe_control);

		Engine.Run(1f);
		Press("OptionsBackButton");
		Engine.Run(1.5f);
		Assert.False(Find("Options Widget").activeSelf);
		Assert.True(Find("Main Menu Widget").activeSelf);
		Assert.Equal(Find("musicButtonOut").transform.localPosition, Find("MusicButton").transform.localPosition);
	}

	// The boost is bought on the results screen as the game buys it (the store answers RESULT_OK); the car's
	// purchase is added by the test. A player whose profile lost both gets them back from restore.
	[Fact]
	public void RestoreGivesBackTheBoughtCarAndTheBoostAndSaysSo()
	{
		GameHost.Start();
		Engine.Run(6.5f);
		Press("TapButton");
		Engine.Run(1f);
		for (int i = 0; i < 2; i++)
		{
			Engine.PointerDown(new Vector3(Screen.width / 4f, Screen.height / 2f, 0f));
			Engine.Step(Engine.FrameTime);
			Engine.PointerUp(new Vector3(Screen.width / 4f, Screen.height / 2f, 0f));
			Engine.Run(0.5f);
		}
		Engine.Run(15f);
		BillingStore.NextResult = "RESULT_OK";
		Press("advertButton");
		Assert.True(Profile.Instance.data.PermanentBoost);
		Assert.Single(BillingStore.Purchases);

		LevelLoader.LoadLevel(1, false);
		Engine.Step(Engine.FrameTime);
		Profile.Instance.data.PermanentBoost = false;
		Profile.Save();
		CarClass bought = CarClasses.Instance.carClasses.Find(c => !string.IsNullOrEmpty(c.skuAndroid));
		int carId = bought.carPrefabs[0].GetComponent<CarTuning>().ID;
		Assert.False(Profile.Instance.data.playerCars.HasCar(carId));
		BillingStore.AddPurchase(bought.skuAndroid);

		OpenOptions();
		Press("RestoreButton");
		Assert.True(Saved().playerCars.HasCar(carId));
		Assert.True(Saved().PermanentBoost);
		Assert.True(Find("BuyPanel").GetComponent<BuyPanelController>().window.activeSelf);
		Assert.Equal(Localization.Get("OptionsPanel.Restore Succes"), Find("descriptionLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheLanguageButtonCyclesTheKnownLanguagesAndTheLabelsFollow()
	{
		StartInMenu();
		OpenOptions();
		Assert.Equal(new[] { "English", "Magyar" }, Localization.knownLanguages);
		Assert.Equal("Log out", Label("GooglePlayButton"));

		Press("LanguageButton");
		Engine.Step(Engine.FrameTime);
		Assert.Equal("Magyar", Label("LanguageButton"));
		Assert.Equal("Kijelentkezés", Label("GooglePlayButton"));
		Assert.Equal("Magyar", PlayerPrefs.GetString("Language"));

		Press("LanguageButton");
		Engine.Step(Engine.FrameTime);
		Assert.Equal("English", Label("LanguageButton"));
		Assert.Equal("Log out", Label("GooglePlayButton"));
	}

	[Fact]
	public void SwitchedSettingsSurviveARestart()
	{
		string dataPath = StartInMenu();
		OpenOptions();
		Press("MusicButton");
		Press("SoundButton");
		Press("SwipeControlButton");
		Press("LanguageButton");

		// The player quits (Unity writes the prefs then) and starts the game again.
		PlayerPrefs.Save();
		Engine.Reset(dataPath);
		Example.Scene.Start();
		Assert.True(SoundManager.musicMuted);
		Assert.True(SoundManager.sfxMuted);
		Assert.Equal(1, Profile.Instance.data.playerSetup.swipe_control);
		Assert.Equal("Magyar", Localization.language);
		LevelLoader.LoadLevel(1, false);
		Engine.Step(Engine.FrameTime);
		OpenOptions();
		Assert.Equal("menu_content_options_off", Find("SoundButton").GetComponent<SwitchAnim>().stateSprite.spriteName);
		Assert.Equal("Magyar", Label("LanguageButton"));
	}
}
