// Stand-in for Ultimate Mobile billing (UM_InAppPurchaseManager): an unpaid local store: every purchase fails.
using System;
using System.Collections.Generic;

public class UM_InAppProduct
{
	public string id = string.Empty;
	public bool IsConsumable;
	public string DisplayName = string.Empty;
	public string Description = string.Empty;
	public string LocalizedPrice = string.Empty;
	public string ActualPrice = "0";
	public string CurrencyCode = "USD";
}

public class UM_BaseResult
{
	public bool IsSucceeded;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
	public string message = string.Empty;
}

public class UM_GooglePurchaseInfo
{
	public string OriginalJson = string.Empty;
	public string Signature = string.Empty;
}

public class UM_PurchaseResult
{
	public UM_InAppProduct product;
	public bool isSuccess;
	public UM_GooglePurchaseInfo Google_PurchaseInfo = new UM_GooglePurchaseInfo();
}

public class UM_InAppClient
{
	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	public event Action<UM_BaseResult> OnRestoreFinished;

	public bool IsConnected { get; internal set; }

	/// <summary>
	/// Connects at once, with no store behind it: OnServiceConnected is raised before Connect
	/// returns. The real client connects to the platform's billing service and reports later.
	/// </summary>
	public void Connect()
	{
		IsConnected = true;
		OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true, message = "Connected" });
	}

	// The store is unpaid: every purchase fails and nothing is owned.
	public void Purchase(string productId)
	{
		UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productId) ?? new UM_InAppProduct { id = productId };
		OnPurchaseFinished?.Invoke(new UM_PurchaseResult { product = product, isSuccess = false });
	}

	public bool IsProductPurchased(string productId) { return false; }

	public void RestorePurchases() { OnRestoreFinished?.Invoke(new UM_BaseResult { IsSucceeded = IsConnected }); }
}

public static class UM_InAppPurchaseManager
{
	public static readonly UM_InAppClient Client = new UM_InAppClient();
	// The product list of the billing settings; the host registers the game's products here.
	public static readonly List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

	public static UM_InAppProduct GetProductById(string id) { return InAppProducts.Find(p => p.id == id); }
}
