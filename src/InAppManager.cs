using System;
using System.Collections.Generic;

/// <summary>
/// The game's side of the billing store: its SKUs, the player's purchases and buying.
/// </summary>
public class InAppManager
{
	static InAppManager instance;

	public static InAppManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InAppManager();
			}
			return instance;
		}
	}

	public List<GoogleSkuInfo> Skus
	{
		get { return BillingStore.Skus; }
	}

	public List<GooglePurchase> Purchases
	{
		get { return BillingStore.Purchases; }
	}

	public void PurchaseProduct(string sku, Action<PurchaseResponse> callback)
	{
		BillingStore.Purchase(sku, delegate (string result)
		{
			callback((PurchaseResponse)Enum.Parse(typeof(PurchaseResponse), result));
		});
	}
}
