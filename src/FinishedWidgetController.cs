/*
 * The finish panel widget, whose ShowWidget and HideWidget come entirely from its base class.
 */
using UnityEngine;

public class FinishedWidgetController : OldMainWidgetAnimationController {
}
