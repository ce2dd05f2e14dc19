using System;
using UnityEngine;

/// <summary>
/// Registers every direct child named after a PanelName, active or not, with GameUIPanels.
/// </summary>
public class GuiRootPanelLoader : MonoBehaviour
{
	void Awake()
	{
		foreach (Transform child in transform)
		{
			if (Enum.IsDefined(typeof(PanelName), child.name))
			{
				GameUIPanels.Register((PanelName)Enum.Parse(typeof(PanelName), child.name), child.gameObject);
			}
		}
	}
}
