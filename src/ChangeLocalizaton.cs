/*
 * Shows the current localization language on a label. Each press moves Localization.language to
 * the next entry of knownLanguages and wraps to the first after the last. OnEnable rereads the
 * language after a 0.1 second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeLocalizaton : MonoBehaviour
{
	public UILabel langLabel;
	public GameObject oldLocalization;
	static string lang = "Magyar";

	void Start()
	{
		oldLocalization.SetActive(false);
		langLabel.text = lang = Localization.language;
	}

	void OnEnable()
	{
		StartCoroutine(UpdateLang());
	}

	IEnumerator UpdateLang()
	{
		yield return new WaitForSeconds(0.1f);
		string nowLang = Localization.language;
		langLabel.text = nowLang;
		lang = nowLang;
	}

	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			lang = Localization.language;

			// If the current language is not in knownLanguages, the loop finds no match and
			// nothing changes.
			for (int i = 0; i < Localization.knownLanguages.Length; ++i)
			{
				if (Localization.knownLanguages[i].Equals(lang))
				{
					if (i + 1 < Localization.knownLanguages.Length)
					{
						lang = Localization.knownLanguages[i + 1];
					}
					else
					{
						lang = Localization.knownLanguages[0];
					}

					langLabel.text = Localization.language = lang;
					break;
				}
			}
		}
	}
}
