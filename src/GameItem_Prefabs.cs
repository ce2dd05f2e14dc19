/*
 * Serializable groups of prefab references for spawnable items and their event icons, editable as
 * nested fields in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ItemPrefabs
{
    public GameObject opponent;
    public GameObject milestone;
    public GameObject friend;
    public GameObject fuel;
    public GameObject repair;
}


[System.Serializable]
public class IconPrefabs
{
    public GameObject overtake;
    public GameObject nearMiss;
    public GameObject hitAndRun;
    public GameObject flipOver;
    public GameObject fuel;
}
