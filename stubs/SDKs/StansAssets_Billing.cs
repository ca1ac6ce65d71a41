// Stand-in for Stan's Assets billing: Android Native's Google Play billing (AndroidInAppPurchaseManager), IOS Native's
// StoreKit (SA.IOSNative.StoreKit) and receipts (ISN_Security). The store connects and lists the products added,
// with no localized price unless one is set; every purchase and consume answers not paid, on the next frame.
// Only a test's own call of the result actions (e.g. ActionProductPurchased) can report a paid purchase.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU;
    public string OriginalJson;
    public string Signature;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice = string.Empty;
    public long PriceAmountMicros;
    public string PriceCurrencyCode = string.Empty;
    public string Title = string.Empty;
}

public class BillingResult
{
    public const int BILLING_RESPONSE_RESULT_OK = 0;
    public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

    public int Response { get; private set; }
    public string Message { get; private set; }
    public GooglePurchaseTemplate Purchase { get; private set; }
    public bool IsSuccess { get { return Response == BILLING_RESPONSE_RESULT_OK; } }

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    /// <summary>
    /// Always false in this stub, so no product ever shows as already owned, whereas the library
    /// answers from the purchases Google Play returns in the inventory.
    /// </summary>
    public bool IsProductPurchased(string SKU) { return false; }
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
    public static Action<BillingResult> ActionProductPurchased = delegate { };
    public static Action<BillingResult> ActionProductConsumed = delegate { };

    public static AndroidInAppPurchaseManager Client { get { return Instance; } }

    public readonly AndroidInventory Inventory = new AndroidInventory();

    public void AddProduct(string SKU)
    {
        if (!Inventory.Products.Exists(p => p.SKU == SKU)) Inventory.Products.Add(new GoogleProductTemplate { SKU = SKU });
    }

    public void Connect() { PlayerLoop.Post(() => ActionBillingSetupFinished(Ok())); }
    public void RetrieveProducDetails() { PlayerLoop.Post(() => ActionRetrieveProducsFinished(Ok())); }
    public void Purchase(string SKU) { PlayerLoop.Post(() => ActionProductPurchased(NotPaid(SKU))); }
    /// <summary>
    /// Consume answers with the same user-cancelled result as Purchase, carrying the SKU, whether
    /// or not anything was bought; the library reports the outcome Google Play gives for consuming
    /// that purchase.
    /// </summary>
    public void Consume(string SKU) { PlayerLoop.Post(() => ActionProductConsumed(NotPaid(SKU))); }

    static BillingResult Ok() { return new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "OK", null); }

    static BillingResult NotPaid(string SKU)
    {
        return new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED, "Not paid", new GooglePurchaseTemplate { SKU = SKU });
    }
}

public class ISN_LocalReceiptResult
{
    public byte[] Receipt;   // null: no receipt here
}

public class ISN_Security : SA.Common.Pattern.Singleton<ISN_Security>
{
    public static Action<ISN_LocalReceiptResult> OnReceiptLoaded = delegate { };
    public static Action<Result> OnReceiptRefreshComplete = delegate { };

    public void RetrieveLocalReceipt() { PlayerLoop.Post(() => OnReceiptLoaded(new ISN_LocalReceiptResult())); }

    public void StartReceiptRefreshRequest()
    {
        // The refresh always fails here with code 0, and RetrieveLocalReceipt always gives a null
        // Receipt, so receipt checks never get data, unlike StoreKit on a device.
        PlayerLoop.Post(() => OnReceiptRefreshComplete(new Result(new Error(0, "No receipt"))));
    }
}

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState { Purchased, Restored, Deferred, Failed }

    public class Product
    {
        public string Id;
        public bool IsAvailable = true;
        public string LocalizedPrice = string.Empty;
        public long PriceInMicros;
        public string DisplayName = string.Empty;
    }

    public class PurchaseResult : Result
    {
        public string ProductIdentifier { get; private set; }
        public PurchaseState State { get; private set; }
        public string ApplicationUsername { get; private set; }
        public string Receipt { get; private set; }
        public string TransactionIdentifier { get; private set; }

        public PurchaseResult(string productIdentifier, PurchaseState state, string applicationUsername, string receipt, string transactionIdentifier)
        {
            ProductIdentifier = productIdentifier;
            State = state;
            ApplicationUsername = applicationUsername;
            Receipt = receipt;
            TransactionIdentifier = transactionIdentifier;
        }

        public PurchaseResult(string productIdentifier, Error error) : base(error)
        {
            ProductIdentifier = productIdentifier;
            State = PurchaseState.Failed;
        }
    }

    public class PaymentManager : SA.Common.Pattern.Singleton<PaymentManager>
    {
        public static Action<Result> OnStoreKitInitComplete = delegate { };
        public static Action<PurchaseResult> OnTransactionComplete = delegate { };

        public readonly List<Product> Products = new List<Product>();

        public void AddProductId(string productId)
        {
            if (!Products.Exists(p => p.Id == productId)) Products.Add(new Product { Id = productId });
        }

        public void LoadStore() { PlayerLoop.Post(() => OnStoreKitInitComplete(new Result())); }

        public void BuyProduct(string productId)
        {
            PlayerLoop.Post(() => OnTransactionComplete(new PurchaseResult(productId, new Error(2, "Not paid"))));
        }
    }
}
