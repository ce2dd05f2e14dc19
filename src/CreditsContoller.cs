/*
 * Auto-scrolls a credits screen that is shown in place of the options screen. SetActive shows one
 * and hides the other, and while the credits are up, FixedUpdate keeps scrolling the view and
 * wraps back to the start near the end.
 */
using UnityEngine;

public class CreditsContoller : MonoBehaviour {

    public UIScrollBar creditsScrollBar;
    public UIWidget creditsScreen;

    public UIScrollView scrollView;

    private UIWidget optionScreen;

    private bool enableMoving = false;
    private float movingTimer = 0;
    /// <summary>
    /// Scrolls by movingScroll at most once per 0.02 s of game time; StartMoving restarts the
    /// timer.
    /// </summary>
    private float movingPeriod = 0.02f;
    private float movingScroll = -8;

    public bool activeSelf
    {
        get { return creditsScreen.gameObject.activeSelf; }
    }

    void Start()
    {
        optionScreen = GameUIPanels.GetPanel(PanelName.Options_Panel).GetComponent<OptionsPanelController>().optionsWindget;

        creditsScrollBar.value = 0;
        // With the credits hidden, this also makes the options screen visible.
        SetActive(false);
    }

    void FixedUpdate()
    {
        if (enableMoving == true)
        {
            if (movingTimer < Time.time)
            {
                scrollView.Scroll(movingScroll);
                movingTimer = Time.time + movingPeriod;
            }

            // Once the bar passes 0.99 it jumps back to 0, so the credits loop.
            if (creditsScrollBar.value > 0.99f)
	        {
                creditsScrollBar.value = 0;
	        }
        }
    }

    private void StartMoving()
    {
        creditsScrollBar.value = 0;
        movingTimer = Time.time;
        enableMoving = true;
    }

    private void StopMoving()
    {
        enableMoving = false;
    }

    public void SetActive(bool value)
    {
        if (creditsScreen.gameObject.activeSelf != value)
            creditsScreen.gameObject.SetActive(value);

        if (optionScreen.gameObject.activeSelf == value)
            optionScreen.gameObject.SetActive(!value);

        if (value == true)
        {
            StartMoving();
        }
        else
        {
            StopMoving();
        }
    }
}
