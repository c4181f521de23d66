// Stand-in for Prime31's Google Play billing (IAP and GoogleIABManager's events): init reports
// billing as supported; every purchase answers unpaid unless a test has called IAP.SetPaidForTest(true).
using System;
using UnityEngine;

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> queryInventoryFailedEvent;
	internal static void Reset() { billingSupportedEvent = null; queryInventoryFailedEvent = null; IAP.SetPaidForTest(false); IAP.ready = false; }
	internal static void Supported() => PluginEvents.Raise(billingSupportedEvent);
}

public static class IAP
{
	static bool paid;
	internal static bool ready;

	public static void SetPaidForTest(bool value) { paid = value; }

	public static void init(string key)
	{
		ready = true;
		GoogleIABManager.Supported();
	}

	public static void purchaseConsumableProduct(string productId, Action<bool> completion)
	{
		bool ok = ready && paid;
		Debug.Log("Billing: purchase " + productId + (ok ? " paid" : " unpaid"));
		if (completion != null) completion(ok);
	}
}
