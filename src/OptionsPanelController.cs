/*
 * Hides the options panel's main widget one second of scaled time after Awake, using a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsPanelController : MonoBehaviour
{
	public UIWidget mainWidget;

	public UIWidget optionsWindget;

	public UISprite Logout;

	private void Awake()
	{
		base.StartCoroutine(this.SpecialStart());
	}

	private IEnumerator SpecialStart()
	{
		yield return new WaitForSeconds(1f);
		this.mainWidget.gameObject.SetActive(false);
		yield break;
	}
}
