using UnityEngine;

/// <summary>
/// The digit materials 0-9 of the traffic cars' race numbers.
/// </summary>
public class RaceNumbers : MonoBehaviour
{
	public static RaceNumbers Instance { get; private set; }

	public Material[] racenumbers;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
