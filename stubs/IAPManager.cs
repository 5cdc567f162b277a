// Stand-in for the billing service: there is no store here, so every purchase and restore answers
// unpaid and grants nothing.
using System;

public class IAPManager
{
	public static IAPManager Instance { get; } = new IAPManager ();
	public string[] androidSKUs = { "noads" };

	public void PurchaseNonConsumableItem (string sku)
	{
		Console.WriteLine ("Billing: no store is present, " + sku + " is not paid and nothing is granted");
	}

	public void RestorePurchases ()
	{
		Console.WriteLine ("Billing: no store is present, no purchase to restore");
	}
}
