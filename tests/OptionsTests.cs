/*
 * Runs the options panel in the menu scene. StartInMenu sets the logged-in and tutorial statics
 * before GameHost.Start, loads scene 1 and steps one frame. OpenOptions waits out the menu's
 * opening input delay before pressing Options. Settings are read back both from the live objects
 * and from the profile JSON in PlayerPrefs, so each switch is checked as saved, not only as shown.
 */
using System;
using UnityEngine;
using Xunit;
using static Example.Program;

// The options in the menu scene (scene 1), reached as the results screen reaches it, through LevelLoader.
public class OptionsTests
{
	static string StartInMenu()
	{
		// Set before the game starts; the logged-in state gives the Google Play button its "Log
		// out" label.
		GameCenterOptions.loggedIn = true;
		HelpController.activeTutorial = false;
		string dataPath = GameHost.Start();
		LevelLoader.LoadLevel(1, false);
		Engine.Step(Engine.FrameTime);
		return dataPath;
	}

	static void OpenOptions()
	{
		// 2.5 s after loading the menu accepts input.
		Engine.Run(2.5f);
		Perform("press:OptionsButton");
		Engine.Run(1f);
	}

	static GameObject Find(string name)
	{
		return FindIncludingInactive(name);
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
		// Pressed at 0.5 s, inside the input delay: the press must be ignored.
		Engine.Run(0.5f);
		Perform("press:OptionsButton");
		Engine.Run(1f);
		Assert.False(Find("Options Widget").activeSelf, "no input in the first seconds");

		OpenOptions();
		Assert.True(Find("Options Widget").activeSelf);
		Assert.False(Find("Main Menu Widget").activeSelf);
		// The music button rests on its "in" marker while the options show and on its "out" marker
		// after Back.
		Assert.Equal(Find("musicButtonIn").transform.localPosition, Find("MusicButton").transform.localPosition);

		Perform("press:MusicButton");
		Perform("press:SwipeControlButton");
		// Music off saves volume 0 and mutes only music. Swipe is saved as 1 and tap as 0.
		Assert.Equal(0f, Saved().playerSetup.music_volume);
		Assert.Equal(1f, Saved().playerSetup.effect_volume);
		Assert.True(SoundManager.musicMuted);
		Assert.False(SoundManager.sfxMuted);
		Assert.Equal("menu_content_options_off", Find("MusicButton").GetComponent<SwitchAnim>().stateSprite.spriteName);
		Assert.Equal(1, Saved().playerSetup.swipe_control);
		Perform("press:TapControlButton");
		Assert.Equal(0, Saved().playerSetup.swipe_control);

		Engine.Run(1f);
		Perform("press:OptionsBackButton");
		Engine.Run(1.5f);
		Assert.False(Find("Options Widget").activeSelf);
		Assert.True(Find("Main Menu Widget").activeSelf);
		Assert.Equal(Find("musicButtonOut").transform.localPosition, Find("MusicButton").transform.localPosition);
	}

	// The boost is bought on the results screen as the game buys it; the car's purchase is added by the test.
	// A player whose profile lost both gets them back from restore.
	[Fact]
	public void RestoreGivesBackTheBoughtCarAndTheBoostAndSaysSo()
	{
		// The boost is bought on the results screen with the store answering OK. Back in the menu
		// it is cleared and saved, as if the profile had lost it.
		Results.Race();
		BillingStore.NextResult = "RESULT_OK";
		Perform("press:advertButton");
		LevelLoader.LoadLevel(1, false);
		Engine.Step(Engine.FrameTime);
		Profile.Instance.data.PermanentBoost = false;
		Profile.Save();
		// The first car class with an Android SKU; its first prefab's ID is the car that restore
		// must add.
		CarClass bought = CarClasses.Instance.carClasses.Find(c => !string.IsNullOrEmpty(c.skuAndroid));
		int carId = bought.carPrefabs[0].GetComponent<CarTuning>().ID;
		Assert.False(Profile.Instance.data.playerCars.HasCar(carId));
		// The store now reports that SKU as bought, so restore finds both purchases.
		BillingStore.AddPurchase(bought.skuAndroid);

		OpenOptions();
		Perform("press:RestoreButton");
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
		// With two known languages each press moves to the other; labels are read after one frame,
		// once they follow the new language.
		Assert.Equal(new[] { "English", "Magyar" }, Localization.knownLanguages);
		Assert.Equal("Log out", Label("GooglePlayButton"));

		Perform("press:LanguageButton");
		Engine.Step(Engine.FrameTime);
		Assert.Equal("Magyar", Label("LanguageButton"));
		Assert.Equal("Kijelentkezés", Label("GooglePlayButton"));
		// The choice is stored under the "Language" key.
		Assert.Equal("Magyar", PlayerPrefs.GetString("Language"));

		Perform("press:LanguageButton");
		Engine.Step(Engine.FrameTime);
		Assert.Equal("English", Label("LanguageButton"));
		Assert.Equal("Log out", Label("GooglePlayButton"));
	}

	[Fact]
	public void SwitchedSettingsSurviveARestart()
	{
		string dataPath = StartInMenu();
		OpenOptions();
		Perform("press:MusicButton");
		Perform("press:SoundButton");
		Perform("press:SwipeControlButton");
		Perform("press:LanguageButton");

		// The player quits (Unity writes the prefs then) and starts the game again.
		PlayerPrefs.Save();
		// The same data path brings the settings back on start, before the menu is even loaded.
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
