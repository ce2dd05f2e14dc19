// Stand-in for NGUI's UIButton: a button that can be switched off and runs its onClick list when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	[SerializeField] protected bool mIsEnabled = true;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
