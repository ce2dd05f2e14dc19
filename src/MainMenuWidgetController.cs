/*
 * Declares no members, so all behaviour comes from the base class.
 */
using UnityEngine;

public class MainMenuWidgetController : OldMainWidgetAnimationController
{
}
