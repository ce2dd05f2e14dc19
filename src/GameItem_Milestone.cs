/*
 * Pickup that adds change, rounded to the nearest integer, to the milestone counter; for example,
 * 1.6 adds 2.
 */
using UnityEngine;

public class GameItem_Milestone : GameItem
{
    void Awake()
    {
    }

    public override void action()
    {
        GameMode.Instance.currentMileStone += Mathf.RoundToInt(change);
    }
}
