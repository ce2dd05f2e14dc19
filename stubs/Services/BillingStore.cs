// Stand-in for the Google Play billing store: a fixed SKU list, no purchases, every purchase cancelled (unpaid)
// unless a test's own call says otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
	public static List<GoogleSkuInfo> Skus;
	public static List<GooglePurchase> Purchases;

	// The answer to the next purchase only (e.g. "RESULT_OK", which then holds the purchase); null answers "RESULT_USER_CANCEL".
	public static string NextResult;

	static BillingStore()
	{
		Reset();
		Engine.onReset += Reset;
	}

	public static void Purchase(string sku, Action<string> onResult)
	{
		string result = NextResult ?? "RESULT_USER_CANCEL";
		NextResult = null;
		if (result == "RESULT_OK")
		{
			AddPurchase(sku);
		}
		Debug.Log("Billing: purchase " + sku + " -> " + result);
		if (onResult != null)
		{
			onResult(result);
		}
	}

	public static void AddPurchase(string productId)
	{
		Purchases.Add(new GooglePurchase(productId));
	}

	public static void Reset()
	{
		Skus = new List<GoogleSkuInfo>();
		Skus.Add(new GoogleSkuInfo("car_2", "$0.99", "Car 2"));
		Skus.Add(new GoogleSkuInfo("car_3", "$1.99", "Car 3"));
		Purchases = new List<GooglePurchase>();
		NextResult = null;
	}
}
