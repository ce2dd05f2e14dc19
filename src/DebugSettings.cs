/*
 * Inspector-editable debug flags; both default to true.
 */
using UnityEngine;

[System.Serializable]
public class DebugSettings
{		
	public bool gasConsumption = true;
	public bool pistonLoss = true;
}
