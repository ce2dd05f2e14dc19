/*
 * Animates a fuel panel into view and fills its bar to full, and also runs a blinking warning icon
 * and a slide-out box showing the distance to the next pit. After OutSide's onChange sizes the
 * widget from OutSide's rect, ComeIn either runs the slide, settle and bar-drop chain or only
 * slides to Target. GoOut slides back to OutSide; each path ends with the one-shot callbacks.
 * SetForground swaps the icon sprite and starts or stops an alpha blink that re-arms itself at the
 * end of each tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuelAnim : MonoBehaviour 
{
    public GameObject MainBackgoundBlack;
    public GameObject MainBackgound;
    public GameObject MainIcon;
    public GameObject ProgressBarContainer;
    public GameObject ProgressBarLeft;
    public GameObject ProgressBarMiddle;
    public GameObject ProgressBarRight;
    public GameObject ProgressBar;
    public UIWidget OutSide;
    public UIWidget Target;
    public UISprite foregroundSprite;

    private TweenPosition tp;
    private TweenPosition tp2;
    private UISlider ProgressBarSlider;
    private UISprite iconHolder;
    private UIWidget widget;

    private UISprite blackBackGround;
    private UISprite blackBackGroundIn;
    private UISprite blackBackGroundOut;
    private UILabel yardDisplay;
    private UILabel ydLabel;

    private List<string> sprites = new List<string>();
    private List<string> sprites_red = new List<string>();

    /// <summary>
    /// Set by ShowFuel; Update then fills the slider until it is full.
    /// </summary>
    private bool NeedFuelAnim = false;

    private bool isMovingFinished = false;

    private bool gotOnMimensionChange;

    private bool needStartAnimWhenDimensionChanged = false;

    public float animSpeed = 1.0f;

    public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();

    public float frameRate = 5;

    /// <summary>
    /// While true, each blink tween schedules the next one; clearing it ends the loop at the next
    /// tween end.
    /// </summary>
    private bool needBlinkingIcon;

    void Awake()
    {
        blackBackGround = MainBackgoundBlack.GetComponent<UISprite>();
        blackBackGroundIn = transform.FindChild("MainIcon/MainIcon_BGin").GetComponent<UISprite>();
        blackBackGroundOut = transform.FindChild("MainIcon/MainIcon_BGout").GetComponent<UISprite>();

        yardDisplay = MainBackgoundBlack.transform.FindChild("YardLabel").GetComponent<UILabel>();
        ydLabel = MainBackgoundBlack.transform.FindChild("YDLabel").GetComponent<UILabel>();

        // The distance labels start hidden; ShowNextPitDistance fades them in.
        ydLabel.alpha = 0;
        yardDisplay.alpha = 0;
    }

    void Start()
    {
        // fill-in sprites list
        sprites.Add("ingame_top_bar_green1");
        sprites_red.Add("ingame_top_bar_red1");

        widget = GetComponent<UIWidget>();
        OutSide.onChange = DimensionChange;

        ProgressBarSlider = ProgressBar.GetComponent<UISlider>();

        iconHolder = MainBackgound.GetComponent<UISprite>();
    }

    public void ShowNextPitDistance()
    {
        // These fixed 0.5 s and 0.2 s durations are not scaled by animSpeed.
        TweenPosition.Begin(blackBackGround.gameObject, 0.5f, blackBackGroundOut.transform.localPosition);
        TweenAlpha.Begin(yardDisplay.gameObject, 0.2f, 1);
        TweenAlpha.Begin(ydLabel.gameObject, 0.2f, 1);
    }

    public void HideNextPitDistance()
    {
        TweenAlpha.Begin(yardDisplay.gameObject, 0.2f, 0);
        TweenAlpha.Begin(ydLabel.gameObject, 0.2f, 0);
        TweenPosition.Begin(blackBackGround.gameObject, 0.5f, blackBackGroundIn.transform.localPosition);
    }

    public void SetNextPitDistnace(string s)
    {
        // Sets only the text; visibility is handled by the Show and Hide methods.
        yardDisplay.text = s;
    }

    void DimensionChange()
    {
        // Same half-size offset from OutSide's position as the damage panel; also marks layout
        // ready for StartAnim.
        widget.SetRect(OutSide.transform.localPosition.x - OutSide.localSize.x / 2,
              OutSide.transform.localPosition.y - OutSide.localSize.y / 2,
              OutSide.localSize.x,
              OutSide.localSize.y);

        gotOnMimensionChange = true;
    }

    public void ComeIn(bool useSimple = false)
    {
        if (!useSimple)
        {
            StartAnim();
        }
        else
        {
            Vector3 movePosition = Target.transform.localPosition;
            tp = TweenPosition.Begin(gameObject, 0.5f / animSpeed, movePosition);
            EventDelegate.Add(tp.onFinished, FinishAnim, true);
        }
    }

    void FinishAnim()
    {
        if (onFinishedAnimation != null)
        {
            EventDelegate.Execute(onFinishedAnimation);
            onFinishedAnimation = new List<EventDelegate>();
        }
    }

    public void GoOut()
    {
        Vector3 movePosition = OutSide.transform.localPosition;
        tp = TweenPosition.Begin(gameObject, 0.5f / animSpeed, movePosition);
        EventDelegate.Add(tp.onFinished, FinishAnim, true);

    }


    private void StartAnim()
    {
        if (gotOnMimensionChange == false)
        {
            // Parked until onChange has fired; Update then calls StartAnim again.
            needStartAnimWhenDimensionChanged = true;
            return;
        }

        if (isMovingFinished == true)
            return;
        isMovingFinished = true;

        Vector3 pos = ProgressBarContainer.transform.localPosition;
        // Lifts the container 480 units at once; OpenProgressBar drops each piece back by 480.
        pos.y += 480;
        TweenPosition.Begin(ProgressBarContainer, 0, pos);

        Vector3 xPosition = Target.transform.localPosition;
        xPosition.x -= 30;
        tp = TweenPosition.Begin(gameObject, 0.7f / animSpeed, xPosition);
        EventDelegate.Add(tp.onFinished, NextAnimBG, true);
    }

    void NextAnimBG()
    {
        Vector3 movePosition = Target.transform.localPosition;
        tp = TweenPosition.Begin(gameObject, 0.2f / animSpeed, movePosition);
        EventDelegate.Add(tp.onFinished, OpenProgressBar, true);
    }

    void OpenProgressBar()
    {
        // The bar restarts from empty on each full run; ShowFuel then lets Update fill it.
        ProgressBarSlider.value = 0;

        Vector3 movePosition = ProgressBarMiddle.transform.localPosition;
        Vector3 progressBarPosition = ProgressBar.transform.localPosition;

        movePosition.y -= 480;
        progressBarPosition.y -= 480;

        TweenPosition.Begin(ProgressBarMiddle, 0.5f / animSpeed, movePosition);
        TweenPosition.Begin(ProgressBar, 0.5f / animSpeed, progressBarPosition);

        Vector3 rightMove = ProgressBarRight.transform.localPosition;
        Vector3 leftMove = ProgressBarLeft.transform.localPosition;
        rightMove.y -= 480;
        leftMove.y -= 480;

        tp2 = TweenPosition.Begin(ProgressBarRight, 0.8f / animSpeed, rightMove);
        TweenPosition.Begin(ProgressBarLeft, 1.0f / animSpeed, leftMove);

        // Chained on the right piece (0.8 s), so the left piece (1.0 s) is still moving when
        // ShowFuel runs.
        EventDelegate.Add(tp2.onFinished, ShowFuel, true);
    }

    void ShowFuel()
    {
        NeedFuelAnim = true;

        // Already set by StartAnim; setting it again keeps further full runs blocked.
        isMovingFinished = true;

        FinishAnim();
    }

    public void SetForground(bool warning)
    {
        if (warning)
        {
            iconHolder.spriteName = "ingame_top_main_red";
            needBlinkingIcon = true;
            // BlinkIcon() first fades to 1 and then alternates down and up.
            BlinkIcon();
        }
        else
        {
            iconHolder.spriteName = "ingame_top_main_green";
            needBlinkingIcon = false;
            // With the flag cleared, BlinkIcon restores full alpha instead of alternating.
            BlinkIcon();
        }
    }
    
    /// <summary>
    /// Alternates MainIcon alpha between 0.4 and 1.0 at 0.4 s per half-cycle, so a full blink takes
    /// 0.8 s; each tween's one-shot callback calls this again with the opposite direction.
    /// </summary>
    public void BlinkIcon(bool forward = false)
    {
        // With blinking off, only a fade to full alpha is started and no callback is added, so a
        // running loop ends here.
        if (!needBlinkingIcon)
        {
            TweenAlpha.Begin(MainIcon, 0.4f, 1.0f);
            return;
        }
        TweenAlpha tp;
        if (forward)
        {
            tp = TweenAlpha.Begin(MainIcon, 0.4f, 0.4f);
        }
        else {
            tp = TweenAlpha.Begin(MainIcon, 0.4f, 1.0f);
        }
        EventDelegate.Add(tp.onFinished, () =>
        {
            BlinkIcon(!forward);
        },true);
    }

    void Update()
    {
        if (needStartAnimWhenDimensionChanged == true && gotOnMimensionChange == true)
        {
            needStartAnimWhenDimensionChanged = false;

            StartAnim();
        }

        float step = 0.05f;

        if (NeedFuelAnim == true)
        {

            // Fills by 0.05 per frame until full, which takes about 20 frames from empty.
            if (ProgressBarSlider.value < 1)
            {
                ProgressBarSlider.value += step;
            }
            else
            {
                NeedFuelAnim = false;
            }
        }
    }
}
