/*
 * Pickup with no behaviour of its own; its inherited action does nothing.
 */
using UnityEngine;

public class GameItem_Fuel : GameItem
{
}
