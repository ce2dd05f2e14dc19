/*
 * At start, each entry shows its main object and hides its alternative if the current screen
 * orientation is listed or the list is empty; otherwise the reverse. Orientation is read only
 * once, so a later rotation does not change the choice.
 */
using UnityEngine;

public class GameObjectSelectorWithScreenOrientation : MonoBehaviour {

	public ScreenOrientatioSpecificObject[] objects;

	void Start()
	{
		var orientation = Screen.orientation;
		
		foreach (var item in objects)
		{
			bool ok = item.screenOrientations.Length == 0;
			foreach (var screenOrientation in item.screenOrientations)
			{
				if (orientation == screenOrientation)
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

[System.Serializable]
public class ScreenOrientatioSpecificObject
{
	public GameObject gameObject;
	public GameObject alternativeGameObject;
	public ScreenOrientation[] screenOrientations;
}
