// Stand-in for Ultimate Mobile billing (UM_InAppPurchaseManager): an unpaid local store; only a test can make a purchase paid.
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

	internal readonly HashSet<string> m_Owned = new HashSet<string>();
	internal bool m_NextPaid;
	public bool IsConnected { get; internal set; }

	public void Connect()
	{
		IsConnected = true;
		OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true, message = "Connected" });
	}

	// The store is unpaid: a purchase fails unless a test set the next one paid. Paid non-consumables are owned.
	public void Purchase(string productId)
	{
		UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productId) ?? new UM_InAppProduct { id = productId };
		var result = new UM_PurchaseResult { product = product, isSuccess = IsConnected && m_NextPaid && UM_InAppPurchaseManager.GetProductById(productId) != null };
		m_NextPaid = false;
		if (result.isSuccess)
		{
			string order = "LOCAL." + Guid.NewGuid().ToString("N");
			result.Google_PurchaseInfo.OriginalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + productId + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
			result.Google_PurchaseInfo.Signature = Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(result.Google_PurchaseInfo.OriginalJson)));
			if (!product.IsConsumable) m_Owned.Add(productId);
		}
		OnPurchaseFinished?.Invoke(result);
	}

	public bool IsProductPurchased(string productId) { return m_Owned.Contains(productId); }

	public void RestorePurchases() { OnRestoreFinished?.Invoke(new UM_BaseResult { IsSucceeded = IsConnected }); }
}

public static class UM_InAppPurchaseManager
{
	public static readonly UM_InAppClient Client = new UM_InAppClient();
	// The product list of the billing settings; the host registers the game's products here.
	public static readonly List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

	public static UM_InAppProduct GetProductById(string id) { return InAppProducts.Find(p => p.id == id); }

	// Test only: the next Purchase is paid (succeeds) instead of failing.
	public static void TestSetNextPurchasePaid(bool paid) { Client.m_NextPaid = paid; }

	// Host/test: back to a fresh, unconnected store with nothing owned (products stay).
	public static void ResetStore() { Client.IsConnected = false; Client.m_NextPaid = false; Client.m_Owned.Clear(); }
}
