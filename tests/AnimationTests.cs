/*
 * Drives the menu scene's panel animations and checks where they end. MenuHost.Start boots the
 * host, clears SpecialInputController.inputBlocker, can store a Platform preference, sets the
 * screen size, loads level 1 and steps one frame before it looks up the UI root, and every test
 * begins with it. The tests call ComeIn, GoOut and related methods on the animation components,
 * move simulated time forward with Engine.Run, and then check alphas, local positions, widths,
 * sprite names and label texts. The finished field counts how often Count runs: tests add Count to
 * a finish event just before the call whose end they wait for, then assert the running total.
 */
using UnityEngine;
using Xunit;

// The menu scene's animated panels: the example's menu scene, entered from its game scene on a fresh
// data folder; Start returns its UI root.
public static class MenuHost
{
	/// <summary>
	/// The platform is written to PlayerPrefs before LoadLevel, so code that reads the Platform
	/// preference while loading already sees it; with no argument, no preference is set.
	/// </summary>
	public static Transform Start(string platform = null, int width = 2048, int height = 1536)
	{
		GameHost.Start();
		SpecialInputController.inputBlocker = false;
		if (platform != null)
			PlayerPrefs.SetString("Platform", platform);
		Engine.SetScreen(width, height);
		LevelLoader.LoadLevel(1, true);
		Engine.Step(Engine.FrameTime);
		return GameObject.Find("UI Root(3D)").transform;
	}

	/// <summary>
	/// FindChild walks a slash-separated path one child name at a time and returns null on the
	/// first step it can't match, so a wrong path ends in a NullReferenceException from
	/// GetComponent, which fails the test.
	/// </summary>
	public static T Get<T>(Transform root, string path) where T : Component
	{
		return root.FindChild(path).GetComponent<T>();
	}
}

public class AnimationTests
{
	/// <summary>
	/// xUnit builds a new AnimationTests instance for each test, so this count starts at zero in
	/// every test.
	/// </summary>
	int finished;

	void Count()
	{
		finished++;
	}

	/// <summary>
	/// The total of 10 after GoOut, not 15, shows that each finish listener runs once and is then
	/// dropped: the five Count listeners added before ComeIn must not run again when GoOut ends, so
	/// only the second five add to the count.
	/// </summary>
	[Fact]
	public void EachPanelComesInAndGoesOutToTheEndOnTheFramesAndRunsItsListenersOnce()
	{
		Transform root = MenuHost.Start();
		HeaderContainerAnim header = MenuHost.Get<HeaderContainerAnim>(root, "HeaderContainer");
		CarViewContainerAnim view = MenuHost.Get<CarViewContainerAnim>(root, "CarViewContainer");
		CarPaintContainerAnim paint = MenuHost.Get<CarPaintContainerAnim>(root, "CarPaintContainer");
		CarTuningBarAnim bar = MenuHost.Get<CarTuningBarAnim>(root, "CarTuningContainer/EngineTuningBar");
		BuyPopUpAnim popUp = MenuHost.Get<BuyPopUpAnim>(root, "BuyPopUp");

		EventDelegate.Add(header.onFinishedAnimation, Count);
		EventDelegate.Add(view.onFinishedAnimation, Count);
		EventDelegate.Add(paint.onFinishedAnimation, Count);
		EventDelegate.Add(bar.onFinishedAnimation, Count);
		EventDelegate.Add(popUp.onFinishedAnimation, Count);
		header.ComeIn();
		view.ComeIn();
		paint.ComeIn();
		bar.ComeIn();
		popUp.ComeIn();
		Engine.Run(1f);
		Assert.Equal(0, finished);
		// Six seconds in total cover every panel's in-animation; each panel's Count has then run
		// exactly once.
		Engine.Run(5f);
		Assert.Equal(5, finished);
		foreach (string panel in new[] { "HeaderContainer", "CarViewContainer", "CarPaintContainer", "CarTuningContainer/EngineTuningBar", "BuyPopUp" })
			Assert.Equal(1f, MenuHost.Get<UIWidget>(root, panel).alpha);
		Assert.Equal(root.FindChild("HeaderContainer/LeftIn").localPosition, root.FindChild("HeaderContainer/Left").localPosition);
		Assert.Equal(root.FindChild("CarPaintContainer/PaintButton4In").localPosition, root.FindChild("CarPaintContainer/PaintButton4").localPosition);
		Assert.Equal(root.FindChild("BuyPopUp/BuyIn").localPosition, root.FindChild("BuyPopUp/Buy").localPosition);
		Assert.Equal(1f, MenuHost.Get<UILabel>(root, "CarViewContainer/CarNameConatiner/CarTier").alpha);
		Assert.Equal(600, MenuHost.Get<UIWidget>(root, "CarTuningContainer/EngineTuningBar/Bar").width);
		// The pop-up's wall is active while the pop-up is in and is expected to be inactive again
		// after GoOut.
		Assert.True(MenuHost.Get<UIWidget>(root, "BuyPopUpWall").gameObject.activeSelf);

		EventDelegate.Add(header.onFinishedAnimation, Count);
		EventDelegate.Add(view.onFinishedAnimation, Count);
		EventDelegate.Add(paint.onFinishedAnimation, Count);
		EventDelegate.Add(bar.onFinishedAnimation, Count);
		EventDelegate.Add(popUp.onFinishedAnimation, Count);
		header.GoOut();
		view.GoOut();
		paint.GoOut();
		bar.GoOut();
		popUp.GoOut();
		Engine.Run(6f);
		Assert.Equal(10, finished);
		// CarPaintContainer is left out of this loop; for that panel the test checks the alpha of
		// PaintButton1 instead.
		foreach (string panel in new[] { "HeaderContainer", "CarViewContainer", "CarTuningContainer/EngineTuningBar", "BuyPopUp" })
			Assert.Equal(0f, MenuHost.Get<UIWidget>(root, panel).alpha);
		Assert.Equal(0f, MenuHost.Get<UIWidget>(root, "CarPaintContainer/PaintButton1").alpha);
		Assert.Equal(root.FindChild("HeaderContainer/RightOut").localPosition, root.FindChild("HeaderContainer/Right").localPosition);
		Assert.Equal(root.FindChild("BuyPopUp/TopContainerOut").localPosition, root.FindChild("BuyPopUp/TopContainer").localPosition);
		Assert.False(MenuHost.Get<UIWidget>(root, "BuyPopUpWall").gameObject.activeSelf);
	}

	/// <summary>
	/// The body bar's ComeIn starts, and the GoOut that comes 0.4 s into it is dropped, so five
	/// seconds later the bar is still at full alpha; the header's GoOut and GoOutOptionButton, both
	/// called 0.5 s into its ComeIn, are dropped the same way.
	/// </summary>
	[Fact]
	public void ARequestWaitsForTheLayoutAndOneMadeWhileAnimatingIsDropped()
	{
		Transform root = MenuHost.Start();
		HeaderContainerAnim header = MenuHost.Get<HeaderContainerAnim>(root, "HeaderContainer");
		CarTuningBarAnim bar = MenuHost.Get<CarTuningBarAnim>(root, "CarTuningContainer/BodyTuningBar");
		UIWidget barWidget = bar.GetComponent<UIWidget>();

		// Before the first frame no layout is known: the request starts once it is.
		bar.ComeIn();
		Engine.Run(0.1f);
		Assert.True(barWidget.alpha > 0f);
		Engine.Run(0.3f);
		bar.GoOut();
		Engine.Run(5f);
		Assert.Equal(1f, barWidget.alpha);

		// A request from a finish listener comes once the chain has ended: it starts, and a listener
		// added then waits for its end.
		EventDelegate.Add(bar.onFinishedAnimation, delegate { bar.ComeIn(); EventDelegate.Add(bar.onFinishedAnimation, Count); });
		bar.GoOut();
		// A count of exactly 1 means the Count added inside the listener ran once, at the end of
		// the ComeIn the listener started, and not at the end of the GoOut that was already
		// finishing.
		Engine.Run(6f);
		Assert.Equal(1f, barWidget.alpha);
		Assert.Equal(1, finished);

		header.ComeIn();
		Engine.Run(0.5f);
		header.GoOut();
		header.GoOutOptionButton();
		Engine.Run(6f);
		UIWidget headerWidget = header.GetComponent<UIWidget>();
		Assert.Equal(1f, headerWidget.alpha);
		Assert.Equal(root.FindChild("HeaderContainer/OptionsIn").localPosition, root.FindChild("HeaderContainer/Options").localPosition);
	}

	[Fact]
	public void SignsGetTheirAlphaBackAfterGoOutAndComeInAndTheLastFullSignFlashes()
	{
		Transform root = MenuHost.Start();
		CarTuningBarAnim bar = MenuHost.Get<CarTuningBarAnim>(root, "CarTuningContainer/RunningGearTuningBar");
		UISprite[] signs = root.FindChild("CarTuningContainer/RunningGearTuningBar/Bar/Container").GetComponentsInChildren<UISprite>();
		// Three full signs, then two dimmed to 0.3; signs are compared with these levels to three
		// decimal places.
		float[] levels = { 1f, 1f, 1f, 0.3f, 0.3f };
		bar.ComeIn();
		Engine.Run(5f);
		for (int i = 0; i < signs.Length; i++)
			Assert.Equal(levels[i], signs[i].alpha, 3);

		// GoOut fades every sign to 0, and the next ComeIn must restore each sign's own level, not
		// one alpha shared by all signs.
		bar.GoOut();
		Engine.Run(4f);
		foreach (UISprite sign in signs)
			Assert.Equal(0f, sign.alpha);
		bar.ComeIn();
		Engine.Run(5f);
		for (int i = 0; i < signs.Length; i++)
			Assert.Equal(levels[i], signs[i].alpha, 3);

		EventDelegate.Add(bar.onFinishedSignsAnimation, Count);
		bar.HideSigns();
		Engine.Run(1f);
		Assert.Equal(0f, signs[0].alpha);
		// The shop sets the new level, then the signs flip in to it.
		levels[3] = 1f;
		for (int i = 0; i < signs.Length; i++)
			signs[i].alpha = levels[i];
		EventDelegate.Add(bar.onFinishedSignsAnimation, Count);
		bar.ShowSigns();
		Engine.Run(1f);
		// Two counts: one when HideSigns ends and one when ShowSigns ends, both from
		// onFinishedSignsAnimation.
		Assert.Equal(2, finished);
		for (int i = 0; i < signs.Length; i++)
			Assert.Equal(levels[i], signs[i].alpha, 3);

		// After levels[3] is set to 1, sign 3 is the last full sign. At 0.54 s it is at twice its
		// scale while sign 2 keeps its scale; by 2.54 s it is back, its TweenScale is off, and the
		// flash listener brings finished to 3.
		Vector3 scale = signs[3].transform.localScale;
		EventDelegate.Add(bar.onFinishedFlashAnimation, Count);
		bar.FlashLastSign();
		Engine.Run(0.54f);
		Assert.Equal(scale.x * 2f, signs[3].transform.localScale.x, 3);
		Assert.Equal(scale, signs[2].transform.localScale);
		Engine.Run(2f);
		Assert.Equal(3, finished);
		Assert.Equal(scale.x, signs[3].transform.localScale.x, 3);
		Assert.False(signs[3].GetComponent<TweenScale>().enabled);
	}

	[Fact]
	public void PurchaseButtonLevelUnlockOptionButtonAndLevelBarRunToTheirEnds()
	{
		Transform root = MenuHost.Start();
		CarViewContainerAnim view = MenuHost.Get<CarViewContainerAnim>(root, "CarViewContainer");
		HeaderContainerAnim header = MenuHost.Get<HeaderContainerAnim>(root, "HeaderContainer");
		Transform purchase = root.FindChild("CarViewContainer/PurchaseCar");
		// Both requests come before the layout is known, and both run once it is.
		view.ComeIn();
		EventDelegate.Add(view.onFinishedAnimationPB, Count);
		view.ComeInPurchaseButton();
		Engine.Run(1f);
		Assert.Equal(root.FindChild("CarViewContainer/PurchaseCarIn").localPosition, purchase.localPosition);
		EventDelegate.Add(view.onFinishedAnimationPB, Count);
		view.GoOutPurchaseButton();
		Engine.Run(1f);
		// One count for the purchase button coming in and one for it going out; if the first
		// listener stayed after it ran, the total here would be 3.
		Assert.Equal(2, finished);
		Assert.Equal(root.FindChild("CarViewContainer/PurchaseCarOut").localPosition, purchase.localPosition);
		// A hide asked for while the button still slides in follows once it is in.
		view.ComeInPurchaseButton();
		Engine.Run(0.3f);
		view.GoOutPurchaseButton();
		Engine.Run(1.5f);
		Assert.False(view.isPurchaseButtonVisible);
		Assert.Equal(root.FindChild("CarViewContainer/PurchaseCarOut").localPosition, purchase.localPosition);
		UIWidget viewWidget = view.GetComponent<UIWidget>();
		// Only the purchase button moves, so the view panel itself stays at full alpha.
		Assert.Equal(1f, viewWidget.alpha);
		// A finish listener that asks for the panel again brings it back in.
		EventDelegate.Add(view.onFinishedAnimation, delegate { view.ComeIn(); });
		view.GoOut();
		Engine.Run(4f);
		Assert.Equal(1f, viewWidget.alpha);
		Assert.Equal(1f, MenuHost.Get<UILabel>(root, "CarViewContainer/CarNameConatiner/CarTier").alpha);

		// The ring sprite comes from the level before the one shown: for ShowLevelUnlock(5),
		// Profile.getRequirementsForNextLevel(4) is appended to mission_ring.
		view.ShowLevelUnlock(5);
		Engine.Run(1.2f);
		Assert.Equal("5", MenuHost.Get<UILabel>(root, "CarViewContainer/LevelUnlock/LevelNumber").text);
		Assert.Equal("mission_ring" + Profile.getRequirementsForNextLevel(4), MenuHost.Get<UISprite>(root, "CarViewContainer/LevelUnlock/Background").spriteName);
		Assert.Equal(1f, MenuHost.Get<UIWidget>(root, "CarViewContainer/LevelUnlock").alpha);

		Profile.Instance.data.completedMissionsCount = 1;
		header.ComeIn();
		Engine.Run(6f);
		// With one completed mission the bar is expected at 1 over the current level's
		// requirement; a requirement of 4 would give 0.25.
		float level = 1f / Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel);
		Assert.Equal(level, MenuHost.Get<UIProgressBar>(root, "HeaderContainer/LevelProgressBar").value, 3);
		// A new target set while the bar still moves is reached from where the bar is.
		header.SetLevelBar(1f);
		Engine.Run(0.1f);
		header.SetLevelBar(0.1f);
		Engine.Run(1f);
		Assert.Equal(0.1f, MenuHost.Get<UIProgressBar>(root, "HeaderContainer/LevelProgressBar").value, 3);
		EventDelegate.Add(header.onFinishedAnimation, Count);
		header.GoOutOptionButton();
		Engine.Run(1f);
		// The third count comes from header.onFinishedAnimation when GoOutOptionButton ends; the
		// header's ComeIn earlier had no Count listener.
		Assert.Equal(3, finished);
		Assert.Equal(root.FindChild("HeaderContainer/OptionsOut").localPosition, root.FindChild("HeaderContainer/Options").localPosition);
	}

	[Fact]
	public void PricesColoursAndArrowStrings()
	{
		Transform root = MenuHost.Start();
		Engine.Run(1f);
		BuyButtonWidgetController buy = MenuHost.Get<BuyButtonWidgetController>(root, "BuyButtonWidget");
		buy.ConfigureBuyButton("car_2");
		Assert.Equal("$0.99", buy.money.text);
		buy.ConfigureBuyButton("car_99");
		// car_2 is expected to have a known price and car_99 none, so the money label falls back
		// to Price unknown.
		Assert.Equal("Price unknown", buy.money.text);

		CarTuningBarAnim bar = MenuHost.Get<CarTuningBarAnim>(root, "CarTuningContainer/EngineTuningBar");
		UILabel price = MenuHost.Get<UILabel>(root, "CarTuningContainer/EngineTuningBar/Bar/Price");
		UISprite holder = MenuHost.Get<UISprite>(root, "CarTuningContainer/EngineTuningBar/IconHolderEngine");
		bar.SetPrice("1200");
		bar.SetColors(CarTuningBarAnim.tColors.NotEnoughtMoney);
		Assert.Equal("1200", price.text);
		Assert.Equal(new Color(1f, 0f, 0f), price.gradientBottom);
		Assert.Equal("menu_content_upgrade_iconholder_red", holder.spriteName);
		bar.SetColors(CarTuningBarAnim.tColors.NotAvailable);
		Assert.Equal("-", price.text);
		bar.SetColors(CarTuningBarAnim.tColors.Maximized);
		Assert.Equal(new Color(1f, 0.45098039215686270f, 0f), price.gradientBottom);
		Assert.Equal("menu_content_upgrade_iconholder_blue", holder.spriteName);
		bar.SetColors(CarTuningBarAnim.tColors.Normal);
		Assert.Equal("menu_content_upgrade_iconholder_green", holder.spriteName);

		MainMenuTuningBarAnimation arrows = MenuHost.Get<MainMenuTuningBarAnimation>(root, "MainMenuTuningBars");
		arrows.bodyTuningLabel.text = "old";
		// The expected strings fit this reading of the arguments: (1, 5, 3, 0) gives the engine
		// label 5 arrows, 1 white, then orange up to the 3rd, then 2 grey, and clears the other
		// labels; (0, 3, 1, 1) gives the body label 3 arrows with 0 white, 1 orange and 2 grey,
		// and clears the engine label.
		arrows.SetRange(1, 5, 3, 0);
		Assert.Equal("", arrows.bodyTuningLabel.text);
		Engine.Run(0.3f);
		// One arrow is 12 characters of markup, so five would be 60; a shorter string after 0.3 s
		// shows that the arrows appear over time, and the full string is there by 0.8 s.
		Assert.True(arrows.engineTuningLabel.text.Length < 5 * "[FFFFFF]>[-]".Length);
		Engine.Run(0.5f);
		Assert.Equal("[FFFFFF]>[-][FFA100]>[-][FFA100]>[-][808080]>[-][808080]>[-]", arrows.engineTuningLabel.text);
		arrows.SetRange(0, 3, 1, 1);
		Engine.Run(0.8f);
		Assert.Equal("", arrows.engineTuningLabel.text);
		Assert.Equal("[FFA100]>[-][808080]>[-][808080]>[-]", arrows.bodyTuningLabel.text);
	}
}
