// Stand-in for Easy Mobile: billing and ads are not rebuilt. Every purchase fails as unpaid unless a
// test has called BillingStandIn.PayNext for exactly that product; no ad is ever ready.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public static class RuntimeManager
    {
        static bool initialized;
        static RuntimeManager() => Engine.Resetting += () => initialized = false;
        public static bool IsInitialized() => initialized;
        public static void Init() => initialized = true;
    }

    public class IAPProduct
    {
        public string Name { get; }
        internal IAPProduct(string name) { Name = name; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public static class InAppPurchasing
    {
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct, string> PurchaseFailed;

        static InAppPurchasing() => Engine.Resetting += () => { PurchaseCompleted = null; PurchaseFailed = null; };

        /// <summary>Raises PurchaseCompleted or PurchaseFailed before it returns.</summary>
        public static void Purchase(string productName)
        {
            var product = new IAPProduct(productName);
            if (BillingStandIn.TakePaid(productName)) PurchaseCompleted?.Invoke(product);
            else PurchaseFailed?.Invoke(product, "unpaid");
        }

        /// <summary>No store answers, so no localized price is known.</summary>
        public static ProductMetadata GetProductLocalizedData(string productName) => null;
    }

    public static class Advertising
    {
        public static event Action RewardedAdCompleted;
        public static bool IsInterstitialAdReady() => false;
        public static bool IsRewardedAdReady() => false;
        public static void ShowInterstitialAd() => Debug.Log("No interstitial ad to show");
        public static void ShowRewardedAd() => Debug.Log("No rewarded ad to show");
    }

    /// <summary>The stand-in's own switch, for tests only: the next purchase of exactly that product is paid, once.</summary>
    public static class BillingStandIn
    {
        static readonly List<string> paid = new List<string>();
        static BillingStandIn() => Engine.Resetting += paid.Clear;

        public static void PayNext(string product) => paid.Add(product);
        internal static bool TakePaid(string product) => paid.Remove(product);
    }
}
