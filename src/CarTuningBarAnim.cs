/*
 * Plays the show and hide animations of one tuning bar: the bar slides and fades in, it fades out,
 * its row of sign sprites is revealed or hidden, and the last fully visible sign pulses. Each
 * sequence is a chain of tweens, where every step starts the next from a tween's onFinished
 * callback. A public call records the requested action and sets a pending flag. The action runs at
 * once only after the main widget has reported a dimension change; otherwise Update starts it on a
 * later frame. When a sequence ends, its handler list runs once and is replaced. On the AmazonTV
 * platform no children are looked up, and every animation entry point does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tuning screen car part anim. In and out. //SPEED//INOUT//VFX//
/// </summary>
public class CarTuningBarAnim : MonoBehaviour
{
	/// <summary>
	/// Divides every entry and exit duration and delay, so 2 runs them twice as fast: the bar
	/// widening in Step3 takes 0.6/2 = 0.3 s.
	/// </summary>
	public float	speed			= 1f;
	/// <summary>
	/// Divides only the durations and stagger delays of the sign reveal and hide chains.
	/// </summary>
	public float	signAnimSpeed	= 1f;
	/// <summary>
	/// Divides each half of the flash, so 1 gives a 0.5 s grow followed by a 0.5 s shrink.
	/// </summary>
	public float	flashAnimSpeed	= 1f;
	
	/// <summary>
	/// These are found by child path in Start. iconHolder travels between the positions of the
	/// iconHolderOut and iconHolderIn markers.
	/// </summary>
	private UISprite 	iconHolder;
	private UISprite 	icon;
	private UIWidget 	barBackGround;
	private UIWidget 	descriptionBackGround;
	private UILabel	 	price;
	private UILabel		description;
	private UISprite 	bottom;
	private UISprite 	top;
	/// <summary>
	/// Its child UISprites are the signs. Their GetComponentsInChildren order sets the stagger
	/// order and is the index into signsAlpha.
	/// </summary>
	private UIWidget 	spriteContainer;
	private UISprite 	iconHolderIn;
	private UISprite 	iconHolderOut;
	
	/// <summary>
	/// Zero means not captured yet. They are captured once, before the first collapse to zero, and
	/// width and height tweens later grow back to these values.
	/// </summary>
	private int barFullWidth;
	private int descriptionHolderFullHeight;

	/// <summary>
	/// Gradient pairs that SetColors applies to the price label: red marks an unavailable part,
	/// orange a normal or maximized one.
	/// </summary>
	Color labelGradientTop_Red 		= new Color(1f, 0.48235294117647060f, 0.48235294117647060f);
	Color labelGradientBottom_Red 	= new Color(1f, 0, 0);
	Color labelGradientTop_Orange 	= new Color(1f, 0.85882352941176470f, 0.24313725490196080f);
	Color labelGradientBottom_Orange= new Color(1f, 0.45098039215686270f, 0);
	
	ShineAnim iconholderShine;
	ShineAnim tuningBarShine;

	/// <summary>
	/// One-shot handler lists. Each is swapped for an empty list just before it runs.
	/// </summary>
	public	List<EventDelegate> onFinishedAnimation		= new List<EventDelegate>();
	public	List<EventDelegate> onFinishedSignsAnimation= new List<EventDelegate>();
	public	List<EventDelegate> onFinishedFlashAnimation= new List<EventDelegate>();

	/// <summary>
	/// Each sign's alpha before it was hidden, in child order. Step7 and ShowSignsStep2 read it by
	/// position, so it needs an entry for every sign in the container.
	/// </summary>
	List<float> signsAlpha = new List<float>();

	UIWidget	mainWidget;

	/// <summary>
	/// Set by the main widget's onChange. No sequence starts until it is true.
	/// </summary>
	bool 		isDimensionsChanged;
	/// <summary>
	/// Together with action, this holds the latest request, so a newer call overwrites an older one
	/// that has not started yet.
	/// </summary>
	bool		startWhenPossible;

	eActions	action;

	private enum eActions
	{
		ComeIn,
		GoOut,
		ShowSigns,
		HideSigns
	}

	/// <summary>
	/// While one of these flags is set, a new start of that sequence returns early.
	/// </summary>
	bool	isAnimating				= false;
	bool	isAnimatingSigns		= false;
	bool	isAnimatingFlash		= false;		

	bool	isAmazonTV;

	/// <summary>
	/// Hides every part by zeroing its alpha, hooks the layout callback and turns both shine
	/// effects off until the bar has fully come in.
	/// </summary>
	void Start()
	{
		isAmazonTV = (PlatformChecker.PlatformType == PlatformTypes.AmazonTV);

		if(!isAmazonTV)
		{
			iconHolder		= transform.FindChild("IconHolderEngine").GetComponent<UISprite>();
			icon			= transform.FindChild("IconHolderEngine/Icon").GetComponent<UISprite>();
			barBackGround	= transform.FindChild("Bar").GetComponent<UIWidget>();
			price			= transform.FindChild("Bar/Price").GetComponent<UILabel>();
			descriptionBackGround	= transform.FindChild("DescriptionHolder").GetComponent<UIWidget>();
			description 	= transform.FindChild("DescriptionHolder/Description").GetComponent<UILabel>();
			bottom			= transform.FindChild("BlackBottom").GetComponent<UISprite>();
			top				= transform.FindChild("BlackTopRight").GetComponent<UISprite>();
			spriteContainer	= transform.FindChild("Bar/Container").GetComponent<UIWidget>();
			iconHolderIn	= transform.FindChild("IconHolderEngineIn").GetComponent<UISprite>();
			iconHolderOut	= transform.FindChild("IconHolderEngineOut").GetComponent<UISprite>();
			
			iconHolder.alpha		= 0;
			icon.alpha				= 0;
			barBackGround.alpha		= 0;
			descriptionBackGround.alpha	= 0;
			price.alpha				= 0;
			description.alpha		= 0;
			bottom.alpha			= 0;
			top.alpha				= 0;
			
			mainWidget				= this.gameObject.GetComponent<UIWidget>();
			mainWidget.alpha		= 0;
			mainWidget.onChange		= DimensionsChanged;
			
			iconholderShine			= iconHolder.gameObject.GetComponent<ShineAnim>();
			tuningBarShine			= this.gameObject.GetComponent<ShineAnim>();
			iconholderShine.SetEnabled(false);
			tuningBarShine.SetEnabled(false);
		}
	}

	/// <summary>
	/// Converts iconHolderIn's centre position to a bottom-left rect. For example, a centre at
	/// (100, 50) with size (40, 20) gives a rect at x 80, y 40 that is 40 wide and 20 high.
	/// </summary>
	void DimensionsChanged()
	{
		iconHolder.SetRect(	iconHolderIn.transform.localPosition.x - (iconHolderIn.localSize.x/2), 
							iconHolderIn.transform.localPosition.y - (iconHolderIn.localSize.y/2), 
							iconHolderIn.localSize.x, 
							iconHolderIn.localSize.y);
		
		isDimensionsChanged = true;
	}

	public void ComeIn(bool now = false)
	{
		if(!isAmazonTV)
		{
			action				= eActions.ComeIn;
			startWhenPossible	= true;

			if(isDimensionsChanged)
			{
				Step1();
			}
		}
	}

	public void GoOut(bool now = false)
	{
		if(!isAmazonTV)
		{
			action				= eActions.GoOut;
			startWhenPossible	= true;

			if(isDimensionsChanged)
			{
				ReverseStep1();
			}
		}
	}

	public void ShowSigns(bool now = false)
	{
		if(!isAmazonTV)
		{
			action				= eActions.ShowSigns;
			startWhenPossible	= true;

			if(isDimensionsChanged)
			{
				ShowSignsStep1();
			}
		}
	}

	public void HideSigns(bool now = false)
	{
		if(!isAmazonTV)
		{
			action				= eActions.HideSigns;
			startWhenPossible	= true;
			
			if(isDimensionsChanged)
			{
				HideSignsStep1();
			}
		}
	}

	/// <summary>
	/// Saves each sign's current alpha, then blanks the sign and flips it edge-on within 0.02 s, so
	/// Step2 can rotate it back while it fades in.
	/// </summary>
	void ShowSignsStep1()
	{
		startWhenPossible	= false;

		if(isAnimatingSigns) return;

		isAnimatingSigns	= true;

		// Starting a fresh list overwrites the alphas saved by an exit.
		signsAlpha		= new List<float>();

		foreach(UISprite sprite in spriteContainer.GetComponentsInChildren<UISprite>())
		{
			signsAlpha.Add(sprite.alpha);
			sprite.alpha = 0;
			TweenRotation.Begin(sprite.gameObject, 0.02f, Quaternion.Euler(0, 180, 0));
		}

		spriteContainer.alpha = 1f;

		ShowSignsStep2();
	}

	/// <summary>
	/// Staggers the signs 0.01/signAnimSpeed apart. All tweens have the same length, so the one
	/// kept in tween, the last sign's, ends last: three signs at speed 1 start at 0, 0.01 and 0.02
	/// s and finish at 0.12 s. With no signs, Step3 runs directly.
	/// </summary>
	void ShowSignsStep2()
	{
		TweenAlpha 	tween;
		float		speed1			= 0.10f;
		float		timer			= 0f;
		int			counter			= 0;

		tween	= null;

		foreach(UISprite sprite in spriteContainer.GetComponentsInChildren<UISprite>())
		{
			tween 				= TweenAlpha.Begin(sprite.gameObject, speed1/signAnimSpeed, signsAlpha[counter]);
			tween.delay 		= timer/signAnimSpeed;
			
			TweenRotation tw 	= TweenRotation.Begin(sprite.gameObject, speed1/signAnimSpeed, Quaternion.Euler(0, 0, 0));
			tw.delay			= timer/signAnimSpeed;
			
			timer += 0.01f;
			
			counter++;
		}
		
		if(tween != null)
		{
			EventDelegate.Add(tween.onFinished, ShowSignsStep3, true);
		}
		else
		{
			ShowSignsStep3();
		}
	}

	void ShowSignsStep3()
	{
		isAnimatingSigns = false;

		if(onFinishedSignsAnimation != null)
		{
			// Handlers run once. The list is replaced before running, so anything added during
			// Execute waits for the next animation.
			List<EventDelegate> finished	= onFinishedSignsAnimation;
			onFinishedSignsAnimation	= new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}

	/// <summary>
	/// Scans the signs in child order and stops at the first one whose alpha is not exactly 1. For
	/// alphas 1, 1, 0.5, 1 the chosen index is 1. After startDelay, that sign scales to twice its
	/// size and then back.
	/// </summary>
	public void FlashLastSign(float startDelay = 0)
	{
		if(!isAmazonTV)
		{
			if(isAnimatingFlash) return;
			
			isAnimatingFlash = true;
			
			int lastFullSignCounter = -1;
			
			foreach(UISprite sprite in spriteContainer.GetComponentsInChildren<UISprite>())
			{
				if(sprite.alpha != 1) break;
				
				lastFullSignCounter ++;
			}
			
			// If the first sign is not fully opaque, or there are no signs, the flash ends at once
			// so the waiting handlers still run.
			if(lastFullSignCounter < 0)
			{
				FinishFlash();
				
				return;
			}
			
			UISprite 	sign = spriteContainer.GetComponentsInChildren<UISprite>()[lastFullSignCounter];
			Vector3		signOriginalScale = sign.transform.localScale;
			
			TweenScale t = TweenScale.Begin(sign.gameObject, 0.5f/flashAnimSpeed, signOriginalScale * 2);
			t.delay = startDelay;
			
			EventDelegate.Add(t.onFinished, delegate()
			                  {
				TweenScale t2 = TweenScale.Begin(sign.gameObject, 0.5f/flashAnimSpeed, signOriginalScale);
				EventDelegate.Add(t2.onFinished, FinishFlash, true);
			}, true);
		}
	}

	void FinishFlash()
	{
		isAnimatingFlash = false;

		if(onFinishedFlashAnimation != null)
		{
			List<EventDelegate> finished	= onFinishedFlashAnimation;
			onFinishedFlashAnimation	= new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}

	/// <summary>
	/// Hides the signs from last to first, 0.02/signAnimSpeed apart. The last tween started belongs
	/// to sprites[0], which has the largest delay, so its finish ends the chain.
	/// </summary>
	void HideSignsStep1()
	{
		startWhenPossible	= false;

		if(isAnimatingSigns) return;
		
		isAnimatingSigns	= true;

		TweenAlpha 	tween;
		float		speed1			= 0.10f;
		float		timer			= 0f;
		
		tween = null;
		
		UISprite[] sprites = spriteContainer.GetComponentsInChildren<UISprite>();
		
		for (int i = sprites.Length - 1; i >= 0; --i) 
		{
			UISprite sprite = sprites[i];
			tween = TweenAlpha.Begin(sprite.gameObject, speed1/signAnimSpeed, 0f);
			tween.delay = timer/signAnimSpeed;
			
			TweenRotation tw = TweenRotation.Begin(sprite.gameObject, speed1/signAnimSpeed, Quaternion.Euler(0, 180, 0));
			tw.delay	= timer/signAnimSpeed;
			
			timer += 0.02f;
		}
		
		if(tween != null)
		{
			EventDelegate.Add(tween.onFinished, HideSignsStep2, true);
		}
		else
		{
			HideSignsStep2();
		}
	}

	/// <summary>
	/// Zeroes the container alpha once every sign has faded.
	/// </summary>
	void HideSignsStep2()
	{
		spriteContainer.alpha = 0;
		
		isAnimatingSigns = false;

		if(onFinishedSignsAnimation != null)
		{
			List<EventDelegate> finished	= onFinishedSignsAnimation;
			onFinishedSignsAnimation	= new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}

	

	/// <summary>
	/// Starts the entry chain Step1 through Step8, beginning with a fade of the whole widget over
	/// 0.2/speed.
	/// </summary>
	void Step1()
	{
		startWhenPossible	= false;
		if(isAnimating) return;
		
		isAnimating			= true;

		// The price stays hidden until Step6 fades it in.
		price.alpha			= 0f;

		TweenAlpha t = TweenAlpha.Begin(this.gameObject, 0.2f/speed, 1);
		EventDelegate.Add(t.onFinished, Step2, true);
	}

	void Step2()
	{
		// Puts the icon holder back at the out position before it fades in, whatever Step8's
		// anchors did to it.
		iconHolder.transform.localPosition = iconHolderOut.transform.localPosition;

		bool		need	= true;

		if(barFullWidth == 0)
			barFullWidth = barBackGround.width;

		barBackGround.width = 0;

		// Alphas already saved, by ReverseStep1 or ShowSignsStep1, are kept, so the signs come
		// back to their state before the exit rather than to the zeroed values.
		if(signsAlpha.Count != 0)
			need = false;

		if(need)
			signsAlpha		= new List<float>();

		foreach(UISprite sprite in spriteContainer.GetComponentsInChildren<UISprite>())
		{
			if(need)			
				signsAlpha.Add(sprite.alpha);

			sprite.alpha = 0;
			TweenRotation.Begin(sprite.gameObject, 0.2f/speed, Quaternion.Euler(0, 180, 0));
		}


		
		TweenAlpha t = TweenAlpha.Begin(iconHolder.gameObject, 0.5f/speed, 1f);
		EventDelegate.Add(t.onFinished, Step2_1, true);
	}
	
	void Step2_1()
	{
		// Slides the now visible holder to the in position.
		TweenPosition tween = TweenPosition.Begin(iconHolder.gameObject, 0.2f/speed, iconHolderIn.transform.localPosition);
		EventDelegate.Add(tween.onFinished, Step3, true);
	}

	/// <summary>
	/// Shows the zero-width bar, then widens it to its full width.
	/// </summary>
	void Step3()
	{
		barBackGround.alpha = 1;
		spriteContainer.alpha = 1;
		
		if(descriptionHolderFullHeight == 0)
			descriptionHolderFullHeight = descriptionBackGround.height;
		
		descriptionBackGround.height = 0;
		
		TweenWidth t = TweenWidth.Begin(barBackGround, 0.6f/speed, barFullWidth);
		EventDelegate.Add(t.onFinished, Step4, true);
	}
	
	/// <summary>
	/// Fades the icon in while the description panel grows. Only the height tween continues the
	/// chain.
	/// </summary>
	void Step4()
	{
		descriptionBackGround.alpha = 1f;
		
		TweenAlpha.Begin(icon.gameObject, 0.4f/speed, 1f);
		
		TweenHeight t = TweenHeight.Begin(descriptionBackGround, 0.4f/speed, descriptionHolderFullHeight);
		EventDelegate.Add(t.onFinished, Step5, true);
	}
	
	void Step5()
	{
		TweenAlpha t = TweenAlpha.Begin(bottom.gameObject, 0.4f/speed, 1f);
		TweenAlpha.Begin(top.gameObject, 0.4f/speed, 1f);
		EventDelegate.Add(t.onFinished, Step6, true);
	}

	void Step6()
	{
		TweenAlpha t = TweenAlpha.Begin(price.gameObject, 0.4f/speed, 1f);
		TweenAlpha.Begin(description.gameObject, 0.4f/speed, 1f);
		EventDelegate.Add(t.onFinished, Step7, true);
	}

	/// <summary>
	/// Reveals the signs like ShowSignsStep2 but 0.07/speed apart, restoring their saved alphas.
	/// </summary>
	void Step7()
	{
		TweenAlpha tween 	= null;
		float		speed1			= 0.10f;
		float		timer			= 0f;
		int			counter			= 0;

		tween	= null;

		foreach(UISprite sprite in spriteContainer.GetComponentsInChildren<UISprite>())
		{
			tween 				= TweenAlpha.Begin(sprite.gameObject, speed1/speed, signsAlpha[counter]);
			tween.delay 		= timer/speed;

			TweenRotation t 	= TweenRotation.Begin(sprite.gameObject, speed1/speed, Quaternion.Euler(0, 0, 0));
			t.delay				= timer/speed;

			timer += 0.07f;
			
			counter++;
		}
		
		if(tween != null)
		{
			EventDelegate.Add(tween.onFinished, Step8, true);
		}
		else
		{
			Step8();
		}
	}

	/// <summary>
	/// Anchors the holder to the main widget with the offsets of the iconHolderIn marker, so it
	/// follows later layout changes. The right anchor's Set call also resets its relative factor to
	/// 0.
	/// </summary>
	void Step8()
	{
		// Proceed last step. Make icon holder stretchable, because animation ended.
		iconHolder.leftAnchor.target	= mainWidget.transform;
		iconHolder.rightAnchor.target	= mainWidget.transform;
		iconHolder.topAnchor.target		= mainWidget.transform;
		iconHolder.bottomAnchor.target	= mainWidget.transform;

		iconHolder.leftAnchor.absolute	= iconHolderIn.leftAnchor.absolute;
		iconHolder.rightAnchor.Set(0,	iconHolderIn.rightAnchor.absolute);
		iconHolder.topAnchor.absolute	= iconHolderIn.topAnchor.absolute;
		iconHolder.bottomAnchor.absolute= iconHolderIn.bottomAnchor.absolute;
		
		iconHolder.ResetAndUpdateAnchors();


		// The shine effects run only while the bar is fully in. ReverseStep1 turns them off.
		iconholderShine.SetEnabled(true);
		tuningBarShine.SetEnabled(true);

		// This is cleared before the handlers run, so a ComeIn or GoOut issued from a handler
		// starts.
		isAnimating = false;

		if(onFinishedAnimation != null)
		{
			List<EventDelegate> finished	= onFinishedAnimation;
			onFinishedAnimation	= new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}

	/// <summary>
	/// Last step of the exit chain, ReverseStep1 through ReverseStep6.
	/// </summary>
	void ReverseStep6()
	{
		isAnimating = false;

		if(onFinishedAnimation != null)
		{
			List<EventDelegate> finished	= onFinishedAnimation;
			onFinishedAnimation	= new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}
	
	/// <summary>
	/// Hides the icon holder at once, then fades the whole widget out.
	/// </summary>
	void ReverseStep5()
	{
		iconHolder.alpha = 0f;

		TweenAlpha t = TweenAlpha.Begin(mainWidget.gameObject, 0.2f/speed, 0);
		EventDelegate.Add(t.onFinished, ReverseStep6, true);
	}

	/// <summary>
	/// Hides the collapsed bar and description panel, then slides the icon holder to the out
	/// position.
	/// </summary>
	void ReverseStep4()
	{	
		barBackGround.alpha = 0f;
		descriptionBackGround.alpha	= 0f;
		
		TweenPosition t = TweenPosition.Begin(iconHolder.gameObject, 0.5f/speed, iconHolderOut.transform.localPosition);
		EventDelegate.Add(t.onFinished, ReverseStep5, true);
	}

	/// <summary>
	/// The three tweens run side by side and all last 0.4/speed, so chaining on the height tween
	/// alone waits for all of them.
	/// </summary>
	void ReverseStep3()
	{
		TweenAlpha.Begin(icon.gameObject, 0.4f/speed, 0f);
		
		TweenWidth.Begin(barBackGround, 0.4f/speed, 0);
		
		TweenHeight t = TweenHeight.Begin(descriptionBackGround, 0.4f/speed, 0);
		EventDelegate.Add(t.onFinished, ReverseStep4, true);
	}
	
	/// <summary>
	/// Records the full sizes if ComeIn has not yet done so, because ReverseStep3 collapses them to
	/// zero and a later ComeIn needs them.
	/// </summary>
	void ReverseStep2()
	{
		if(descriptionHolderFullHeight == 0)
			descriptionHolderFullHeight = descriptionBackGround.height;
		
		if(barFullWidth == 0)
			barFullWidth = barBackGround.width;
		
		spriteContainer.alpha = 0f;
		
		TweenAlpha.Begin(bottom.gameObject, 0.4f/speed, 0);
		TweenAlpha.Begin(top.gameObject, 0.4f/speed, 0);
		TweenAlpha.Begin(price.gameObject, 0.4f/speed, 0);
		
		TweenAlpha t = TweenAlpha.Begin(description.gameObject, 0.4f/speed, 0);
		EventDelegate.Add(t.onFinished, ReverseStep3, true);
	}
	
	/// <summary>
	/// Saves the sign alphas for the next entry, then hides the signs from last to first,
	/// 0.02/speed apart.
	/// </summary>
	void ReverseStep1()
	{
		startWhenPossible	= false;

		if(isAnimating) return;
		
		isAnimating			= true;
		
		iconholderShine.SetEnabled(false);
		tuningBarShine.SetEnabled(false);

		signsAlpha		= new List<float>();

		foreach(UISprite sprite in spriteContainer.GetComponentsInChildren<UISprite>())
		{
			signsAlpha.Add(sprite.alpha);
		}

		TweenAlpha 	tween;
		float		speed1			= 0.10f;
		float		timer			= 0f;
		
		tween = null;
		
		UISprite[] sprites = spriteContainer.GetComponentsInChildren<UISprite>();
		
		for (int i = sprites.Length - 1; i >= 0; --i) 
		{
			UISprite sprite = sprites[i];
			tween = TweenAlpha.Begin(sprite.gameObject, speed1/speed, 0);
			tween.delay = timer/speed;
			
			TweenRotation t = TweenRotation.Begin(sprite.gameObject, speed1/speed, Quaternion.Euler(0, 180, 0));
			t.delay			= timer/speed;
			
			timer += 0.02f;
		}
		
		if(tween != null)
		{
			EventDelegate.Add(tween.onFinished, ReverseStep2, true);
		}
		else
		{
			ReverseStep2();
		}
	}
	
	/// <summary>
	/// Retries a pending request on each frame until the dimensions are known. Each Step1 clears
	/// startWhenPossible before its busy check, so a request that arrives during the same kind of
	/// animation is dropped, not queued.
	/// </summary>
	void Update()
	{
		if(!isAmazonTV)
		{
			if(isDimensionsChanged && startWhenPossible)
			{
				switch(action)
				{
					case eActions.ComeIn:
						Step1();
						break;
					
					case eActions.ShowSigns:
						ShowSignsStep1();
						break;
					
					case eActions.HideSigns:
						HideSignsStep1();
						break;
					
					case eActions.GoOut:
						ReverseStep1();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Looks up the label itself, so this also works before Start has run.
	/// </summary>
	public void SetPrice(string priceText)
	{
		if(price == null)
			price = transform.FindChild("Bar/Price").GetComponent<UILabel>();

		price.text = priceText;
	}

	public enum tColors
	{
		Normal,
		NotAvailable,
		NotEnoughtMoney,
		Maximized,
	}

	/// <summary>
	/// Normal and Maximized share the orange gradient and differ only in the holder sprite.
	/// NotAvailable also replaces the price text with "-", and the other cases leave the text as it
	/// is.
	/// </summary>
	public void SetColors(tColors type)
	{
		if(price == null)
			price = transform.FindChild("Bar/Price").GetComponent<UILabel>();

		if(iconHolder == null)
			iconHolder	= transform.FindChild("IconHolderEngine").GetComponent<UISprite>();

		switch(type)
		{
			case tColors.Normal:		
				price.color 			= Color.white;
				
				price.gradientTop 		= labelGradientTop_Orange;
				price.gradientBottom 	= labelGradientBottom_Orange;
		
				iconHolder.spriteName	= "menu_content_upgrade_iconholder_green";
				break;
		
			case tColors.NotAvailable:
		
				price.color 			= Color.white;
				
				price.gradientTop 		= labelGradientTop_Red;
				price.gradientBottom 	= labelGradientBottom_Red;
				
				iconHolder.spriteName	= "menu_content_upgrade_iconholder_red";

				price.text				= "-";
				break;
		
			case tColors.NotEnoughtMoney:
		
				price.color 			= Color.white;
				
				price.gradientTop 		= labelGradientTop_Red;
				price.gradientBottom 	= labelGradientBottom_Red;
				
				iconHolder.spriteName	= "menu_content_upgrade_iconholder_red";
				break;
		
			case tColors.Maximized:
		
				price.color 			= Color.white;
				
				price.gradientTop 		= labelGradientTop_Orange;
				price.gradientBottom 	= labelGradientBottom_Orange;
				
				iconHolder.spriteName	= "menu_content_upgrade_iconholder_blue";
				break;
		}
	}
}
