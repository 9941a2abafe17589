// Stands in for the billing plug-ins (IAP, IAPProduct, GoogleIAB): products answer at once, purchases are unpaid unless IAP.testPays.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
}

public static class IAP
{
	// Tests only: true makes purchases succeed.
	public static bool testPays = false;

	public static void init(string androidPublicKey) { Engine.Print("[billing] init"); }

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		string[] ids = (Application.platform == RuntimePlatform.IPhonePlayer ? iosProductIdentifiers : androidSkus) ?? new string[0];
		List<IAPProduct> list = new List<IAPProduct>();
		// The title is the id and the price is empty, where the real store returns each product's
		// listed title and localized price.
		foreach (string id in ids) list.Add(new IAPProduct { productId = id, title = id, price = "" });
		Engine.Print("[billing] products " + string.Join(" ", ids));
		if (completionHandler != null) completionHandler(list);
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Engine.Print("[billing] purchase " + productId + (testPays ? " paid" : " unpaid"));
		if (completionHandler != null)
		{
			if (testPays) completionHandler(true, "");
			else completionHandler(false, "unpaid");
		}
	}
}

public static class GoogleIAB
{
	public static void unbindService() { Engine.Print("[billing] unbind"); }

	public static void consumeProduct(string sku) { Engine.Print("[billing] consume " + sku); }
}
