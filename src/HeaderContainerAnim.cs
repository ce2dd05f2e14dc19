/*
 * Runs the menu header's entrance and exit animations and eases its level progress bar toward a
 * target value. Start finds the child widgets by name and hides them. The widget's onChange then
 * places each piece at its "In" layout rect and opens a gate. The public ComeIn, GoOut and
 * option-button calls record the requested action, and the action starts either at once or from
 * Update once that gate is open. Each sequence is a chain of NGUI tweens in which one tween's
 * one-shot onFinished starts the next step. The last step clears isAnimating and runs the queued
 * onFinishedAnimation callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeaderContainerAnim: MonoBehaviour
{
	/// <summary>
	/// The level bar moves in this many Update frames, not seconds, so its speed depends on the
	/// frame rate.
	/// </summary>
	const float TWEEN_DURATION_IN_FRAMES = 20.0f;

	private UISprite left, right;
	private UILabel playerName;
	private UISprite playerPicture;
	private UIWidget playerNameContainer;

	private UILabel cash;
	private UILabel currency;

	private UISprite whiteLine;
	private UISprite redLine;
	private UISprite grayLine;

	private UISprite optionsButton;
	private UISprite quitButton;
	private UISprite optionsIcon;

	private UISprite leftIn, leftOut;
	private UISprite rightIn, rightOut;
	private UISprite whiteLineIn, whiteLineOut;
	private UISprite redLineIn, redLineOut;
	private UISprite grayLineIn, grayLineOut;

	private UISprite optionsButtonIn, optionsButtonOut;
	private UISprite quitButtonIn, quitButtonOut;

	private UIWidget levelProgressBarWidget;
	private UIProgressBar levelProgressBar;
	private UILabel levelNumber;

	/// <summary>
	/// The shown bar value and its target; changeStep is the per-frame increment, and 0 means it
	/// has not been worked out yet.
	/// </summary>
	private float levelBarValue = 0;
	private float levelBarNewValue = 0;
	private float changeStep = 0;

	private UIWidget mainWidget;
	/// <summary>
	/// Stays false until the widget first reports a change, and until then no animation may start.
	/// </summary>
	private bool isDimensionsChanged = false;
	private bool startWhenPossible = false;

	private eActions action = eActions.ComeIn;

	private bool isAnimating = false;
	private bool animLevelProgress = false;

	/// <summary>
	/// Android TV layouts have a quit button but no white line or options icon, so those fields
	/// stay null on the platform that lacks them.
	/// </summary>
	private bool isAndroidTV = false;

	/// <summary>
	/// Tween durations are divided by these, so 2 halves every duration.
	/// </summary>
	public float speed = 1.0f;
	public float optionAnimSpeed = 1.0f;

	private enum eActions
	{
		ComeIn,
		GoOut,
		ComeInOptionBTN,
		GoOutOptionBTN
	}

	public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();

	void Start()
	{
		// Child names must match the prefab exactly, or FindChild returns null and GetComponent
		// throws.
		isAndroidTV = PlatformChecker.PlatformType == PlatformTypes.AndroidTV;

		left = gameObject.transform.FindChild("Left").GetComponent<UISprite>();
		right = gameObject.transform.FindChild("Right").GetComponent<UISprite>();

		playerNameContainer = gameObject.transform.FindChild("PlayerNameBG").GetComponent<UIWidget>();

		cash = gameObject.transform.FindChild("MoneyLabel").GetComponent<UILabel>();
		currency = gameObject.transform.FindChild("CurrencyLabel").GetComponent<UILabel>();

		if(!isAndroidTV)
			whiteLine = gameObject.transform.FindChild("whiteLine").GetComponent<UISprite>();

		redLine = gameObject.transform.FindChild("Detail0").GetComponent<UISprite>();
		grayLine = gameObject.transform.FindChild("Detail1").GetComponent<UISprite>();

		optionsButton = gameObject.transform.FindChild("Options").GetComponent<UISprite>();

		if(isAndroidTV)
			quitButton = gameObject.transform.FindChild("Quit Button").GetComponent<UISprite>();

		
		if(!isAndroidTV)
			optionsIcon = gameObject.transform.FindChild("Options/Icon").GetComponent<UISprite>();

		leftIn = gameObject.transform.FindChild("LeftIn").GetComponent<UISprite>();
		leftOut = gameObject.transform.FindChild("LeftOut").GetComponent<UISprite>();

		rightIn = gameObject.transform.FindChild("RightIn").GetComponent<UISprite>();
		rightOut = gameObject.transform.FindChild("RightOut").GetComponent<UISprite>();

		if(!isAndroidTV)
		{
			whiteLineIn = gameObject.transform.FindChild("whiteLineIn").GetComponent<UISprite>();
			whiteLineOut = gameObject.transform.FindChild("whiteLineOut").GetComponent<UISprite>();
		}

		redLineIn = gameObject.transform.FindChild("Detail0In").GetComponent<UISprite>();
		redLineOut = gameObject.transform.FindChild("Detail0Out").GetComponent<UISprite>();

		grayLineIn = gameObject.transform.FindChild("Detail1In").GetComponent<UISprite>();
		grayLineOut = gameObject.transform.FindChild("Detail1Out").GetComponent<UISprite>();

		optionsButtonIn = gameObject.transform.FindChild("OptionsIn").GetComponent<UISprite>();
		optionsButtonOut = gameObject.transform.FindChild("OptionsOut").GetComponent<UISprite>();

		if(isAndroidTV)
		{
			quitButtonIn = gameObject.transform.FindChild("Quit In").GetComponent<UISprite>();
			quitButtonOut = gameObject.transform.FindChild("Quit Out").GetComponent<UISprite>();
		}

		levelProgressBarWidget = gameObject.transform.FindChild("LevelProgressBar").GetComponent<UIWidget>();
		levelProgressBar = gameObject.transform.FindChild("LevelProgressBar").GetComponent<UIProgressBar>();
		levelNumber = gameObject.transform.FindChild("LevelProgressBar/LevelNumber").GetComponent<UILabel>();
		
		left.alpha = 0;
		right.alpha = 0;
		playerNameContainer.alpha = 0;
		cash.alpha = 0;
		currency.alpha = 0;
		levelProgressBarWidget.alpha = 0;
		levelProgressBar.value = 0;

		mainWidget = gameObject.GetComponent<UIWidget>();
		mainWidget.alpha = 0;
		// Hooking onChange is what eventually sets isDimensionsChanged, so animation requests made
		// before the first change wait in Update.
		mainWidget.onChange = DimensionsChanged;

		levelNumber.text = Profile.Instance.data.playerLevel.ToString();
	}

	private void DimensionsChanged()
	{
		// Each piece is given the position and size of its "In" marker, which is also where the
		// entrance tweens end.
		left.SetRect(leftIn.transform.localPosition.x, leftIn.transform.localPosition.y, leftIn.localSize.x, leftIn.localSize.y);
		right.SetRect(rightIn.transform.localPosition.x, rightIn.transform.localPosition.y, rightIn.localSize.x, rightIn.localSize.y);
		if(!isAndroidTV)
			whiteLine.SetRect(whiteLineIn.transform.localPosition.x, whiteLineIn.transform.localPosition.y, whiteLineIn.localSize.x, whiteLineIn.localSize.y);
		redLine.SetRect(redLineIn.transform.localPosition.x, redLineIn.transform.localPosition.y, redLineIn.localSize.x, redLineIn.localSize.y);
		grayLine.SetRect(grayLineIn.transform.localPosition.x, grayLineIn.transform.localPosition.y, grayLineIn.localSize.x, grayLineIn.localSize.y);
		optionsButton.SetRect(optionsButtonIn.transform.localPosition.x, optionsButtonIn.transform.localPosition.y, optionsButtonIn.localSize.x, optionsButtonIn.localSize.y);
		if(isAndroidTV)
			quitButton.SetRect(quitButtonIn.transform.localPosition.x, quitButtonIn.transform.localPosition.y, quitButtonIn.localSize.x, quitButtonIn.localSize.y);
		isDimensionsChanged = true;
	}

	public void ComeIn(bool now = false)
	{
		// Only the entrance plays this sound.
		SoundManager.PlayGuiGoOutSound(2);
		action = eActions.ComeIn;
		// If the layout is not ready, the last recorded action is the one Update starts. A later
		// call before then replaces an earlier one.
		startWhenPossible = true;

		if(isDimensionsChanged)
		{
			Step1();
		}
	}

	public void SetLevelBar(float value)
	{
		// The animation starts from the value currently shown, so a target set in the middle of an
		// animation continues from where the bar is, with its step worked out anew.
		levelBarValue = levelProgressBar.value;
		levelBarNewValue = value;
		changeStep = 0;
		animLevelProgress = true;
		Logger.Log("AnimLevel");
	}

	public void SetLevel(string levelNumberText)
	{
		levelNumber.text = levelNumberText;
	}

	public void SetOptionIcon(bool needGameIcon)
	{
		if(needGameIcon)
		{
			optionsIcon.spriteName = "menu_content_options_icon_gamecenter"; 
		}
		else
		{
			optionsIcon.spriteName = "ingame_icon_options";
		}

	}

	public void GoOut(bool now = false)
	{
		action = eActions.GoOut;
		startWhenPossible = true;

		if(isDimensionsChanged)
		{
			ReverseStep1();
		}
	}

	public void ComeInOptionButton(bool now = false)
	{
		action = eActions.ComeInOptionBTN;
		startWhenPossible = true;

		if(isDimensionsChanged)
		{
			OptionStep1();
		}
	}

	public void GoOutOptionButton(bool now = false)
	{
		action = eActions.GoOutOptionBTN;
		startWhenPossible = true;

		if(isDimensionsChanged)
		{
			ReverseOptionStep1();
		}
	}

	private void OptionStep1()
	{
		// The pending flag is cleared before the busy check, so a request made while another
		// sequence runs is dropped, not queued.
		startWhenPossible = false;

		if(isAnimating) return;
		isAnimating = true;

		// The option-button sequences move only the buttons and finish through Step6, so they also
		// refresh the level bar.
		if(isAndroidTV)
			TweenPosition.Begin(quitButton.gameObject, 0.6f / optionAnimSpeed, quitButtonIn.transform.localPosition);
		TweenPosition tweenOptions = TweenPosition.Begin(optionsButton.gameObject, 0.6f / optionAnimSpeed, optionsButtonIn.transform.localPosition);
		EventDelegate.Add(tweenOptions.onFinished, Step6, true);
	}

	private void ReverseOptionStep1()
	{
		startWhenPossible = false;

		if(isAnimating) return;
		isAnimating = true;

		if(isAndroidTV)
			TweenPosition.Begin(quitButton.gameObject, 0.6f / optionAnimSpeed, quitButtonOut.transform.localPosition);
		TweenPosition tweenOptions = TweenPosition.Begin(optionsButton.gameObject, 0.6f / optionAnimSpeed, optionsButtonOut.transform.localPosition);
		EventDelegate.Add(tweenOptions.onFinished, Step6, true);
	}

	private void Step1()
	{
		startWhenPossible = false;

		if(isAnimating) return;
		isAnimating = true;

		playerNameContainer.alpha = 0;
		cash.alpha = 0;
		currency.alpha = 0;
		if(!isAndroidTV)
			whiteLine.alpha = 0;
		redLine.alpha = 0;
		grayLine.alpha = 0;
		optionsButton.alpha = 0;

		if(isAndroidTV)
			quitButton.alpha = 0;

		// Tweening the root widget's alpha fades the whole header in. With speed 1 this takes 2
		// seconds, and with speed 2 it takes 1.
		TweenAlpha tween = TweenAlpha.Begin(gameObject, 2.0f / speed, 1.0f);
		EventDelegate.Add(tween.onFinished, Step2, true);
	}

	private void Step2()
	{
		// The pieces jump to their "Out" markers before the left and right sprites are made
		// visible and slide in.
		left.transform.localPosition = leftOut.transform.localPosition;
		right.transform.localPosition = rightOut.transform.localPosition;

		if(!isAndroidTV)
			whiteLine.transform.localPosition = whiteLineOut.transform.localPosition;

		redLine.transform.localPosition = redLineOut.transform.localPosition;
		grayLine.transform.localPosition = grayLineOut.transform.localPosition;

		optionsButton.transform.localPosition = optionsButtonOut.transform.localPosition;

		if(isAndroidTV)
			quitButton.transform.localPosition = quitButtonOut.transform.localPosition;

		left.alpha = 1f;
		right.alpha = 1f;

		TweenPosition.Begin(left.gameObject, 0.4f / speed, leftIn.transform.localPosition);
		TweenPosition tweenR = TweenPosition.Begin(right.gameObject, 0.4f / speed, rightIn.transform.localPosition);
		// Only the right tween continues the chain. The left one has the same duration and runs
		// alongside it.
		EventDelegate.Add(tweenR.onFinished, Step3, true);
	}

	private void Step3()
	{
		TweenAlpha.Begin(playerNameContainer.gameObject, 0.4f / speed, 1f);
		TweenAlpha.Begin(cash.gameObject, 0.4f / speed, 1f);

		if(!isAndroidTV){
			whiteLine.alpha = 1f;
			TweenPosition.Begin(whiteLine.gameObject, 0.6f / speed, whiteLineIn.transform.localPosition);
		}

		// The currency fade is the shortest at 0.3, so Step4 can begin while the name, cash and
		// white line are still moving.
		TweenAlpha tweenC = TweenAlpha.Begin(currency.gameObject, 0.3f / speed, 1f);
		EventDelegate.Add(tweenC.onFinished, Step4, true);
	}

	private void Step4()
	{
		redLine.alpha = 1f;
		optionsButton.alpha = 1f;

		if(isAndroidTV)
			quitButton.alpha = 1f;

		if(isAndroidTV)
			TweenPosition.Begin(quitButton.gameObject, 0.6f / speed, quitButtonIn.transform.localPosition);
		TweenPosition.Begin(optionsButton.gameObject, 0.6f / speed, optionsButtonIn.transform.localPosition);
		// Step5 follows the 0.4 red line tween, so it starts before the 0.6 option button tweens
		// have finished.
		TweenPosition tweenR = TweenPosition.Begin(redLine.gameObject, 0.4f / speed, redLineIn.transform.localPosition);
		EventDelegate.Add(tweenR.onFinished, Step5, true);
	}

	private void Step5()
	{
		grayLine.alpha = 1f;
		TweenAlpha.Begin(levelProgressBarWidget.gameObject, 0.3f / speed, 1f);

		TweenPosition tweenGray = TweenPosition.Begin(grayLine.gameObject, 0.6f / speed, grayLineIn.transform.localPosition);
		EventDelegate.Add(tweenGray.onFinished, Step6, true);
	}

	private void Step6()
	{
		isAnimating = false;

		if(onFinishedAnimation != null)
		{
			// Callbacks run once per finished animation. The list is replaced before they run, so
			// callers must add them again before each new animation.
			List<EventDelegate> finished = onFinishedAnimation;
			onFinishedAnimation = new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}

		// For example, 3 completed missions with a requirement of 10 give a target of 0.3.
		SetLevelBar(Profile.Instance.data.completedMissionsCount / (float)Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel));
	}

	/// <summary>
	/// Ends the exit sequence like Step6, but leaves the level bar unchanged.
	/// </summary>
	private void ReverseStep6()
	{
		isAnimating = false;

		if(onFinishedAnimation != null)
		{
			List<EventDelegate> finished = onFinishedAnimation;
			onFinishedAnimation = new List<EventDelegate>();
			EventDelegate.Execute(finished);
		}
	}

	private void ReverseStep5()
	{
		left.alpha = 0;
		right.alpha = 0;
		// After the side pieces are hidden, the root alpha fades to 0 over 0.5/speed seconds.
		TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.5f / speed, 0);
		EventDelegate.Add(tween.onFinished, ReverseStep6, true);
	}
	
	private void ReverseStep4()
	{
		//moves

		if(!isAndroidTV)
			whiteLine.alpha = 0;

		// These reverse Step2's slide, with right's tween again continuing the chain.
		TweenPosition.Begin(left.gameObject, 0.4f / speed, leftOut.transform.localPosition);
		TweenPosition tweenR = TweenPosition.Begin(right.gameObject, 0.4f / speed, rightOut.transform.localPosition);
		EventDelegate.Add(tweenR.onFinished, ReverseStep5, true);
	}

	private void ReverseStep3()
	{
		//name and money
		redLine.alpha = 0;
		optionsButton.alpha = 0;

		if(isAndroidTV)
			quitButton.alpha = 0;

		// The reverse of Step3: text fades out while the white line slides back.
		TweenAlpha.Begin(playerNameContainer.gameObject, 0.4f / speed, 0);
		TweenAlpha.Begin(cash.gameObject, 0.4f / speed, 0);
		
		if(!isAndroidTV)
			TweenPosition.Begin(whiteLine.gameObject, 0.6f/ speed, whiteLineOut.transform.localPosition);

		TweenAlpha tweenC = TweenAlpha.Begin(currency.gameObject, 0.3f / speed, 0);
		EventDelegate.Add(tweenC.onFinished, ReverseStep4, true);
	}

	private void ReverseStep2()
	{
		// The gray line is hidden as soon as its slide-out ends, and then the buttons and red line
		// move out.
		grayLine.alpha = 0;
		
		if(PlatformChecker.PlatformType == PlatformTypes.AndroidTV)
			TweenPosition.Begin(quitButton.gameObject, 0.6f / speed, quitButtonOut.transform.localPosition);
		TweenPosition.Begin(optionsButton.gameObject, 0.6f / speed, optionsButtonOut.transform.localPosition);
		TweenPosition tweenR = TweenPosition.Begin(redLine.gameObject, 0.4f / speed, redLineOut.transform.localPosition);
		EventDelegate.Add(tweenR.onFinished, ReverseStep3, true);
	}

	private void ReverseStep1()
	{
		startWhenPossible = false;

		if(isAnimating) return;
		isAnimating = true;

		// The exit runs Step5 and Step4 backwards first, starting with the level bar fade and the
		// gray line.
		TweenAlpha.Begin(levelProgressBarWidget.gameObject, 0.3f / speed, 0f);

		TweenPosition tweenGray = TweenPosition.Begin(grayLine.gameObject, 0.6f / speed, grayLineOut.transform.localPosition);
		EventDelegate.Add(tweenGray.onFinished, ReverseStep2, true);
	}

	void Update()
	{
		// Retries the recorded action every frame until one of the Step1 variants clears
		// startWhenPossible.
		if(isDimensionsChanged && startWhenPossible)
		{
			switch(action)
			{
			case eActions.ComeIn:
				Step1();
				break;
			case eActions.GoOut:
				ReverseStep1();
				break;
			case eActions.ComeInOptionBTN:
				OptionStep1();
				break;
			case eActions.GoOutOptionBTN:
				ReverseOptionStep1();
				break;
			}
		}

		if(animLevelProgress)
		{
			// The bar counts as arrived within 0.01 of the target and then snaps to it exactly.
			if(Mathf.Abs(levelBarValue - levelBarNewValue) > 0.01)
			{
				if (changeStep == 0.0f)
					changeStep = (levelBarNewValue - levelBarValue) / TWEEN_DURATION_IN_FRAMES;

				levelBarValue += changeStep;

				levelProgressBar.value = levelBarValue;
			}
			else
			{
				levelBarValue = levelBarNewValue;
				levelProgressBar.value = levelBarValue;

				changeStep = 0.0f;

				animLevelProgress = false;
			}
		}
	}
}
