/*
 * Drives a car-view panel's show and hide sequences with NGUI tweens. ComeIn fades the root widget
 * in, slides the name box from its Out marker to its In marker, fades the name and tier labels in,
 * then fades the paginator dots in one after another. GoOut fades the dots out, slides the name
 * box back out and fades the root widget to zero. The purchase button has its own slide between
 * its In and Out markers, with separate busy and pending flags. Both tracks wait for the root
 * widget's first onChange, which snaps the animated boxes onto their In markers; until then
 * requests are only recorded and Update starts them. Each chain ends by running its one-shot
 * callback list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarViewContainerAnim : MonoBehaviour
{
    /// <summary>
    /// Awake finds these by child path, so renaming a child in the hierarchy breaks that lookup.
    /// </summary>
    private UISprite carNameContainer;
    private UILabel carName;
    private UILabel carTier;
    private UIWidget carPaginatorConatiner;
    private UISprite purchaseButton;
    private UIWidget levelUnlock;

    /// <summary>
    /// Marker sprites: the In transforms give the resting position and size, and the Out transforms
    /// give the start or end point of each slide.
    /// </summary>
    private UISprite carNameContainerIn;
    private UISprite carNameContainerOut;

    private UISprite purchaseButtonIn;
    private UISprite purchaseButtonOut;

    private UIWidget mainWidget;

    /// <summary>
    /// Set by the first DimensionsChanged and never cleared; every animation start is gated on it.
    /// </summary>
    private bool isDimensionsChanged;
    /// <summary>
    /// Pending-request flags that Update reads; the step methods clear them when they run.
    /// </summary>
    private bool startWhenPossible;
    private bool startPBWhenPossible;

    /// <summary>
    /// Divides every main-sequence duration, so speed 2 turns a 1 s fade into 0.5 s.
    /// </summary>
    public float speed = 1.0f;

    public float purchaseButtonAnimSpeed = 1.0f;

    private enum eActions {
        ComeIn,
        GoOut,
        ComeInPurchaseCarBTN,
        GoOutPurchaseCarBTN
    }

    /// <summary>
    /// One-shot callback lists for the main sequence and the purchase button.
    /// </summary>
    public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();
    public List<EventDelegate> onFinishedAnimationPB = new List<EventDelegate>();

    /// <summary>
    /// The last requested action on each track; a new request overwrites one that has not started
    /// yet.
    /// </summary>
    private eActions action;
    private eActions actionPB;
    /// <summary>
    /// Busy flag for the main sequence; while it is set, Step1 and ReverseStep1 return without
    /// starting anything.
    /// </summary>
    private bool isAnimating;

    public bool isPurchaseButtonVisible = false;
    private bool isAnimatingPB;

    void Awake()
    {
        carNameContainer = gameObject.transform.FindChild("CarNameConatiner").GetComponent<UISprite>();
        carName = gameObject.transform.FindChild("CarNameConatiner/CarName").GetComponent<UILabel>();
        carTier = gameObject.transform.FindChild("CarNameConatiner/CarTier").GetComponent<UILabel>();
        carPaginatorConatiner = gameObject.transform.FindChild("CarPaginatorContainer").GetComponent<UIWidget>();
        purchaseButton = gameObject.transform.FindChild("PurchaseCar").GetComponent<UISprite>();
        levelUnlock = gameObject.transform.FindChild("LevelUnlock").GetComponent<UIWidget>();

        carNameContainerIn = gameObject.transform.FindChild("CarNameConatinerIn").GetComponent<UISprite>();
        carNameContainerOut = gameObject.transform.FindChild("CarNameConatinerOut").GetComponent<UISprite>();

        purchaseButtonIn = gameObject.transform.FindChild("PurchaseCarIn").GetComponent<UISprite>();
        purchaseButtonOut = gameObject.transform.FindChild("PurchaseCarOut").GetComponent<UISprite>();

        mainWidget = gameObject.GetComponent<UIWidget>();
        // Assigning rather than adding makes this the widget's only onChange handler.
        mainWidget.onChange = DimensionsChanged;
    }

    /// <summary>
    /// Zeroes every part's alpha, the root included, so ComeIn starts fully hidden wherever a
    /// previous sequence left off.
    /// </summary>
    void SetDefault()
    {
        carNameContainer.alpha = 0;
        carName.alpha = 0;
        carTier.alpha = 0;
        carPaginatorConatiner.alpha = 0;
        purchaseButton.alpha = 0;
        levelUnlock.alpha = 0;
        mainWidget.alpha = 0;
    }

    void DimensionsChanged()
    {
        // Places the animated boxes on their In markers' position and size; the slides then move
        // them between the markers.
        carNameContainer.SetRect(carNameContainerIn.transform.localPosition.x, 
                                 carNameContainerIn.transform.localPosition.y, 
                                 carNameContainerIn.localSize.x, 
                                 carNameContainerIn.localSize.y);

        purchaseButton.SetRect(purchaseButtonIn.transform.localPosition.x,
                                 purchaseButtonIn.transform.localPosition.y,
                                 purchaseButtonIn.localSize.x,
                                 purchaseButtonIn.localSize.y);

        isDimensionsChanged = true;
    }

    public void ShowLevelUnlock(int unlockLevel)
    {
        
        // The ring sprite name uses the requirement of the level below: for unlockLevel 5, level 4
        // is queried and that number is appended to mission_ring.
        levelUnlock.transform.FindChild("LevelNumber").GetComponent<UILabel>().text = unlockLevel.ToString();
        levelUnlock.transform.FindChild("Background").GetComponent<UISprite>().spriteName =
            "mission_ring"+ Profile.getRequirementsForNextLevel(unlockLevel - 1).ToString();

        // Fades over 1/speed seconds and ignores the layout and busy flags.
        TweenAlpha.Begin(levelUnlock.gameObject, 1.0f / speed, 1.0f);
    }

    public void HideLevelUnlock()
    {
        TweenAlpha.Begin(levelUnlock.gameObject, 1.0f / speed, 0.0f);
    }

    public void ComeIn(bool now = false)
    {
        // Alpha is reset even when the start has to wait for layout, so the panel stays hidden
        // until Update runs Step1.
        SetDefault();
        action = eActions.ComeIn;
        startWhenPossible = true;

        if (isDimensionsChanged == true)
        {
            Step1();
        }
    }

    public void GoOut(bool now = false)
    {
        // Unlike ComeIn, current alpha is kept, so the panel fades out from whatever is visible.
        action = eActions.GoOut;
        startWhenPossible = true;

        if (isDimensionsChanged == true)
        {
            ReverseStep1();
        }
    }

    public void ComeInPurchaseButton(bool now = false)
    {
        // PurchaseStep1 sets the visibility flag when the slide starts, so a second call during a
        // slide-in returns here.
        if (isPurchaseButtonVisible == true)
            return;

        actionPB = eActions.ComeInPurchaseCarBTN;
        startPBWhenPossible = true;

        if (isDimensionsChanged == true)
        {
            PurchaseStep1();
        }
    }

    public void GoOutPurchaseButton(bool now = false)
    {
        if (isPurchaseButtonVisible == false)
            return;

        actionPB = eActions.GoOutPurchaseCarBTN;
        startPBWhenPossible = true;

        if (isDimensionsChanged == true)
        {
            ReversePurchaseStep1();
        }
    }

    #region PurchaseButton

    void PurchaseStep1()
    {
        // Visibility is set before the busy check, so a request made during a running tween still
        // flips the state, and its motion stays queued for Update until that tween has finished.
        isPurchaseButtonVisible = true;

        if (isAnimatingPB == true)
            return;
        startPBWhenPossible = false;
        isAnimatingPB = true;

        // Snaps the button to the Out marker first, so each slide-in starts off-screen wherever
        // the button currently sits.
        purchaseButton.transform.localPosition = purchaseButtonOut.transform.localPosition;
        purchaseButton.alpha = 1.0f;
        // Takes 0.6 s divided by purchaseButtonAnimSpeed; the true argument removes
        // PurchaseButtonLastStep from onFinished after it fires once.
        TweenPosition step1 = TweenPosition.Begin(purchaseButton.gameObject, 0.6f / purchaseButtonAnimSpeed, purchaseButtonIn.transform.localPosition);
        EventDelegate.Add(step1.onFinished, PurchaseButtonLastStep, true);
    }

    void ReversePurchaseStep1()
    {
        isPurchaseButtonVisible = false;

        if (isAnimatingPB == true)
            return;
        startPBWhenPossible = false;
        isAnimatingPB = true;

        // Alpha is not changed here, so the button ends at the Out marker still opaque.
        purchaseButton.transform.localPosition = purchaseButtonIn.transform.localPosition;
        TweenPosition step1 = TweenPosition.Begin(purchaseButton.gameObject, 0.6f / purchaseButtonAnimSpeed, purchaseButtonOut.transform.localPosition);
        EventDelegate.Add(step1.onFinished, PurchaseButtonLastStep, true);
    }

    void PurchaseButtonLastStep()
    {
        // Callbacks run once per animation; the list is replaced before they run, so callers have
        // to re-add them before each call, and one added by a callback waits for the next.
        isAnimatingPB = false;

        if (onFinishedAnimationPB != null)
        {
            List<EventDelegate> finished = onFinishedAnimationPB;
            onFinishedAnimationPB = new List<EventDelegate>();
            EventDelegate.Execute(finished);
        }
    }
    #endregion

    void Step1()
    {
        // The pending flag is cleared before the busy check, so a ComeIn that arrives while a
        // sequence is running is dropped and Update does not retry it.
        startWhenPossible = false;

        if (isAnimating == true)
            return;
        isAnimating = true;

        // The root widget fades in first; the children stay at zero from SetDefault until later
        // steps raise them.
        TweenAlpha step1 = TweenAlpha.Begin(gameObject, 1.0f / speed, 1);
        EventDelegate.Add(step1.onFinished, Step2, true);
    }

    void Step2()
    {
        // The box starts at the Out marker at full alpha with its labels hidden, then slides to
        // the In marker over 0.4/speed s.
        carNameContainer.transform.localPosition = carNameContainerOut.transform.localPosition;
        carNameContainer.alpha = 1.0f;
        carName.alpha = 0.0f;
        carTier.alpha = 0.0f;
        TweenPosition step1 = TweenPosition.Begin(carNameContainer.gameObject, 0.4f / speed, carNameContainerIn.transform.localPosition);
        EventDelegate.Add(step1.onFinished, Step3, true);
    }

    void Step3()
    {
        // Both labels fade over the same duration, so chaining on the tier tween alone marks the
        // end of both.
        TweenAlpha nameAnim = TweenAlpha.Begin(carName.gameObject, 0.4f / speed, 1.0f);
        TweenAlpha tierAnim = TweenAlpha.Begin(carTier.gameObject, 0.4f / speed, 1.0f);

        // Dots are hidden one by one before the container becomes visible, so Step4 can fade each
        // in separately.
        foreach (UISprite item in carPaginatorConatiner.GetComponentsInChildren<UISprite>())
        {
            item.alpha = 0;
        }
        carPaginatorConatiner.alpha = 1.0f;

        EventDelegate.Add(tierAnim.onFinished, Step4, true);
    }

    void Step4()
    {

        // Stagger between dots, scaled by speed like the duration: with speed 1 and three dots,
        // the delays are 0, 0.07 and 0.14 s, and the last dot ends at 0.44 s.
        float step = 0.07f;

        TweenAlpha paginatorAnim = null;
        float duration = 0.3f;

        float delay = 0.0f;
        foreach (UISprite item in carPaginatorConatiner.GetComponentsInChildren<UISprite>())
        {
            paginatorAnim = TweenAlpha.Begin(item.gameObject, duration / this.speed, 1);

            paginatorAnim.delay = delay / this.speed;
            delay += step;
        }
        // The last tween started has the largest delay and the same duration, so it finishes last;
        // with no dot sprites, the chain ends at once.
        if (paginatorAnim != null)
        {
            EventDelegate.Add(paginatorAnim.onFinished, Step5, true);
        }
        else
            Step5();
    }

    /// <summary>
    /// Ends ComeIn: frees the track for the next request and runs the callbacks once.
    /// </summary>
    void Step5()
    {
        isAnimating = false;

        if (onFinishedAnimation != null)
        {
            List<EventDelegate> finished = onFinishedAnimation;
            onFinishedAnimation = new List<EventDelegate>();
            EventDelegate.Execute(finished);
        }
    }

    #region Reverse Animation
    /// <summary>
    /// Ends GoOut the same way Step5 ends ComeIn, then writes a log line.
    /// </summary>
    void ReverseStep4()
    {
        isAnimating = false;

        if (onFinishedAnimation != null)
        {
            List<EventDelegate> finished = onFinishedAnimation;
            onFinishedAnimation = new List<EventDelegate>();
            EventDelegate.Execute(finished);
        }

        Logger.Log("CarView");
    }

    void ReverseStep3()
    {
        // Fading the whole widget over 0.2/speed s hides the name box and labels together, with no
        // separate fades.
        TweenAlpha backWidgetAnim = TweenAlpha.Begin(gameObject, 0.2f / speed, 0);
        EventDelegate.Add(backWidgetAnim.onFinished, ReverseStep4, true);
    }

    void ReverseStep2()
    {
        // 2nd state
        TweenPosition carIconAnim = TweenPosition.Begin(carNameContainer.gameObject, 0.2f / speed, carNameContainerOut.transform.localPosition);
        EventDelegate.Add(carIconAnim.onFinished, ReverseStep3, true);
    }

    void ReverseStep1()
    {
        // Same order as Step1: a GoOut issued while a sequence is running is discarded.
        startWhenPossible = false;

        if (isAnimating == true)
            return;
        isAnimating = true;

        // 1st state
        TweenAlpha paginatorAnim = null;
        float duration = 0.3f;

        float delay = 0.0f;
        float step = 0.07f;
        // Fades the dots out with the same 0.07 s stagger as Step4, chaining on the last one
        // started.
        foreach (UISprite item in carPaginatorConatiner.GetComponentsInChildren<UISprite>())
        {
            paginatorAnim = TweenAlpha.Begin(item.gameObject, duration / this.speed, 0);
            paginatorAnim.delay = delay / this.speed;
            delay += step;
        }
        if (paginatorAnim != null)
        {
            EventDelegate.Add(paginatorAnim.onFinished, ReverseStep2, true);
        }
        else
            ReverseStep2();
    }
    #endregion

    /// <summary>
    /// Runs the queued actions once layout is ready: the main sequence's and, on its own slot, the
    /// purchase button's. Each step method clears its flag, so the action fires only once.
    /// </summary>
    void Update()
    {
        if (isDimensionsChanged == true && startWhenPossible == true)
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

        // Purchase requests keep their flag while the button is busy, so this branch retries every
        // frame until the current slide ends; main-track requests do not.
        if (isDimensionsChanged == true && startPBWhenPossible == true)
        {
            switch (actionPB)
            {
                case eActions.ComeInPurchaseCarBTN:
                    PurchaseStep1();
                    break;
                case eActions.GoOutPurchaseCarBTN:
                    ReversePurchaseStep1();
                    break;
            }

        }
    }
}
