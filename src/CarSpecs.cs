/*
 * Serializable car specs; CarTuning holds one for Stock and one for Tuned.
 */
using System;

[Serializable]
public class CarSpecs
{
	public float maxPistonCapacity;
	public float topSpeed;
	public float acceleration;
	public float turning;
}
