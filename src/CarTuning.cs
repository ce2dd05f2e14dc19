using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A car model's data, on its prefab: Stock and Tuned are the specs at the lowest and highest
/// upgrade level.
/// </summary>
public class CarTuning : MonoBehaviour
{
	public int ID;
	public string CarName;
	[Range(0.0f, 1.0f)]
	public float bodyLevel;
	public Color[] carColors;
	public List<string> selectablePaint = new List<string>();
	public CarSpecs Stock = new CarSpecs();
	public CarSpecs Tuned = new CarSpecs();
}
