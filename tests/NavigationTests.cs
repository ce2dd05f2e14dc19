/*
 * Checks the screenshot key and the remote-style menu navigation. F12 writes one PNG of the
 * configured size, and the arrow keys move UICamera's selection among buttons whose
 * GameInputNavigation has added them to the list. OK presses the selected button, and Back reaches
 * a pop-up's cancel button. The platform and screen orientation pick which header and title
 * objects are active. PressLog records the OnPress messages a button receives, so a press and its
 * release can be seen in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class NavigationTests
{
	class PressLog : MonoBehaviour
	{
		public List<bool> presses = new List<bool>();

		void OnPress(bool isDown)
		{
			presses.Add(isDown);
		}
	}

	[Fact]
	public void F12WritesAPngOfTheConfiguredSizeAndASecondRequestDuringTheCaptureIsIgnored()
	{
		string dataPath = GameHost.Start();
		Engine.Run(0.5f);
		Engine.PressKey(KeyCode.F12);
		Engine.Step(0.02f);
		// Exactly one PNG must exist in the data folder's Screenshots directory one frame after
		// F12.
		string[] files = Directory.GetFiles(Path.Combine(dataPath, "Screenshots"), "*.png");
		Assert.Single(files);
		byte[] png = File.ReadAllBytes(files[0]);
		// The header bytes and the IHDR chunk name at offset 12 are checked. Width and height are
		// big-endian 32-bit values at offsets 16 and 20 and must be 1024 by 768.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
		Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
		Assert.Equal(1024, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
		Assert.Equal(768, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);

		CameraScreenshotCreator creator = UnityEngine.Object.FindObjectOfType<CameraScreenshotCreator>();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			// Two direct calls and an F12 press arrive together, and two frames follow; only one
			// "Took screenshot to: " line may be logged for all of them.
			creator.TakeScreenshot();
			creator.TakeScreenshot();
			Engine.PressKey(KeyCode.F12);
			Engine.Step(0.02f);
			Engine.Step(0.02f);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("Took screenshot to: "));
	}

	[Fact]
	public void OnATvTheArrowsMoveTheHighlightedSelectionBetweenTheMenuButtons()
	{
		// Starts the menu as the TV platform; root is the menu's root transform.
		Transform root = MenuHost.Start("AndroidTV");
		Engine.Run(0.1f);
		GameObject[] paint = new GameObject[5];
		for (int i = 1; i <= 4; i++)
			paint[i] = root.FindChild("CarPaintContainer/PaintButton" + i).gameObject;

		// With nothing selected, the first right arrow lands on the first paint button; later
		// arrows step to a neighbour.
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Step(0.02f);
		Assert.Equal(paint[1], UICamera.selectedObject);
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Run(0.1f);
		Assert.Equal(paint[2], UICamera.selectedObject);
		// Only the selected button carries an active highlight effect, parented under it and part
		// way through fading in; the previous button's effect is switched off.
		ButtonSelectedEffect effect = paint[2].GetComponent<GameInputNavigation>().effect;
		Assert.True(effect.enableEffect && effect.gameObject.activeInHierarchy && effect.transform.parent == paint[2].transform);
		Assert.InRange(effect.GetComponent<UIWidget>().alpha, 0.01f, 1f);
		Assert.False(paint[1].GetComponent<GameInputNavigation>().effect.gameObject.activeSelf);
		Engine.PressKey(KeyCode.LeftArrow);
		Engine.Step(0.02f);
		Assert.Equal(paint[1], UICamera.selectedObject);

		// A faded button leaves the list and returns when visible; a hidden one leaves it too.
		paint[2].GetComponent<UIWidget>().alpha = 0f;
		// After 0.6 s the zero-alpha button has left the list, so a right arrow from button 1
		// skips to button 3.
		Engine.Run(0.6f);
		Assert.False(paint[2].GetComponent<GameInputNavigation>().addedList);
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Step(0.02f);
		Assert.Equal(paint[3], UICamera.selectedObject);
		paint[2].GetComponent<UIWidget>().alpha = 1f;
		paint[4].SetActive(false);
		// Button 2 is visible again and button 4 is inactive. After 0.6 s a left arrow from 3
		// reaches 2, and two right arrows stop at 3 because 4 has gone.
		Engine.Run(0.6f);
		Engine.PressKey(KeyCode.LeftArrow);
		Engine.Step(0.02f);
		Assert.Equal(paint[2], UICamera.selectedObject);
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Step(0.02f);
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Step(0.02f);
		Assert.Equal(paint[3], UICamera.selectedObject);
		// The remote's OK key presses and releases the selected button.
		PressLog log = paint[3].AddComponent<PressLog>();
		Engine.PressKey(KeyCode.Return);
		Engine.Step(0.02f);
		// A single OK press reaches the button as OnPress(true) and then OnPress(false) within one
		// frame.
		Assert.Equal(new[] { true, false }, log.presses.ToArray());

		// The pop-up's cancel button answers the remote's Back key once the pop-up is in.
		BuyPopUpAnim popUp = root.FindChild("BuyPopUp").GetComponent<BuyPopUpAnim>();
		GameObject cancel = root.FindChild("BuyPopUp/CancelButton").gameObject;
		// Back pressed before the pop-up has come in changes nothing: the selection stays on
		// button 3.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(0.6f);
		Assert.Equal(paint[3], UICamera.selectedObject);
		popUp.ComeIn();
		Engine.Run(3f);
		// Once the pop-up is in, Back selects its cancel button and turns off its wall at once,
		// and three seconds later the pop-up has faded to alpha 0.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(0.02f);
		Assert.Equal(cancel, UICamera.selectedObject);
		Assert.False(popUp.wall.gameObject.activeSelf);
		Engine.Run(3f);
		Assert.Equal(0f, popUp.GetComponent<UIWidget>().alpha);
	}

	[Fact]
	public void ObjectsArePickedByPlatformAndOrientationAndArrowsMoveNothingOffTheTv()
	{
		Transform root = MenuHost.Start("AndroidTV");
		Engine.Step(0.02f);
		// On the TV in landscape the quit button and landscape title show, while the white line
		// and portrait title are hidden.
		Assert.True(root.FindChild("HeaderContainer/Quit Button").gameObject.activeSelf);
		Assert.False(root.FindChild("HeaderContainer/whiteLine").gameObject.activeSelf);
		Assert.True(root.FindChild("LeaderBoard/TitleLandscape").gameObject.activeSelf);
		Assert.False(root.FindChild("LeaderBoard/TitlePortrait").gameObject.activeSelf);

		// No platform at 1536 by 2048 gives a portrait screen, which flips each of these four
		// objects.
		root = MenuHost.Start(null, 1536, 2048);
		Engine.Run(1f);
		Assert.False(root.FindChild("HeaderContainer/Quit Button").gameObject.activeSelf);
		Assert.True(root.FindChild("HeaderContainer/whiteLine").gameObject.activeSelf);
		Assert.False(root.FindChild("LeaderBoard/TitleLandscape").gameObject.activeSelf);
		Assert.True(root.FindChild("LeaderBoard/TitlePortrait").gameObject.activeSelf);
		root.FindChild("CarPaintContainer").GetComponent<CarPaintContainerAnim>().ComeIn(true);
		Engine.Run(1f);
		// The button is in the navigation list, yet away from the TV platform an arrow key selects
		// nothing.
		Assert.True(root.FindChild("CarPaintContainer/PaintButton2").GetComponent<GameInputNavigation>().addedList);
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Step(0.02f);
		Assert.Null(UICamera.selectedObject);
	}
}
