using UnityEngine;

/// <summary>
/// The remote control's buttons, read from the keyboard keys they send.
/// </summary>
public class GameInputController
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

	static GameInputController instance;

	public static GameInputController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameInputController();
			}
			return instance;
		}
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
}
