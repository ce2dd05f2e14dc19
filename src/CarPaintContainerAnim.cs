/*
 * Animates four paint buttons and two background line sprites in and out with chained NGUI tweens.
 * The root widget's onChange snaps each button onto its In marker and sets isDimensionsChanged.
 * ComeIn and GoOut then either start the chain at once or leave a request that Update picks up.
 * Only ComeIn uses its now flag, which places everything without tweens. On Android TV the parts
 * are never hidden, and ComeIn, GoOut and Update do nothing. Each chain ends by running and
 * clearing onFinishedAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarPaintContainerAnim : MonoBehaviour
{
	/// <summary>
	/// Divides the root fade and the slide durations, but the button fades use fixed times; at
	/// speed 2 the root fade takes 0.75 s while button fade-ins stay 0.2 s.
	/// </summary>
	public float speed = 1f;
	/// <summary>
	/// Run once when either chain ends; the list is swapped for a new empty one first, so callbacks
	/// added meanwhile wait for the next chain.
	/// </summary>
	public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();
	private UIWidget pj1;
	private UIWidget pj2;
	private UIWidget pj3;
	private UIWidget pj4;
	private UIWidget pj1In;
	private UIWidget pj2In;
	private UIWidget pj3In;
	private UIWidget pj4In;
	private UIWidget pj1Out;
	private UIWidget pj2Out;
	private UIWidget pj3Out;
	private UIWidget pj4Out;
	private UISprite backGroundlinesLeft;
	private UISprite backGroundlinesRight;
	private UIWidget mainWidget;
	private bool isDimensionsChanged;
	private bool startWhenPossible;
	/// <summary>
	/// Set by both ComeIn and GoOut but read only by Step1.
	/// </summary>
	private bool immediate;
	private eActions action;
	private bool isAnimating;
	private bool isAndroidTV = false;

	private void Start ()
	{

		// Decided once here; on Android TV the parts keep their alpha, yet DimensionsChanged is
		// still hooked and snaps the buttons.
		isAndroidTV = (PlatformChecker.PlatformType == PlatformTypes.AndroidTV);

		pj1 = gameObject.transform.FindChild("PaintButton1").GetComponent<UIWidget>();
		pj2 = gameObject.transform.FindChild("PaintButton2").GetComponent<UIWidget>();
		pj3 = gameObject.transform.FindChild("PaintButton3").GetComponent<UIWidget>();
		pj4 = gameObject.transform.FindChild("PaintButton4").GetComponent<UIWidget>();
		pj1In = gameObject.transform.FindChild("PaintButton1In").GetComponent<UIWidget>();
		pj2In = gameObject.transform.FindChild("PaintButton2In").GetComponent<UIWidget>();
		pj3In = gameObject.transform.FindChild("PaintButton3In").GetComponent<UIWidget>();
		pj4In = gameObject.transform.FindChild("PaintButton4In").GetComponent<UIWidget>();
		pj1Out = gameObject.transform.FindChild("PaintButton1Out").GetComponent<UIWidget>();
		pj2Out = gameObject.transform.FindChild("PaintButton2Out").GetComponent<UIWidget>();
		pj3Out = gameObject.transform.FindChild("PaintButton3Out").GetComponent<UIWidget>();
		pj4Out = gameObject.transform.FindChild("PaintButton4Out").GetComponent<UIWidget>();

		backGroundlinesLeft = gameObject.transform.FindChild("BGLeft").GetComponent<UISprite>();
		backGroundlinesRight = gameObject.transform.FindChild("BGRight").GetComponent<UISprite>();

		mainWidget = gameObject.GetComponent<UIWidget>();

		if (!isAndroidTV)
		{
			backGroundlinesLeft.alpha = 0;
			backGroundlinesRight.alpha = 0;
			pj1.alpha = 0;
			pj2.alpha = 0;
			pj3.alpha = 0;
			pj4.alpha = 0;
			mainWidget.alpha = 0f;
		}

		mainWidget.onChange = DimensionsChanged;

	
	}
	
	private void DimensionsChanged ()
	{
		// SetRect takes the lower-left corner, so a marker centred at (40, -20) with size 80x60
		// gives x = 0 and y = -50; the marker's local position is treated as its centre.
		pj1.SetRect(pj1In.transform.localPosition.x - pj1In.localSize.x/2, 
		            pj1In.transform.localPosition.y - pj1In.localSize.y/2, 
		            pj1In.localSize.x, 
		            pj1In.localSize.y);
		
		pj2.SetRect(pj2In.transform.localPosition.x - pj2In.localSize.x/2, 
		            pj2In.transform.localPosition.y - pj2In.localSize.y/2, 
		            pj2In.localSize.x, 
		            pj2In.localSize.y);
		
		pj3.SetRect(pj3In.transform.localPosition.x - pj3In.localSize.x/2, 
		            pj3In.transform.localPosition.y - pj3In.localSize.y/2, 
		            pj3In.localSize.x, 
		            pj3In.localSize.y);
		
		pj4.SetRect(pj4In.transform.localPosition.x - pj4In.localSize.x/2, 
		            pj4In.transform.localPosition.y - pj4In.localSize.y/2, 
		            pj4In.localSize.x, 
		            pj4In.localSize.y);

		isDimensionsChanged = true;
	}
	
	public void ComeIn (bool now=false)
	{
		if (!isAndroidTV)
		{
			// Stored for Step1, which may run now or on a later frame from Update.
			immediate = now;
			action = eActions.ComeIn;
			
			startWhenPossible = true;
			if (isDimensionsChanged)
			{
				Step1();
			}
		}
	}
	
	public void GoOut (bool now=false)
	{
		if (!isAndroidTV)
		{
			immediate = now;
			action = eActions.GoOut;
			
			startWhenPossible = true;
			if (isDimensionsChanged)
			{
				ReverseStep1();
			}
		}
	}

	private void Step1()
	{
		startWhenPossible = false;
		if (isAnimating == true)
		{
			return;
		}
		isAnimating = true;
		
		// Immediate mode sets final alphas and In positions, then calls Step3 synchronously, so
		// callbacks run before ComeIn returns.
		if (immediate)
		{
			mainWidget.alpha = 1;
			pj1.alpha = 1;
			pj2.alpha = 1;
			pj3.alpha = 1;
			pj4.alpha = 1;
			
			pj1.transform.localPosition = pj1In.transform.localPosition;
			pj2.transform.localPosition = pj2In.transform.localPosition;
			pj3.transform.localPosition = pj3In.transform.localPosition;
			pj4.transform.localPosition = pj4In.transform.localPosition;
			
			backGroundlinesLeft.alpha = 1;
			backGroundlinesRight.alpha = 1;
			Step3();
		}
		else
		{		
			// Fades the root in over 1.5/speed s before the buttons appear.
			var tw = TweenAlpha.Begin(gameObject, 1.5f/speed, 1f);
			EventDelegate.Add(tw.onFinished, Step2, true);
		}
	}
	
	private void Step2 ()
	{
		// Buttons jump to their Out positions while invisible, then fade in and slide to In
		// together.
		pj1.transform.localPosition = pj1Out.transform.localPosition;
		pj2.transform.localPosition = pj2Out.transform.localPosition;
		pj3.transform.localPosition = pj3Out.transform.localPosition;
		pj4.transform.localPosition = pj4Out.transform.localPosition;
		
		TweenAlpha.Begin(pj1.gameObject, 0.2f, 1f);
		TweenAlpha.Begin(pj2.gameObject, 0.2f, 1f);
		TweenAlpha.Begin(pj3.gameObject, 0.2f, 1f);
		TweenAlpha.Begin(pj4.gameObject, 0.2f, 1f);
		
		// Only pj1's tween drives the chain; all four slides share one duration.
		var tw = TweenPosition.Begin(pj1.gameObject, 0.5f/speed, pj1In.transform.localPosition);
		TweenPosition.Begin(pj2.gameObject, 0.5f/speed, pj2In.transform.localPosition);
		TweenPosition.Begin(pj3.gameObject, 0.5f/speed, pj3In.transform.localPosition);
		TweenPosition.Begin(pj4.gameObject, 0.5f/speed, pj4In.transform.localPosition);
		EventDelegate.Add(tw.onFinished, Step3, true);
	}
	
	private void Step3 ()
	{
		TweenAlpha.Begin(backGroundlinesLeft.gameObject, 0.5f/speed, 1f);
		TweenAlpha.Begin(backGroundlinesRight.gameObject, 0.5f/speed, 1f);

		// The background lines are still fading when isAnimating clears and callbacks run.
		isAnimating = false;

		if (onFinishedAnimation != null)
		{
			List<EventDelegate> finished = onFinishedAnimation;
			onFinishedAnimation = new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}
	
	private void ReverseStep3()
	{
		// End of the hide chain; the root widget's alpha is left unchanged, so only the children
		// disappear.
		isAnimating = false;

		if (onFinishedAnimation != null)
		{
			List<EventDelegate> finished = onFinishedAnimation;
			onFinishedAnimation = new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}
	
	private void ReverseStep2()
	{

		// Fixed 0.5 s fades, independent of speed.
		TweenAlpha.Begin(pj1.gameObject, 0.5f, 0);
		TweenAlpha.Begin(pj2.gameObject, 0.5f, 0);
		TweenAlpha.Begin(pj3.gameObject, 0.5f, 0);
		TweenAlpha.Begin(pj4.gameObject, 0.5f, 0);

		var tw = TweenPosition.Begin(pj1.gameObject, 0.5f/speed, pj1Out.transform.localPosition);
		TweenPosition.Begin(pj2.gameObject, 0.5f/speed, pj2Out.transform.localPosition);
		TweenPosition.Begin(pj3.gameObject, 0.5f/speed, pj3Out.transform.localPosition);
		TweenPosition.Begin(pj4.gameObject, 0.5f/speed, pj4Out.transform.localPosition);
		EventDelegate.Add(tw.onFinished, ReverseStep3, true);
	}
	
	private void ReverseStep1()
	{
		startWhenPossible = false;
		if (isAnimating == true)
		{
			return;
		}
		isAnimating = true;
		
		// The line fades and the button slides start in the same frame; ReverseStep3 waits only
		// for pj1's slide.
		TweenAlpha.Begin(backGroundlinesLeft.gameObject, 0.5f/speed, 0);
		TweenAlpha.Begin(backGroundlinesRight.gameObject, 0.5f/speed, 0);
		ReverseStep2();
	}
	
	private void Update()
	{
		// On Android TV pending requests are never polled.
		if (!isAndroidTV)
		{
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
	}

	/// <summary>
	/// Points every side anchor of a at the root widget and copies b's absolute offsets. Set forces
	/// the right side's relative factor to 0 while the other sides keep theirs, and
	/// ResetAndUpdateAnchors applies the result.
	/// </summary>
	private void SetAnchors(UIWidget a, UIWidget b)
	{
		a.leftAnchor.target = mainWidget.transform;
		a.rightAnchor.target = mainWidget.transform;
		a.topAnchor.target = mainWidget.transform;
		a.bottomAnchor.target = mainWidget.transform;
		a.leftAnchor.absolute = b.leftAnchor.absolute;
		a.rightAnchor.Set(0f, b.rightAnchor.absolute);
		a.topAnchor.absolute = b.topAnchor.absolute;
		a.bottomAnchor.absolute = b.bottomAnchor.absolute;
		a.ResetAndUpdateAnchors();
	}
	
	private enum eActions
	{
		ComeIn,
		GoOut
	};
}
