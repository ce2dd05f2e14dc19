using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's car: a tap on the left or right half of the screen, or a swipe, moves the desired
/// lane by one, as the profile's swipe_control setting says (1 = swipe, otherwise tap).
/// </summary>
public class CarControl_Player : CarControl
{
	/// <summary>
	/// Horizontal pixels a swipe must cover to count.
	/// </summary>
	public float swipeThreshold = 50f;

	private bool swiping;
	private Vector3 swipeStart;

	public override List<LaneSetup> lanes
	{
		get { return GameMode.Instance.allLanes; }
	}

	protected override void Start()
	{
		base.Start();
		turning = GameMode.Instance.playerTurningLevel;
	}

	protected override void Update()
	{
		base.Update();
		HandleInput();
		GameMode.Instance.carIsInTheServiceLane(currentLane == 0);
	}

	void HandleInput()
	{
		if (GameMode.Instance.state != GameMode.eState.ingame || Time.timeScale <= 0f)
		{
			swiping = false;
			return;
		}

		if (Profile.Instance.data.playerSetup.swipe_control == 1)
		{
			if (Input.GetMouseButtonDown(0))
			{
				swiping = true;
				swipeStart = Input.mousePosition;
			}
			if (swiping && Input.GetMouseButtonUp(0))
			{
				swiping = false;
				float dx = Input.mousePosition.x - swipeStart.x;
				if (dx < -swipeThreshold)
					ChangeLane(-1);
				else if (dx > swipeThreshold)
					ChangeLane(1);
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			ChangeLane(Input.mousePosition.x < Screen.width / 2f ? -1 : 1);
		}
	}

	void ChangeLane(int direction)
	{
		desiredLane = Mathf.Clamp(desiredLane + direction, 0, lanes.Count - 1);
	}
}
