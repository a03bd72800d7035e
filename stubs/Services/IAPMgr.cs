// Stand-in for the app store (not the store): no store is reachable, so there are no products,
// nothing is bought and nothing restored. Only a test's own call hands it products or completes a
// purchase.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPMgr : SingletonMonoBehaviour<IAPMgr>
{
    private List<Product> products;

    public static event Action<PurchaseEventArgs> OnProcessPurchase;

    public List<Product> GetProducts()
    {
        return products;
    }

    public void BuyProductID(string productId)
    {
        Debug.Log("Store unreachable: " + productId + " not bought");
    }

    public void RestorePurchases()
    {
        Debug.Log("Store unreachable: no purchase restored");
    }

    /// <summary>For a test: the products a store would list.</summary>
    public void SetProductsForTest(List<Product> listed)
    {
        products = listed;
    }

    /// <summary>For a test: the store's report of a completed purchase.</summary>
    public static void CompletePurchaseForTest(Product product)
    {
        OnProcessPurchase?.Invoke(new PurchaseEventArgs(product));
    }
}
