/*
 * A serializable car class for CarClasses: name, Android SKU, car prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CarClass
{
	public string name;
	public string skuAndroid;
	public List<GameObject> carPrefabs = new List<GameObject>();
}
