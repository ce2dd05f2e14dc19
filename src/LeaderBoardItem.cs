/*
 * Fills one leaderboard row with position, name and points labels, a background sprite chosen by
 * type, and a slide-in tween. Init must run before any setter, because it looks up the child
 * widgets by name.
 */
using UnityEngine;

public class LeaderBoardItem : MonoBehaviour
{
	public UIWidget leaderBoardTable;

	private UILabel Position; 
	private UILabel DriverName;
	private UILabel Points;
	private UISprite BackGround;

	public int row_number = 1;

	public void Init()
	{
		Position = transform.FindChild("Position").GetComponent<UILabel>();
		DriverName = transform.FindChild("Name").GetComponent<UILabel>();
		Points = transform.FindChild("Point").GetComponent<UILabel>();
		BackGround = transform.FindChild("BackGround").GetComponent<UISprite>();
	}

	/// <summary>
	/// Type 0 and any unknown type use the dark line, 1 uses the light line and 2 uses the player's
	/// highlighted line.
	/// </summary>
	public void SetBackground(int type)
	{
		switch(type)
		{
		case 0:
		BackGround.spriteName = "menu_content_leaderboard_darkline";
			break;
		case 1:
			BackGround.spriteName = "menu_content_leaderboard_lightline";
			break;
		case 2:
			BackGround.spriteName = "menu_content_leaderboard_playerline2";
			break;

		default:
			BackGround.spriteName = "menu_content_leaderboard_darkline";
			break;
		}
	}



	public void SetPosition(string position)
	{
		Position.text = position;
	}
	
	public void SetDriverName(string name)
	{
		DriverName.text = name;
	}
	
	public void SetPoints(string points)
	{
		Points.text = points;
	}

	public void SetPositionSign(int type)
	{
	}

	public void SetItemPosition(float position)
	{
		Vector3 currPosition = transform.localPosition;
		// Only y is taken from the argument. x is kept, and z becomes 0 because the two-argument
		// Vector3 constructor sets it to zero.
		transform.localPosition = new Vector3(currPosition.x, position);
	}

	public void StartTween(float delay)
	{
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, transform.localPosition);
		// Subtracting -1800 adds 1800 to x, so the row starts 1800 units to the right and eases
		// back to where it is now. Different delays let rows arrive one after another.
		tween.from = transform.localPosition - new Vector3(-1800, 0, 0);
		tween.to = transform.localPosition;
		tween.style = UITweener.Style.Once;
		tween.method = UITweener.Method.EaseOut;
		tween.duration = 0.5f;
		tween.delay = delay;
	}
}
