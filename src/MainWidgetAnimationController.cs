using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slides the widget's items between their In and Out markers: in when the widget is enabled, out
/// on HideWidget, which then deactivates the widget. runningAnimation is true while they move.
/// </summary>
public class MainWidgetAnimationController : MonoBehaviour
{
	public float animationSpeed = 0.5f;

	public bool runningAnimation;

	/// <summary>
	/// Blocks the hardware-button shortcuts (SpecialInputController) while the items move.
	/// </summary>
	public bool deactiveSpecialButtons;

	/// <summary>
	/// Plays the GUI come-in and go-out sounds with the moves.
	/// </summary>
	public bool isComeSounds;

	class Item
	{
		public UIWidget widget;
		public UIWidget itemIn;
		public UIWidget itemOut;
	}

	List<Item> items = new List<Item>();

	bool keepWidth;
	bool keepHeight;
	int border;

	int moving;
	bool deactivateWhenOut;

	public void Initialize()
	{
		items = new List<Item>();
		runningAnimation = false;
	}

	public void AddItem(UIWidget item, UIWidget itemIn, UIWidget itemOut)
	{
		Item entry = new Item();
		entry.widget = item;
		entry.itemIn = itemIn;
		entry.itemOut = itemOut;
		items.Add(entry);
	}

	/// <summary>
	/// Items take the size of their In marker, keeping their own width or height when asked,
	/// grown by border pixels on each side.
	/// </summary>
	public void SetDimensions(bool keepWidth, bool keepHeight, int border)
	{
		this.keepWidth = keepWidth;
		this.keepHeight = keepHeight;
		this.border = border;
		ApplyDimensions();
	}

	void ApplyDimensions()
	{
		foreach (Item item in items)
		{
			if (!keepWidth)
			{
				item.widget.width = item.itemIn.width + 2 * border;
			}
			if (!keepHeight)
			{
				item.widget.height = item.itemIn.height + 2 * border;
			}
		}
	}

	/// <summary>
	/// The items wait at their Out markers and start moving in on the next frame, after Start
	/// has added them.
	/// </summary>
	protected virtual void OnEnable()
	{
		runningAnimation = true;
		foreach (Item item in items)
		{
			item.widget.transform.localPosition = item.itemOut.transform.localPosition;
		}
		StartCoroutine(ComeIn());
	}

	IEnumerator ComeIn()
	{
		yield return null;
		ApplyDimensions();
		if (isComeSounds)
		{
			SoundManager.PlayGuiComeInSound(1);
		}
		foreach (Item item in items)
		{
			item.widget.transform.localPosition = item.itemOut.transform.localPosition;
		}
		Move(true, false);
	}

	/// <summary>
	/// playSound false leaves the go-out sound to the caller, as the results screen plays its own. A
	/// widget that is not shown has nothing to hide.
	/// </summary>
	public void HideWidget(bool playSound = true)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (isComeSounds && playSound)
		{
			SoundManager.PlayGuiGoOutSound(1);
		}
		Move(false, true);
	}

	void Move(bool moveIn, bool deactivate)
	{
		runningAnimation = true;
		deactivateWhenOut = deactivate;
		if (deactiveSpecialButtons)
		{
			SpecialInputController.inputBlocker = true;
		}
		moving = 0;
		foreach (Item item in items)
		{
			Vector3 target = (moveIn ? item.itemIn : item.itemOut).transform.localPosition;
			if (!item.widget.gameObject.activeInHierarchy)
			{
				item.widget.transform.localPosition = target;
				continue;
			}
			moving++;
			TweenPosition tween = TweenPosition.Begin(item.widget.gameObject, animationSpeed, target);
			EventDelegate.Add(tween.onFinished, ItemArrived, true);
		}
		if (moving == 0)
		{
			Finished();
		}
	}

	void ItemArrived()
	{
		moving--;
		if (moving == 0)
		{
			Debug.Log(name + (deactivateWhenOut ? ": slid out" : ": slid in"));
			Finished();
		}
	}

	void Finished()
	{
		runningAnimation = false;
		if (deactiveSpecialButtons)
		{
			SpecialInputController.inputBlocker = false;
		}
		if (deactivateWhenOut)
		{
			gameObject.SetActive(false);
		}
	}
}
