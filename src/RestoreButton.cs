/*
 * On press, restores purchases. Each car class whose skuAndroid matches a purchased product id is
 * added to the player's cars, and one fixed product id turns on PermanentBoost. The profile is
 * saved only when the purchase list is non-empty. The result panel shows success if anything
 * matched and failure otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class RestoreButton : MonoBehaviour
{
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			bool flag = false;
			SoundManager.PlayButtonTapSound();
			List<GooglePurchase> purchases = InAppManager.Instance.Purchases;
			if (purchases != null && purchases.Count > 0)
			{
				List<CarClass> carClasses = CarClasses.Instance.carClasses;
				for (int i = 0; i < carClasses.Count; i++)
				{
					// Only the first prefab of each class is checked. A class without a CarTuning
					// there is skipped even if it was purchased.
					CarTuning component = carClasses[i].carPrefabs[0].GetComponent<CarTuning>();
					if (component != null)
					{
						for (int j = 0; j < purchases.Count; j++)
						{
							if (carClasses[i].skuAndroid == purchases[j].productId)
							{
								flag = true;
								Profile.Instance.data.playerCars.AddCar(component.ID, component.CarName);
								break;
							}
						}
					}
				}
				for (int k = 0; k < purchases.Count; k++)
				{
					if ("com.zalderex.daytonarush.moneyboost" == purchases[k].productId)
					{
						flag = true;
						Profile.Instance.data.PermanentBoost = true;
						break;
					}
				}
				Profile.Save();
			}
			BuyPanelController.Instance.ShowPanel(false, BuyPanelType.Restore, "OK", (!flag) ? Localization.Get("OptionsPanel.Restore Fail") : Localization.Get("OptionsPanel.Restore Succes"), Localization.Get("OptionsPanel.RestoreButton"), true);
		}
	}
}
