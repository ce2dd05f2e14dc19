/*
 * Holds a shop car's game object, its CarTuning data and an index.
 */
using UnityEngine;

public class Car : UnityEngine.Object {

	public GameObject shop_car;
	public CarTuning tuning;
	public int index;

}
