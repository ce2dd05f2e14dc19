/*
 * Animates a damage panel into view and fills its bar up to the car's wear value. Once OutSide's
 * onChange has sized this widget from OutSide's rect, a full ComeIn slides the panel to just left
 * of Target and settles it on Target. It then drops the bar pieces into place with staggered
 * durations, runs the one-shot callbacks and lets Update step the slider up. ComeIn(true) and
 * GoOut only slide to Target or OutSide and then run the callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageAnim : MonoBehaviour
{
    public GameObject MainBackgoundBlack;
    public GameObject MainBackgound;
    public GameObject MainIcon;
    public GameObject ProgressBarContainer;
    public GameObject ProgressBarLeft;
    public GameObject ProgressBarMiddle;
    public GameObject ProgressBarRight;
    public UISlider ProgressBarSlider;
    public CarWearDisplayNGUI carWearDisplayNGUI;

    public UIWidget Target;
    public UIWidget OutSide;
    public UIWidget widget;

    private TweenPosition tp;
    private TweenPosition tp2;

    /// <summary>
    /// Set by ShowDamage; Update then raises the slider until it reaches the wear value.
    /// </summary>
    private bool NeedDamageAnim = false;

    /// <summary>
    /// Set when the full sequence starts and never cleared here, so later StartAnim calls return
    /// early.
    /// </summary>
    private bool isMovingFinished = false;

    private bool gotOnMimensionChange;

    private bool needStartAnimWhenDimensionChanged = false;

    public float animSpeed = 1.0f;

    public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();

    private float step = 0.05f;

    void Awake()
    {
        if (widget == null)
            widget = GetComponent<UIWidget>();
        carWearDisplayNGUI = GetComponent<CarWearDisplayNGUI>();
    }

    void Start()
    {
        OutSide.onChange = DimensionChange;
    }

    void DimensionChange()
    {
        // Subtracts half the size from OutSide's position: at (100, 50) with size 200x40, the rect
        // passed is (0, 30, 200, 40).
        widget.SetRect(OutSide.transform.localPosition.x - OutSide.localSize.x / 2, 
                       OutSide.transform.localPosition.y - OutSide.localSize.y / 2,                       
                       OutSide.localSize.x,
                       OutSide.localSize.y);

        gotOnMimensionChange = true;
    }

    void FinishAnim()
    {
        if (onFinishedAnimation != null)
        {
            // Callbacks run first and the list is replaced afterwards, so each added callback
            // fires once.
            EventDelegate.Execute(onFinishedAnimation);
            onFinishedAnimation = new List<EventDelegate>();
        }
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
            // Before layout, the request is parked for Update, which calls this again once
            // onChange has fired.
            needStartAnimWhenDimensionChanged = true;
            return;
        }

        if (isMovingFinished == true)
            return;
        isMovingFinished = true;

        Vector3 pos = ProgressBarContainer.transform.localPosition;
        pos.y += 480;
        // A zero-length tween lifts the bar container 480 units at once; the 480-unit drops in
        // OpenProgressBar bring the pieces back down.
        TweenPosition.Begin(ProgressBarContainer, 0, pos);

        Vector3 xPosition = Target.transform.localPosition;
        // Aims 30 units left of Target, so the short 0.2 s move in NextAnimBG settles the panel on
        // Target.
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
        if(ProgressBarSlider != null)
        	ProgressBarSlider.value = 0;

        Vector3 movePosition = ProgressBarMiddle.transform.localPosition;
        Vector3 progressBarPosition = ProgressBarSlider.gameObject.transform.localPosition;

        movePosition.y -= 480;
        progressBarPosition.y -= 480;

        TweenPosition.Begin(ProgressBarMiddle, 0.5f / animSpeed, movePosition);
        TweenPosition.Begin(ProgressBarSlider.gameObject, 0.5f / animSpeed, progressBarPosition);

        Vector3 rightMove = ProgressBarRight.transform.localPosition;
        Vector3 leftMove = ProgressBarLeft.transform.localPosition;
        rightMove.y -= 480;
        leftMove.y -= 480;

        tp2 = TweenPosition.Begin(ProgressBarRight, 0.8f / animSpeed, rightMove);
        TweenPosition.Begin(ProgressBarLeft, 1.0f / animSpeed, leftMove);

        // Chained on the right piece (0.8 s), not the left (1.0 s), so ShowDamage runs while the
        // left piece is still moving.
        EventDelegate.Add(tp2.onFinished, ShowDamage, true);
    }

    void ShowDamage()
    {
        FinishAnim();
        NeedDamageAnim = true;
    }

    void Update()
    {
        if (needStartAnimWhenDimensionChanged == true && gotOnMimensionChange == true)
        {
            needStartAnimWhenDimensionChanged = false;

            StartAnim();
        }

        if (NeedDamageAnim == true)
        {
            // Adds 0.05 per frame until ActualValue is reached, so the slider can pass it by up to
            // one step: for 0.32 it stops at about 0.35.
            if (ProgressBarSlider.value < carWearDisplayNGUI.ActualValue)
            {
                ProgressBarSlider.value += step;
            }
            else
            {
                NeedDamageAnim = false;
            }
        }
    }
}
