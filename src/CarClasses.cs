using System.Collections.Generic;
using UnityEngine;

public class CarClasses : MonoBehaviour
{
	public static CarClasses Instance { get; private set; }

	/// <summary>
	/// The class the menu shows when it opens; -1 for the selected car's class.
	/// </summary>
	public static int loadClass = -1;

	public List<CarClass> carClasses = new List<CarClass>();

	void Awake()
	{
		Instance = this;
	}
}
