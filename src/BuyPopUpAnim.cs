/*
 * Plays the show and hide animation of a buy pop-up as a chain of NGUI tweens, where each step
 * starts the next from its last tween's onFinished callback. Start finds the child widgets, hides
 * them, and hooks the root widget's onChange. On each layout change, the panels and buttons snap
 * onto their In marker rectangles and isDimensionsChanged is set. ComeIn and GoOut record the
 * wanted action and set startWhenPossible. The chain starts at once if layout has arrived;
 * otherwise Update starts it on a later frame. isAnimating refuses a new chain while one runs, and
 * the last step runs and empties onFinishedAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyPopUpAnim : MonoBehaviour
{
	/// <summary>
	/// Activated by ComeIn and deactivated by GoOut at once, before any tween starts.
	/// </summary>
	public UIWidget wall;
	/// <summary>
	/// Divides every tween duration in this class; at speed 2 the 0.5 s root fade takes 0.25 s.
	/// </summary>
	public float speed = 1f;
	/// <summary>
	/// Run once when either chain ends; the list is swapped for a new empty one before running, so
	/// callbacks added meanwhile wait for the next chain.
	/// </summary>
	public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();
	private UIWidget top;
	private UIWidget bottom;
	private UISprite cancelButton;
	private UISprite buyButton;
	private BoxCollider buyButtonCollaider;
	[HideInInspector]
	public UILabel title;
	[HideInInspector]
	public UILabel description;
	[HideInInspector]
	public UILabel price;
	/// <summary>
	/// Marker widgets whose local positions are keyframes: the panels move Out, Middle, In when
	/// showing and reverse when hiding, while the buttons move between Out and In.
	/// </summary>
	private UIWidget topIn;
	private UIWidget topMiddle;
	private UIWidget topOut;
	private UIWidget bottomIn;
	private UIWidget bottomMiddle;
	private UIWidget bottomOut;
	private UISprite cancelButtonIn;
	private UISprite cancelButtonOut;
	private UISprite buyButtonIn;
	private UISprite buyButtonOut;
	private UIWidget mainWidget;
	/// <summary>
	/// Set only by DimensionsChanged; until then ComeIn and GoOut only leave a request for Update.
	/// </summary>
	private bool isDimensionsChanged;
	/// <summary>
	/// Cleared by Step1 and ReverseStep1 even when they return early because a chain is running, so
	/// a request made mid-animation is dropped.
	/// </summary>
	private bool startWhenPossible;
	private eActions action;
	private bool isAnimating;

	private void Start ()
	{
		top = gameObject.transform.FindChild("TopContainer").GetComponent<UIWidget>();
		bottom = gameObject.transform.FindChild("BottomContainer").GetComponent<UIWidget>();
		cancelButton = gameObject.transform.FindChild("CancelButton").GetComponent<UISprite>();
		buyButton = gameObject.transform.FindChild("Buy").GetComponent<UISprite>();
		buyButtonCollaider = buyButton.GetComponent<BoxCollider>();
		title = gameObject.transform.FindChild("PopUpTitle").GetComponent<UILabel>();
		description = gameObject.transform.FindChild("PopUpDetails").GetComponent<UILabel>();
		price = transform.FindChild("Buy/Money").GetComponent<UILabel>();
		
		topIn = gameObject.transform.FindChild("TopContainerIn").GetComponent<UIWidget>();
		topMiddle = gameObject.transform.FindChild("TopContainerMiddle").GetComponent<UIWidget>();
		topOut = gameObject.transform.FindChild("TopContainerOut").GetComponent<UIWidget>();
		bottomIn = gameObject.transform.FindChild("BottomContainerIn").GetComponent<UIWidget>();
		bottomMiddle = gameObject.transform.FindChild("BottomContainerMiddle").GetComponent<UIWidget>();
		bottomOut = gameObject.transform.FindChild("BottomContainerOut").GetComponent<UIWidget>();
		cancelButtonIn = gameObject.transform.FindChild("CancelButtonIn").GetComponent<UISprite>();
		cancelButtonOut = gameObject.transform.FindChild("CancelButtonOut").GetComponent<UISprite>();
		buyButtonIn = gameObject.transform.FindChild("BuyIn").GetComponent<UISprite>();
		buyButtonOut = gameObject.transform.FindChild("BuyOut").GetComponent<UISprite>();
		
		top.alpha = 0;
		bottom.alpha = 0;
		cancelButton.alpha = 0;
		buyButton.alpha = 0;
		title.alpha = 0;
		description.alpha = 0;
		
		mainWidget = gameObject.GetComponent<UIWidget>();
		mainWidget.alpha = 0f;
		// Assignment replaces any earlier onChange handler, and the parts are re-snapped on every
		// change of the root widget.
		mainWidget.onChange = DimensionsChanged;

	
	}
	
	private void DimensionsChanged ()
	{
		// SetRect takes the lower-left corner, so a marker centred at (100, 50) with size 200x80
		// gives x = 100 - 100 = 0 and y = 50 - 40 = 10; the marker's local position is treated as
		// its centre.
		top.SetRect(topIn.transform.localPosition.x - topIn.localSize.x/2, 
		            topIn.transform.localPosition.y - topIn.localSize.y/2, 
		            topIn.localSize.x, 
		            topIn.localSize.y);
		
		bottom.SetRect(bottomIn.transform.localPosition.x - bottomIn.localSize.x/2, 
		               bottomIn.transform.localPosition.y - bottomIn.localSize.y/2, 
		               bottomIn.localSize.x, 
		               bottomIn.localSize.y);
		
		cancelButton.SetRect(cancelButtonIn.transform.localPosition.x - cancelButtonIn.localSize.x/2, 
		                     cancelButtonIn.transform.localPosition.y - cancelButtonIn.localSize.y/2, 
		                     cancelButtonIn.localSize.x, 
		                     cancelButtonIn.localSize.y);
		
		buyButton.SetRect(buyButtonIn.transform.localPosition.x - buyButtonIn.localSize.x/2, 
		                  buyButtonIn.transform.localPosition.y - buyButtonIn.localSize.y/2, 
		                  buyButtonIn.localSize.x, 
		                  buyButtonIn.localSize.y);

		isDimensionsChanged = true;
	}
	
	public void SetPrice (string p)
	{
		price.text = p;
	}

	public void SetTitle (string t)
	{
		title.text = t;
	}

	public void SetDescription (string d)
	{
		description.text = d;
	}
	
	/// <summary>
	/// The now argument is not read here.
	/// </summary>
	public void ComeIn (bool now=false)
	{
		wall.gameObject.SetActive(true);
		action = eActions.ComeIn;

		startWhenPossible = true;
		if (isDimensionsChanged)
		{
			// If layout has already arrived, the chain starts in this call; otherwise Update
			// starts it.
			Step1();
		}
	}
	
	public void GoOut (bool now=false)
	{
		wall.gameObject.SetActive(false);
		action = eActions.GoOut;
		
		startWhenPossible = true;
		if (isDimensionsChanged)
		{
			ReverseStep1();
		}
	}

	private void Step1()
	{
		// Re-enabled on every show request, including one then refused because a chain is running,
		// which undoes deactiveBuyButton.
		buyButtonCollaider.enabled = true;

		startWhenPossible = false;
		if (isAnimating == true)
		{
			return;
		}
		isAnimating = true;
		
		// Fades the whole pop-up in; the true argument makes Step2 a one-shot callback, so it is
		// not run again by a later tween on this object.
		var tw = TweenAlpha.Begin(gameObject, 0.5f/speed, 1f);
		EventDelegate.Add(tw.onFinished, Step2, true);
	}
	
	private void Step2 ()
	{
		// Panels jump to their Out positions while still invisible, so they appear there and then
		// slide.
		top.transform.localPosition = topOut.transform.localPosition;
		bottom.transform.localPosition = bottomOut.transform.localPosition;
		
		TweenAlpha.Begin(top.gameObject, 0.1f/speed, 1f);
		// Only the bottom tween's completion drives the chain; the top tween has the same
		// duration.
		var tw = TweenAlpha.Begin(bottom.gameObject, 0.1f/speed, 1f);
		EventDelegate.Add(tw.onFinished, Step2_1, true);
	}
	
	private void Step2_1 ()
	{
		TweenPosition.Begin(top.gameObject, 0.3f/speed, topMiddle.transform.localPosition);
		var tw = TweenPosition.Begin(bottom.gameObject, 0.3f/speed, bottomMiddle.transform.localPosition);
		EventDelegate.Add(tw.onFinished, Step2_2, true);
	}
	
	private void Step2_2 ()
	{
		// Buttons are parked at their Out positions and made visible while the panels finish
		// sliding in.
		cancelButton.transform.localPosition = cancelButtonOut.transform.localPosition;
		buyButton.transform.localPosition = buyButtonOut.transform.localPosition;
		cancelButton.alpha = 1;
		buyButton.alpha = 1;
		
		TweenPosition.Begin(top.gameObject, 0.3f/speed, topIn.transform.localPosition);
		var tw = TweenPosition.Begin(bottom.gameObject, 0.3f/speed, bottomIn.transform.localPosition);
		EventDelegate.Add(tw.onFinished, Step3, true);
	}
	
	private void Step3 ()
	{
		// The title fade and the button slides start together; Step4 waits only for the buy button
		// slide.
		TweenAlpha.Begin(title.gameObject, 0.2f/speed, 1f);
		TweenPosition.Begin(cancelButton.gameObject, 0.3f/speed, cancelButtonIn.transform.localPosition);
		var tw = TweenPosition.Begin(buyButton.gameObject, 0.3f/speed, buyButtonIn.transform.localPosition);
		EventDelegate.Add(tw.onFinished, Step4, true);
	}
	
	private void Step4 ()
	{
		var tw = TweenAlpha.Begin(description.gameObject, 0.2f/speed, 1f);
		EventDelegate.Add(tw.onFinished, Step5, true);
	}

	private void Step5()
	{
		// End of the show chain; from here a new ComeIn or GoOut can start.
		isAnimating = false;

		if (onFinishedAnimation != null)
		{
			List<EventDelegate> finished = onFinishedAnimation;
			onFinishedAnimation = new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}
	
	/// <summary>
	/// End of the hide chain, behaving like Step5.
	/// </summary>
	private void ReverseStep6()
	{
		isAnimating = false;

		if (onFinishedAnimation != null)
		{
			List<EventDelegate> finished = onFinishedAnimation;
			onFinishedAnimation = new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}
	
	private void ReverseStep5()
	{
		// The root fade lasts 0.5/speed s, but the chain continues after the 0.1/speed s bottom
		// fade, so at speed 1 the callbacks run about 0.4 s before the root is fully transparent.
		TweenAlpha.Begin(gameObject, 0.5f/speed, 0);
		TweenAlpha.Begin(top.gameObject, 0.1f/speed, 0);
		var tw = TweenAlpha.Begin(bottom.gameObject, 0.1f/speed, 0);
		EventDelegate.Add(tw.onFinished, ReverseStep6, true);
	}
	
	private void ReverseStep4 ()
	{
		TweenPosition.Begin(top.gameObject, 0.3f/speed, topOut.transform.localPosition);
		var tw = TweenPosition.Begin(bottom.gameObject, 0.3f/speed, bottomOut.transform.localPosition);
		EventDelegate.Add(tw.onFinished, ReverseStep5, true);
	}
	
	private void ReverseStep3 ()
	{
		TweenPosition.Begin(top.gameObject, 0.3f/speed, topMiddle.transform.localPosition);
		var tw = TweenPosition.Begin(bottom.gameObject, 0.3f/speed, bottomMiddle.transform.localPosition);
		EventDelegate.Add(tw.onFinished, ReverseStep4, true);
	}
	
	private void ReverseStep2 ()
	{
		// Hiding mirrors showing: buttons slide out, panels go to Middle, then Out, then fade.
		TweenPosition.Begin(cancelButton.gameObject, 0.3f/speed, cancelButtonOut.transform.localPosition);
		var tw = TweenPosition.Begin(buyButton.gameObject, 0.3f/speed, buyButtonOut.transform.localPosition);
		EventDelegate.Add(tw.onFinished, ReverseStep3, true);
	}
	
	/// <summary>
	/// Hiding starts by fading the title and description; ReverseStep2 waits only for the
	/// description.
	/// </summary>
	private void ReverseStep1()
	{
		startWhenPossible = false;
		if (isAnimating == true)
		{
			return;
		}
		isAnimating = true;
		
		TweenAlpha.Begin(title.gameObject, 0.2f/speed, 0);
		var tw = TweenAlpha.Begin(description.gameObject, 0.2f/speed, 0);
		EventDelegate.Add(tw.onFinished, ReverseStep2, true);
	}
	
	private void Update()
	{
		// Polled every frame so a request made before layout arrived starts on the first frame
		// after it does.
		if (isDimensionsChanged && startWhenPossible)
		{
			switch (action)
			{
				case eActions.ComeIn:
					Step1();
					break;
				case eActions.GoOut:
					ReverseStep1();
					break;
			}
		}
	}

	/// <summary>
	/// Stops clicks on the buy button until the next show request reaches Step1.
	/// </summary>
	public void deactiveBuyButton ()
	{
		buyButtonCollaider.enabled = false;
	}


	private enum eActions
	{
		ComeIn,
		GoOut
	};
}
