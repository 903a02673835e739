// Stands in for Stan's Assets Android Native's in-app billing (AndroidInAppPurchaseManager, BillingResult,
// AndroidInventory, GooglePurchaseTemplate). No store is reached: the device's inventory starts with no
// purchase, so nothing is paid. Consuming answers a frame later, as the store would: it succeeds only for
// a purchase in the inventory (which only a test puts there) and takes it out.
using System;
using System.Collections;
using System.Collections.Generic;

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
	public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase)
	{
		this.isSuccess = isSuccess;
		this.purchase = purchase;
	}

	public bool isSuccess { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionProductConsumed = delegate { };

	AndroidInventory _inventory = new AndroidInventory();

	public AndroidInventory inventory { get { return _inventory; } }

	public void consume(string SKU)
	{
		GooglePurchaseTemplate purchase = _inventory.purchases.Find(p => p.SKU == SKU);
		if (purchase != null) _inventory.purchases.Remove(purchase);
		StartCoroutine(Answer(new BillingResult(purchase != null, purchase ?? new GooglePurchaseTemplate { SKU = SKU })));
	}

	IEnumerator Answer(BillingResult result)
	{
		yield return null;
		ActionProductConsumed(result);
	}
}
