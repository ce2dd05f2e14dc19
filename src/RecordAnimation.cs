/*
 * Shows and hides the confetti object on request.
 */
using UnityEngine;

public class RecordAnimation : MonoBehaviour
{
	public GameObject confetti;

	public void PlayConfettiFx()
	{
		confetti.SetActive(true);
	}

	public void StopConfettiFx()
	{
		confetti.SetActive(false);
	}
}
