/*
 * At start, each entry shows its main object and hides its alternative if the current platform is
 * in platformTypes or that list is empty; otherwise it does the reverse. Both objects of every
 * entry must be assigned.
 */
using UnityEngine;

public class GameObjectSelectorWithActualPlatform : MonoBehaviour {

	public PlatformSpecificObject[] objects;


	void Start()
	{
		var platform = PlatformChecker.PlatformType;
		
		foreach (var item in objects)
		{
			bool ok = item.platformTypes.Length == 0;
			foreach (var plat in item.platformTypes)
			{
				if (platform == plat)
				{
					ok = true;
					break;
				}
			}

			if (ok)
			{
				item.gameObject.SetActive(true);
				item.alternativeGameObject.SetActive(false);
			}
			else
			{
				item.gameObject.SetActive(false);
				item.alternativeGameObject.SetActive(true);
			}
		}
	}
}

/// <summary>
/// Pairs an object with the fallback shown in its place.
/// </summary>
[System.Serializable]
public class PlatformSpecificObject
{
	public GameObject gameObject;
	public GameObject alternativeGameObject;
	public PlatformTypes[] platformTypes;
}
