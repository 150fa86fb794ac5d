// Stand-in for VoxelBusters Cross Platform Native Plugins: billing (in-app purchase), unpaid.
// Products come from NPSettings.Billing.Products; a purchase ends failed unless a test called
// Billing.SucceedNextPurchaseForTest(); restoring returns only purchases made in this run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class BillingProduct
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ProductIdentifier { get; set; }
        public bool IsConsumable { get; set; }
        public float Price { get; set; }
        public string LocalizedPrice { get; set; }
        public string CurrencyCode { get; set; }
    }

    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED, REFUNDED }
    public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        public DateTime TransactionDateUTC { get; set; }
        public DateTime TransactionDateLocal { get; set; }
        public string TransactionIdentifier { get; set; }
        public string TransactionReceipt { get; set; }
        public eBillingTransactionState TransactionState { get; set; }
        public eBillingTransactionVerificationState VerificationState { get; set; }
        public string Error { get; set; }
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        static bool _succeedNext;
        static readonly List<BillingTransaction> _purchased = new List<BillingTransaction>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Host.Reset += () =>
            {
                _succeedNext = false; _purchased.Clear();
                DidFinishRequestForBillingProductsEvent = null; DidFinishProductPurchaseEvent = null; DidFinishRestoringPurchasesEvent = null;
            };
        }

        /// <summary>For tests only: the next BuyProduct is paid and ends PURCHASED. Nothing in the game or the start calls it.</summary>
        public static void SucceedNextPurchaseForTest() { _succeedNext = true; }

        public void RequestForBillingProducts(BillingProduct[] products)
        {
            var list = products ?? new BillingProduct[0];
            Host.Print("[Billing] RequestForBillingProducts " + string.Join(" ", Array.ConvertAll(list, p => p.ProductIdentifier)));
            // Hands back the given products unchanged, through Host.Later, with no store lookup,
            // so prices and names stay as the caller set them.
            Host.Later(() => DidFinishRequestForBillingProductsEvent?.Invoke(list, null));
        }

        public bool IsProductPurchased(BillingProduct product)
        {
            return product != null && _purchased.Exists(t => t.ProductIdentifier == product.ProductIdentifier);
        }

        public void BuyProduct(BillingProduct product)
        {
            // A purchase succeeds only if SucceedNextPurchaseForTest ran first, and the flag is
            // spent on this call whatever the outcome; no store is contacted.
            bool paid = _succeedNext && product != null;
            _succeedNext = false;
            string id = product?.ProductIdentifier;
            Host.Print("[Billing] BuyProduct " + (id ?? "(no product)") + ": " + (paid ? "purchased" : "failed"));
            var t = new BillingTransaction
            {
                ProductIdentifier = id,
                TransactionDateUTC = DateTime.UtcNow,
                TransactionDateLocal = DateTime.Now,
                TransactionIdentifier = Guid.NewGuid().ToString("N"),
                TransactionState = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOT_CHECKED,
                Error = paid ? null : "Payment failed: no store account on this device",
            };
            if (paid) { t.TransactionReceipt = "receipt-" + t.TransactionIdentifier; _purchased.Add(t); }
            Host.Later(() => DidFinishProductPurchaseEvent?.Invoke(t));
        }

        public void RestorePurchases()
        {
            // Only purchases made in this run since the last Host.Reset come back, not any earlier
            // store history.
            var restored = _purchased.ConvertAll(p => new BillingTransaction
            {
                ProductIdentifier = p.ProductIdentifier, TransactionDateUTC = p.TransactionDateUTC, TransactionDateLocal = p.TransactionDateLocal,
                TransactionIdentifier = p.TransactionIdentifier, TransactionReceipt = p.TransactionReceipt,
                TransactionState = eBillingTransactionState.RESTORED, VerificationState = eBillingTransactionVerificationState.SUCCESS,
            }).ToArray();
            Host.Print("[Billing] RestorePurchases: " + restored.Length + " restored");
            Host.Later(() => DidFinishRestoringPurchasesEvent?.Invoke(restored, null));
        }
    }

    public class BillingSettings
    {
        public BillingProduct[] Products { get; set; } = new BillingProduct[0];
    }
}

// Project settings, global as in the plugin (not run state: kept across Host.Reset). The start sets the products.
public static class NPSettings
{
    public static readonly VoxelBusters.NativePlugins.BillingSettings Billing = new VoxelBusters.NativePlugins.BillingSettings();
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string s) { return s ?? "NULL"; }
    }
}
