using System.Collections.Generic;
using UnityEngine;

public static class GameUIPanels
{
	private static Dictionary<PanelName, GameObject> panels = new Dictionary<PanelName, GameObject>();

	/// <summary>
	/// The scene being played; LevelLoader sets it when it loads a scene.
	/// </summary>
	public static SceneType? ActualScene { get; set; }

	public static void Register(PanelName name, GameObject panel)
	{
		panels[name] = panel;
	}

	public static GameObject GetPanel(PanelName name)
	{
		GameObject panel;
		panels.TryGetValue(name, out panel);
		return panel;
	}

	/// <summary>
	/// The UIWidget on the panel's first child.
	/// </summary>
	public static UIWidget GetMainWitget(GameObject panel)
	{
		return panel.transform.GetChild(0).GetComponent<UIWidget>();
	}

	/// <summary>
	/// The UIWidget of the panel's descendant of that name, active or not.
	/// </summary>
	public static UIWidget GetWitget(GameObject panel, string name)
	{
		foreach (UIWidget widget in panel.GetComponentsInChildren<UIWidget>(true))
		{
			if (widget.name == name)
			{
				return widget;
			}
		}
		return null;
	}
}
