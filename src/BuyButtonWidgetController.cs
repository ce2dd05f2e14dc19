/*
 * Adds the upgrade button to the inherited widget animation and sets its label to the store price
 * of a given product id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyButtonWidgetController : MainWidgetAnimationController
{
	public UIWidget upgradeButton;

	public UILabel money;

	private Color gradientTop_Red;

	private Color gradientTop_Orange;

	private Color gradientBottom_Red;

	private Color gradientBottom_Orange;

	public UISprite upgradeButtonIn;

	public UISprite upgradeButtonOut;

	private void Start()
	{
		base.Initialize();
		base.AddItem(this.upgradeButton, this.upgradeButtonIn, this.upgradeButtonOut);
		base.SetDimensions(true, false, 5);
	}

	public void ConfigureBuyButton(string sku)
	{
		// The placeholder text stays when the product list is null or has no matching id. If ids
		// repeat, the last match wins.
		this.money.text = Localization.Get("MainMenuPlusPanel.Unknown Prize");
		List<GoogleSkuInfo> skus = InAppManager.Instance.Skus;
		if (skus != null)
		{
			for (int i = 0; i < skus.Count; i++)
			{
				if (skus[i].productId == sku)
				{
					this.money.text = skus[i].price;
				}
			}
		}
	}
}
