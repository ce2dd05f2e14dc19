using UnityEngine;

/// <summary>
/// The remote control's buttons, read from the keyboard keys they send. On a TV platform the arrows
/// move the selection between the GameInputNavigation buttons and Ok clicks the selected one.
/// </summary>
public class GameInputController : MonoBehaviour
{
	public enum ButtunType
	{
		Back,
		Up,
		Down,
		Left,
		Right,
		Ok
	}

	/// <summary>
	/// The scene's controller, set when it wakes.
	/// </summary>
	public static GameInputController Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// True in the frame the button went down. All controllers share the keyboard, so controller
	/// is not used.
	/// </summary>
	public bool InputActive(ButtunType type, int controller = 0)
	{
		switch (type)
		{
		case ButtunType.Back:
			return Input.GetKeyDown(KeyCode.Escape);
		case ButtunType.Up:
			return Input.GetKeyDown(KeyCode.UpArrow);
		case ButtunType.Down:
			return Input.GetKeyDown(KeyCode.DownArrow);
		case ButtunType.Left:
			return Input.GetKeyDown(KeyCode.LeftArrow);
		case ButtunType.Right:
			return Input.GetKeyDown(KeyCode.RightArrow);
		case ButtunType.Ok:
			return Input.GetKeyDown(KeyCode.Return);
		}
		return false;
	}

	static bool IsTVPlatform()
	{
		PlatformTypes? platform = PlatformChecker.PlatformType;
		return platform == PlatformTypes.AndroidTV || platform == PlatformTypes.AmazonTV;
	}

	void Update()
	{
		if (!IsTVPlatform())
		{
			return;
		}

		GameInputNavigation selected = GameInputNavigation.selectedObjectNavigation;
		bool arrow = InputActive(ButtunType.Left) || InputActive(ButtunType.Right) || InputActive(ButtunType.Up) || InputActive(ButtunType.Down);

		// With nothing selected (or the selection gone from the list), an arrow selects the first
		// listed button.
		if (selected == null || !selected.addedList)
		{
			if (arrow)
			{
				SelectFirst();
			}
			return;
		}

		GameInputNavigation next = null;
		if (InputActive(ButtunType.Left))
		{
			next = selected.GetLeftButton();
		}
		else if (InputActive(ButtunType.Right))
		{
			next = selected.GetRightButton();
		}
		else if (InputActive(ButtunType.Up))
		{
			next = selected.GetUpButton();
		}
		else if (InputActive(ButtunType.Down))
		{
			next = selected.GetDownButton();
		}
		else if (InputActive(ButtunType.Ok))
		{
			selected.Click();
		}

		if (next != null)
		{
			next.SetSelectedThis();
		}
	}

	void SelectFirst()
	{
		for (int i = 0; i < GameInputNavigation.buttonList.size; i++)
		{
			GameInputNavigation button = GameInputNavigation.buttonList[i] as GameInputNavigation;
			if (button != null && button.addedList && button.IsVisible())
			{
				button.SetSelectedThis();
				return;
			}
		}
	}
}
