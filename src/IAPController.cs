/*
 * Holds one pending purchase at a time. Purchase records the product and its callback, then starts
 * the store flow. A completion for that product runs the callback once, and a failure drops it.
 * The store events are subscribed in Awake and unsubscribed in OnDestroy.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Buys store products. It grants nothing itself: the caller's callback does, once the store says
/// the product is paid.
/// </summary>
public class IAPController : PersistentSingleton<IAPController>
{
    /// <summary>
    /// A second Purchase made before the first ends replaces both the product and the callback of
    /// the first.
    /// </summary>
    private string pendingProduct;
    private UnityAction<string> pendingSuccess;

    protected override void Awake()
    {
        base.Awake();
        InAppPurchasing.PurchaseCompleted += OnPurchaseCompleted;
        InAppPurchasing.PurchaseFailed += OnPurchaseFailed;
    }

    private void OnDestroy()
    {
        InAppPurchasing.PurchaseCompleted -= OnPurchaseCompleted;
        InAppPurchasing.PurchaseFailed -= OnPurchaseFailed;
    }

    public void Purchase(string productId, UnityAction<string> onSuccess)
    {
        pendingProduct = productId;
        pendingSuccess = onSuccess;
        InAppPurchasing.Purchase(productId);
    }

    private void OnPurchaseCompleted(IAPProduct product)
    {
        // Completions for any other product are ignored and leave the pending one in place.
        if (product.Name != pendingProduct)
        {
            return;
        }
        // The fields are cleared before the callback runs, so a callback that starts a new
        // Purchase keeps its own pending state.
        UnityAction<string> onSuccess = pendingSuccess;
        pendingProduct = null;
        pendingSuccess = null;
        onSuccess?.Invoke(product.Name);
    }

    private void OnPurchaseFailed(IAPProduct product, string reason)
    {
        Debug.Log("Purchase of " + product.Name + " failed: " + reason);
        // Any failure clears the pending purchase, whichever product failed.
        pendingProduct = null;
        pendingSuccess = null;
    }
}
