/*
 * Wraps the platform SDKs for sign-in, in-app billing, locale lookup, push registration, install
 * tracking and Facebook behind one scene-wide component. Sign-in runs as a coroutine: CreateGUID
 * picks a Create_ or Connect_ path from the stored GUID, the stored connected flag and the
 * platform, then waits on the shared hold flag until that path or its async callback clears it.
 * Billing is also asynchronous: Set_IAP_Info registers product ids and connects, and the platform
 * callbacks fill localizedPrice before setting CompleteBillingInfo, which callers poll. Purchases
 * and consumes keep one pending callback each in static fields, which the store event handlers
 * invoke once and then clear. Awake hooks the purchase events, so the component must exist before
 * a purchase result arrives.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;
using DLL_DataTables.Shops;
using Fabric.Answers;
using SA.Common.Models;
using SA.Common.Pattern;
using UM_ExampleScene;
using UnityEngine;
using UTNotifications;

public class SDKManager : MonoBehaviour
{
    //로직---------------------------------------------------------
    private static SDKManager _instance = null;

    /// <summary>
    /// Lazy lookup that returns the cached component, else the first SDKManager found in the loaded
    /// scenes, else a new GameObject named "SDKManager" with the component added. The `!_instance`
    /// test uses Unity's object truthiness, so a destroyed component also counts as missing and is
    /// replaced. Nothing here keeps the object alive across scene loads.
    /// </summary>
    public static SDKManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = (SDKManager)FindObjectOfType(typeof(SDKManager));

                if (!_instance)
                {
                    var container = new GameObject();
                    container.name = "SDKManager";
                    _instance = (SDKManager)container.AddComponent(typeof(SDKManager));
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Hooks the store events once per component. Android gets both purchase and consume results,
    /// while iPhone only gets the transaction-complete event, because iOS consumption is handled
    /// through receipts in consume.
    /// </summary>
    private void Awake()
    {
        Util.Log("Awake", LogOption.SDK);

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SA.IOSNative.StoreKit.PaymentManager.OnTransactionComplete += OnProductPurchased;
        }
    }

    //로직---------------------------------------------------------

    public bool IsConnectedGameCenter()
    {
        return GameCenterManager.IsPlayerAuthenticated;
    }

    /// <summary>
    /// Returns true only on a mobile platform whose own service is connected: the Google Play
    /// connection on Android and Game Center authentication on iPhone. Every other platform,
    /// including the editor, yields false.
    /// </summary>
    public bool IsConnectedSDK()
    {
        if (Application.isMobilePlatform)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.IsConnected;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return GameCenterManager.IsPlayerAuthenticated;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Set only after a successful Google Play or Game Center sign-in, to that player id. Guest
    /// paths leave it as it was.
    /// </summary>
    public static string CurrentGUID = string.Empty;

    /// <summary>
    /// Gate that CreateGUID waits on. Each Create_/Connect_ path and each sign-in callback ends by
    /// setting it false, and CreateGUID sets it back to true at the start of each run.
    /// </summary>
    private bool hold = true;

    /// <summary>
    /// Coroutine that makes sure the user has a stored credential. For example, with no stored GUID
    /// on Android and OnlyGuest false, it calls Create_Android and then yields frame by frame until
    /// ActionConnectionResultReceived clears hold. With a stored GUID whose connected flag is
    /// false, no SDK call is made and hold is cleared at once.
    /// </summary>
    public IEnumerator CreateGUID()
    {
        Util.Log("CreateGUID", LogOption.SDK);
        hold = true;

        if (string.IsNullOrEmpty(MonoSingleton<MyUserData>.instance.GetGUID()))
        {
            Util.Log("NewID", LogOption.SDK);

            // OnlyGuest is checked before the platform, so even devices with Google Play or Game
            // Center get a random guest id.
            if (MonoSingleton<GameManager>.instance.OnlyGuest)
            {
                Create_Guest();
            }
            else if (Application.isEditor)
            {
                Create_Guest();
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Create_Android();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Create_IPHONE();
            }
            else
            {
                Create_Guest();
            }
        }
        else
        {
            Util.Log("OldID", LogOption.SDK);
            Util.Log(MonoSingleton<MyUserData>.instance.GetGUID(), LogOption.SDK);
            Util.Log(MonoSingleton<MyUserData>.instance.GetCONNECTED().ToString(), LogOption.SDK);

            // Only credentials that were stored as connected reconnect the platform service. Guest
            // credentials are stored with connected false, so they finish immediately.
            if (MonoSingleton<MyUserData>.instance.GetCONNECTED())
            {
                if (Application.isEditor)
                {
                    Connect_Guest();
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    Connect_Android();
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Connect_IPHONE();
                }
                else
                {
                    Connect_Guest();
                }
            }
            else
            {
                hold = false;
            }
        }

        // The coroutine stays in this loop until some path sets hold to false. The extra yield
        // after the loop delays completion by one more frame.
        while (hold)
            yield return null;
        yield return null;
    }

    private void Create_Android()
    {
        Util.Log("SDKManager : Create_Android!", LogOption.SDK);
        // Subscribes before calling Connect so the result event cannot arrive unheard. The handler
        // removes itself when it runs.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.Instance.Connect();
    }


    private void Create_IPHONE()
    {
        Util.Log("SDKManager : Create_IPHONE!", LogOption.SDK);
        // Subscribes before Init for the same reason as on Android. OnAuthFinished removes itself
        // when it runs.
        GameCenterManager.OnAuthFinished += OnAuthFinished;
        GameCenterManager.Init();
    }


    /// <summary>
    /// On iPhone the text only goes to the debug log. On other platforms nothing is shown.
    /// </summary>
    public void ShowToastNoti(string _contents)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidToast.ShowToastNotification(_contents);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log(_contents);
        }
    }
    
    /// <summary>
    /// Shows the caption toast through the Android toast helper, whatever the platform. A new
    /// random Guid string is written only when no GUID is stored; it is saved as a Guest credential
    /// with connected false, so later launches take the OldID path without reconnecting. When this
    /// runs as the fallback after a failed sign-in and a GUID already exists, nothing is written,
    /// so the stored type and connected flag stay as they were.
    /// </summary>
    private void Create_Guest()
    {
        AndroidToast.ShowToastNotification(Util.GetCaption("caption_system_0022"));

        if (string.IsNullOrEmpty(MonoSingleton<MyUserData>.instance.GetGUID()))
        {
            MonoSingleton<MyUserData>.instance.SetCredential(System.Guid.NewGuid().ToString(), CDType.Guest, false);
        }
        hold = false;
    }

    /// <summary>
    /// Starts a Google Play sign-in only when not already connected. Otherwise the coroutine is
    /// released right away.
    /// </summary>
    private void Connect_Android()
    {
        if (!SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
            Util.Log("SDKManager : Connect_Android!", LogOption.SDK);
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
            GooglePlayConnection.Instance.Connect();
        }
        else
        {
            hold = false;
        }
    }

    /// <summary>
    /// Checks whether GameCenterManager is initialized rather than whether the player is
    /// authenticated. Once it has been initialized, no new authentication is started and the
    /// coroutine is released.
    /// </summary>
    private void Connect_IPHONE()
    {
        if (!GameCenterManager.IsInitialized)
        {
            Util.Log("SDKManager : Connect_IPHONE!", LogOption.SDK);
            GameCenterManager.OnAuthFinished += OnAuthFinished;
            GameCenterManager.Init();
        }
        else
        {
            hold = false;
        }
    }

    private void Connect_Guest()
    {
        hold = false;
    }

    //Android-------------------------------------------------
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        Util.Log("SDKManager : ActionConnectionResultReceived!", LogOption.SDK);
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

        if (result.IsSuccess)
        {
            Util.Log("Connected!", LogOption.SDK);
            CurrentGUID = GooglePlayManager.Instance.player.playerId;
            MonoSingleton<MyUserData>.instance.SetCredential(GooglePlayManager.Instance.player.playerId, CDType.GooglePlay, true);
        }
        else
        {
            Util.Log(string.Format("Connection failed with code : {0}", result.code.ToString()), LogOption.SDK);
            Create_Guest();
        }

        hold = false;
    }

    //IOS-------------------------------------------------
    private void OnAuthFinished(SA.Common.Models.Result res)
    {
        Util.Log("SDKManager : OnAuthFinished!", LogOption.SDK);
        GameCenterManager.OnAuthFinished -= OnAuthFinished;

        if (res.IsSucceeded)
        {
            Util.Log("Connected!", LogOption.SDK);
            CurrentGUID = GameCenterManager.Player.Id;
            MonoSingleton<MyUserData>.instance.SetCredential(GameCenterManager.Player.Id, CDType.GameCenter, true);
        }
        else
        {
            Util.Log(string.Format("Connection failed with code : {0}", res.Error.Code), LogOption.SDK);
            Util.Log(string.Format("Connection failed with message : {0}", res.Error.Message), LogOption.SDK);
            Create_Guest();
        }

        hold = false;
    }

    //인앱 처리------------------------------

    public static bool SuccessShopInfo = false;
    /// <summary>
    /// Becomes true once a price-loading attempt ends, whether or not it succeeded.
    /// SuccessShopInfo, declared just above, tells which. Set_IAP_Info resets both flags before a
    /// new attempt on mobile.
    /// </summary>
    public bool CompleteBillingInfo = false;

    /// <summary>
    /// Maps a store product id (the Google SKU or the iOS product id) to the store's localized
    /// price string. Only the billing callbacks fill it.
    /// </summary>
    public Dictionary<string, string> localizedPrice = new Dictionary<string, string>();

    /// <summary>
    /// Returns at once, marking billing complete, if prices were already loaded. Otherwise it
    /// registers every product id from the stable products table with the platform store and
    /// connects; the matching OnBillingConnected overload finishes the attempt. Off mobile it marks
    /// the attempt complete with an empty dictionary, so every price lookup then returns an empty
    /// string.
    /// </summary>
    public void Set_IAP_Info()
    {
        if (localizedPrice.Count > 0)
        {
            CompleteBillingInfo = true;
            return;
        }

        CompleteBillingInfo = false;

        if (Application.isMobilePlatform)
        {
            SuccessShopInfo = false;

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

                foreach (StableIAPCode data in ConfigData.theShop_StableProductsDataTable.iapcode_list)
                {
                    Util.Log(string.Format("iap google: {0}", data.ProductId_google), LogOption.SDK);
                    AndroidInAppPurchaseManager.Client.AddProduct(data.ProductId_google);
                }

                AndroidInAppPurchaseManager.Client.Connect();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SA.IOSNative.StoreKit.PaymentManager.OnStoreKitInitComplete += OnBillingConnected;

                foreach (StableIAPCode data in ConfigData.theShop_StableProductsDataTable.iapcode_list)
                {
                    Util.Log(string.Format("iap ios: {0}", data.ProductId_ios), LogOption.SDK);
                    SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(data.ProductId_ios);
                }

                SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.LoadStore();
            }
        }
        else
        {
            CompleteBillingInfo = true;
        }
    }

    /// <summary>
    /// Looks up the id that matches the running platform: ProductId_google on Android and
    /// ProductId_ios on iPhone. A missing key, or any non-mobile platform, gives an empty string.
    /// </summary>
    public string GetLocalizedPrice(StableIAPCode data)
    {
        string keyString = string.Empty;

        if (Application.isMobilePlatform)
        {
            if (Application.platform == RuntimePlatform.Android)
                keyString = localizedPrice.ContainsKey(data.ProductId_google) ? localizedPrice[data.ProductId_google] : string.Empty;
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                keyString = localizedPrice.ContainsKey(data.ProductId_ios) ? localizedPrice[data.ProductId_ios] : string.Empty;
        }


        // Diagnostic logging only. It does not change keyString.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (localizedPrice.ContainsKey(data.ProductId_ios))
            {
                Util.Log(string.Format("Contains!! key: {0}, value: {1}, result:{2}", data.ProductId_ios, localizedPrice[data.ProductId_ios], keyString), LogOption.SDK);
            }
            else
            {
                Util.Log(string.Format("Not Key Contains!! key: {0}, result:{1}", data.ProductId_ios, keyString), LogOption.SDK);
            }
        }

        return keyString;
    }

    /// <summary>
    /// The caller must pass the id for the current platform's store. Off mobile the result is
    /// always empty, and the iPhone branch above only logs.
    /// </summary>
    public string GetLocalizedPrice(string product_id)
    {


        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (localizedPrice.ContainsKey(product_id))
            {
                Util.Log(string.Format("Contains!! key: {0}, value: {1}", product_id, localizedPrice[product_id]), LogOption.SDK);
            }
            else
            {
                Util.Log(string.Format("Not Key Contains!! key: {0}", product_id), LogOption.SDK);
            }
        }

        if (Application.isMobilePlatform)
        {
            return localizedPrice.ContainsKey(product_id) ? localizedPrice[product_id] : string.Empty;
        }

        return string.Empty;
    }

    /// <summary>
    /// Android setup result. On success it chains into retrieving product details, which
    /// OnRetrieveProductsFinised completes. On failure the attempt ends, with SuccessShopInfo still
    /// false from Set_IAP_Info.
    /// </summary>
    private void OnBillingConnected(BillingResult result)
    {
        Util.Log("OnBillingConnected : " + result.Response.ToString(), LogOption.SDK);
        Util.Log("OnBillingConnected IsSuccess : " + result.IsSuccess.ToString(), LogOption.SDK);

        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
        else
        {
            CompleteBillingInfo = true;
        }
    }

    /// <summary>
    /// Fills prices only when the retrieval succeeds. The attempt is marked complete either way.
    /// </summary>
    private void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        if (result.IsSuccess)
        {
            UpdateStoreData();
            SuccessShopInfo = true;
        }
        else
        {
            SuccessShopInfo = false;
        }

        CompleteBillingInfo = true;
    }


    /// <summary>
    /// Rebuilds the price map from the Android inventory. If the inventory lists a SKU twice, the
    /// first price is kept, and the log then shows that stored price.
    /// </summary>
    private void UpdateStoreData()
    {

        localizedPrice.Clear();
        foreach (GoogleProductTemplate tpl in AndroidInAppPurchaseManager.Client.Inventory.Products)
        {
            if (!localizedPrice.ContainsKey(tpl.SKU))
            {
                localizedPrice.Add(tpl.SKU, tpl.LocalizedPrice);
            }

            Util.Log(string.Format("Loaded SKU: {0}, LocalizedPrice: {1}", tpl.SKU, localizedPrice[tpl.SKU]), LogOption.SDK);
        }

        Util.Log(string.Format("Loaded Count: {0}", AndroidInAppPurchaseManager.Client.Inventory.Products.Count), LogOption.SDK);
    }


    /// <summary>
    /// iOS overload, chosen by its Result parameter type. The map is cleared even on failure.
    /// Products that are not available are skipped, so their lookups return empty strings; for
    /// example, with three products of which two are available, the log reports a count of 2.
    /// </summary>
    private void OnBillingConnected(Result result)
    {
        SA.IOSNative.StoreKit.PaymentManager.OnStoreKitInitComplete -= OnBillingConnected;

        Util.Log("OnBillingConnected IsSuccess : " + result.IsSucceeded.ToString(), LogOption.SDK);

        localizedPrice.Clear();

        if (result.IsSucceeded)
        {
            int availableCount = 0;
            foreach (SA.IOSNative.StoreKit.Product tpl in SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.Products)
            {
                if (tpl.IsAvailable)
                {
                    if (!localizedPrice.ContainsKey(tpl.Id))
                    {
                        localizedPrice.Add(tpl.Id, tpl.LocalizedPrice);
                    }

                    Util.Log(string.Format("Loaded productId: {0}, LocalizedPrice: {1}", tpl.Id, localizedPrice[tpl.Id]), LogOption.SDK);
                    availableCount++;
                }
            }

            Util.Log("OnBillingConnected : Available products count: " + availableCount, LogOption.SDK);
            SuccessShopInfo = true;
        }
        else
        {
            Util.Log("OnBillingConnected Failed : Error code: " + result.Error.Code
                     + "\nError description:" + result.Error.Message, LogOption.SDK);
            SuccessShopInfo = false;
        }

        CompleteBillingInfo = true;
    }

    /// <summary>
    /// Guards Init_PushNotification so that registration starts at most once per component.
    /// </summary>
    bool isPushInit = false;

    /// <summary>
    /// Single pending purchase callback. A second purchase before the first result replaces it, and
    /// only a successful result runs and clears it.
    /// </summary>
    static DeleGenericNoParam delePurchase = null;
    
    /// <summary>
    /// On Android, if the inventory already holds the SKU as purchased, the SKU is consumed instead
    /// of bought. Then OnProductConsumed, with no consume callback pending, starts the purchase, so
    /// the buy goes on after consumption. Analytics are sent only when the product template is
    /// found, and they pass the micros amount unscaled. In the editor and on desktop, the callback
    /// runs at once, with no store call.
    /// </summary>
    public static void purchase(string SKU, DeleGenericNoParam _dele)
    {
        delePurchase = _dele;

        if (Application.isMobilePlatform)
        {
            Util.Log("purchase : mobile", LogOption.SDK);
            if (Application.platform == RuntimePlatform.Android)
            {
                Util.Log("purchase : Android", LogOption.SDK);
                if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SKU) == true)
                {
                    Util.Log("purchase : Consume", LogOption.SDK);
                    AndroidInAppPurchaseManager.Client.Consume(SKU);
                }
                else
                {
                    Util.Log(string.Format("Purchase SKU : {0}", SKU), LogOption.SDK);
                    AndroidInAppPurchaseManager.Client.Purchase(SKU);

                    GoogleProductTemplate tpl = AndroidInAppPurchaseManager.Client.Inventory.Products.Find(p => p.SKU == SKU);

                    if (tpl != null)
                    {
                        MonoSingleton<FabricManager>.instance.FabricAnswerAddToCart((decimal)tpl.PriceAmountMicros, tpl.PriceCurrencyCode, tpl.Title, string.Empty, tpl.SKU);
                        MonoSingleton<FabricManager>.instance.FabricAnswerStartCheckOut((decimal)tpl.PriceAmountMicros, tpl.PriceCurrencyCode);
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.BuyProduct(SKU);

                SA.IOSNative.StoreKit.Product tpl = SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.Products.Find(p => p.Id == SKU);
                if (tpl != null)
                {
                    MonoSingleton<FabricManager>.instance.FabricAnswerAddToCart((decimal)tpl.PriceInMicros, tpl.LocalizedPrice, tpl.DisplayName, string.Empty, tpl.Id);
                    MonoSingleton<FabricManager>.instance.FabricAnswerStartCheckOut((decimal)tpl.PriceInMicros, tpl.LocalizedPrice);
                }
            }
        }
        else
        {
            Util.Log("purchase : editor", LogOption.SDK);

            if (delePurchase != null)
            {
                delePurchase();
                delePurchase = null;
            }
        }
    }

    /// <summary>
    /// Single pending consume callback, cleared after it runs.
    /// </summary>
    static DeleGenericOneParam<InAPPBillingResult> deleConsumed = null;
    /// <summary>
    /// On Android the SKU is consumed through the store. On iPhone there is no store consume;
    /// instead the local receipt is fetched and delivered to the callback by HandleOnReceiptLoaded,
    /// and RetryRefreshReceipt is reset to 1 to allow one receipt refresh.
    /// </summary>
    public static void consume(string SKU, DeleGenericOneParam<InAPPBillingResult> _dele)
    {
        deleConsumed = _dele;

        if (Application.isMobilePlatform)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidInAppPurchaseManager.Client.Consume(SKU);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                RetryRefreshReceipt = 1;
                SA.Common.Pattern.Singleton<ISN_Security>.Instance.RetrieveLocalReceipt();
                ISN_Security.OnReceiptLoaded += HandleOnReceiptLoaded;
            }
        }
    }

    /// <summary>
    /// Android-only consume with no callback stored. Unless an earlier consume callback is still
    /// pending, OnProductConsumed will follow the consumption with a new Purchase of the same SKU.
    /// </summary>
    public static void consume(string SKU)
    {
        AndroidInAppPurchaseManager.Client.Consume(SKU);
    }

    /// <summary>
    /// Android purchase result. On success the pending callback runs and is cleared. On failure the
    /// "Loading_AD" page is closed and the callback stays stored until the next purchase replaces
    /// it.
    /// </summary>
    static void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            Util.Log(result.ToString(), LogOption.SDK);
            Util.Log(result.Purchase, LogOption.SDK);

            if (delePurchase != null)
            {
                delePurchase();
                delePurchase = null;
            }
        }
        else
        {
            Util.Log(result.Message, LogOption.SDK);
            PageManager.Instance.ClosePage("Loading_AD");
        }
    }

    /// <summary>
    /// When a consume callback is pending, it gets the wrapped result. Otherwise this handler
    /// finishes the consume-then-buy path started by purchase by buying the SKU again.
    /// </summary>
    static void OnProductConsumed(BillingResult result)
    {
        GoogleProductTemplate tpl = AndroidInAppPurchaseManager.Client.Inventory.Products.Find(p => p.SKU == result.Purchase.SKU);

        if (deleConsumed != null)
        {
            deleConsumed(new InAPPBillingResult(result));
            deleConsumed = null;
        }
        else
        {
            AndroidInAppPurchaseManager.Client.Purchase(result.Purchase.SKU);
        }
    }

    /// <summary>
    /// iOS transaction handler. Purchased and Restored both store the result in
    /// purchaseCompleteInfo for the later receipt step in consume, then run the purchase callback.
    /// Deferred and Failed close the loading page and keep the callback. Any other state does
    /// nothing.
    /// </summary>
    void OnProductPurchased(SA.IOSNative.StoreKit.PurchaseResult result)
    {
        Util.Log("OnTransactionComplete: " + result.ProductIdentifier, LogOption.SDK);
        Util.Log("OnTransactionComplete: state: " + result.State, LogOption.SDK);

        switch (result.State)
        {
            case SA.IOSNative.StoreKit.PurchaseState.Purchased:
            case SA.IOSNative.StoreKit.PurchaseState.Restored:

                    purchaseCompleteInfo = result;

                    if (delePurchase != null)
                    {
                        delePurchase();
                        delePurchase = null;
                    }

                break;

            case SA.IOSNative.StoreKit.PurchaseState.Deferred:
                PageManager.Instance.ClosePage("Loading_AD");
                break;

            case SA.IOSNative.StoreKit.PurchaseState.Failed:
                PageManager.Instance.ClosePage("Loading_AD");
                Util.Log("Transaction failed with error, code: " + result.Error.Code, LogOption.SDK);
                Util.Log("Transaction failed with error, description: " + result.Error.Message, LogOption.SDK);
                break;
        }
    }

    /// <summary>
    /// Remaining receipt-refresh attempts for the iOS consume path. consume sets it to 1, and a
    /// null receipt uses it up.
    /// </summary>
    static int RetryRefreshReceipt = 1;
    /// <summary>
    /// Last Purchased or Restored iOS transaction. HandleOnReceiptLoaded needs it to build the
    /// consume result, and clears it after delivery.
    /// </summary>
    static SA.IOSNative.StoreKit.PurchaseResult purchaseCompleteInfo = null;
    /// <summary>
    /// Encodes the receipt bytes as Base64 and wraps them in a JSON object under "receipt-data",
    /// attached to the stored transaction result. If no transaction was stored, it only logs and
    /// keeps the callback. For a null receipt with RetryRefreshReceipt at 1, the counter drops to 0
    /// and a refresh is requested; if the reloaded receipt is still null, it logs an error and the
    /// consume callback is never invoked.
    /// </summary>
    static void HandleOnReceiptLoaded(ISN_LocalReceiptResult res)
    {
        ISN_Security.OnReceiptLoaded -= HandleOnReceiptLoaded;

        if (res.Receipt != null)
        {
            byte[] bytes = res.Receipt;
            string base64String = Convert.ToBase64String(bytes);

            Dictionary<string, object> neeDatat = new Dictionary<string, object>();
            neeDatat.Add("receipt-data", base64String);

            string ReqJson = SA.Common.Data.Json.Serialize(neeDatat);

            if (deleConsumed != null)
            {
                if (purchaseCompleteInfo != null)
                {
                    InAPPBillingResult nowInfo = new InAPPBillingResult(purchaseCompleteInfo);
                    nowInfo.iosReceiptJSON = ReqJson;

                    deleConsumed(nowInfo);
                    purchaseCompleteInfo = null;
                    deleConsumed = null;
                }
                else
                {
                    Util.Log("purchaseCompleteInfo is null !!", LogOption.SDK);
                }
            }

            
        }
        else if(RetryRefreshReceipt > 0)
        {
            RetryRefreshReceipt--;
            Util.Log("HandleOnReceiptLoaded. Receipt is NULL!!! Retry.", LogOption.SDK);

            SA.Common.Pattern.Singleton<ISN_Security>.Instance.StartReceiptRefreshRequest();
            ISN_Security.OnReceiptRefreshComplete += HandleOnReceiptRefreshComplete;
        }
        else
        {
            Util.Log("HandleOnReceiptLoaded. Receipt is NULL!!! Error!!", LogOption.SDK);
        }
    }

    /// <summary>
    /// After a successful refresh, it reads the local receipt again, which loops back into
    /// HandleOnReceiptLoaded with the retry counter already used up.
    /// </summary>
    static void HandleOnReceiptRefreshComplete(Result res)
    {
        ISN_Security.OnReceiptRefreshComplete -= HandleOnReceiptRefreshComplete;

        if (res.IsSucceeded)
        {
            SA.Common.Pattern.Singleton<ISN_Security>.Instance.RetrieveLocalReceipt();
            ISN_Security.OnReceiptLoaded += HandleOnReceiptLoaded;
        }
        else
        {
            Util.Log("HandleOnReceiptLoaded. Receipt is NULL!!! Error!!", LogOption.SDK);
        }
    }

    /// <summary>
    /// Looks the SKU up in the Android inventory only. The price is divided by 1,000,000 to turn
    /// micros into currency units; for example, 5,000,000 micros is reported as 5. If no template
    /// is found, a zero price with empty fields and the raw SKU is reported.
    /// </summary>
    public static void FabricAnswerPurchase(bool _isSuccess, string _SKU)
    {
       GoogleProductTemplate tpl = AndroidInAppPurchaseManager.Client.Inventory.Products.Find(p => p.SKU == _SKU);

        if (tpl != null)
        {
            MonoSingleton<FabricManager>.instance.FabricAnswerPurchase(_isSuccess, tpl.PriceAmountMicros / 1000000, tpl.PriceCurrencyCode, tpl.Title, string.Empty, tpl.SKU);
        }
        else
        {
            MonoSingleton<FabricManager>.instance.FabricAnswerPurchase(_isSuccess, 0, string.Empty, string.Empty, string.Empty, _SKU);
        }
    }

    //------------------------------------------------------------------------
    public void GetLocalInfo()
    {
        if (Application.isMobilePlatform)
        {
            Util.Log(MonoSingleton<GameManager>.instance.CountryCode, LogOption.SDK, "FFFF00");
            UM_Location.OnLocaleLoaded += OnLocaleLoaded;
            SA.Common.Pattern.Singleton<UM_Location>.Instance.GetLocale();
        }
        else
        {
            Util.Log(MonoSingleton<GameManager>.instance.CountryCode, LogOption.SDK, "FFFF00");
            MonoSingleton<GameManager>.instance.CountryCode = "none";
        }
    }

    /// <summary>
    /// Unsubscribes first, so each GetLocalInfo call stores one result.
    /// </summary>
    private void OnLocaleLoaded(UM_LocaleInfo info)
    {
        UM_Location.OnLocaleLoaded -= OnLocaleLoaded;

        Util.Log(string.Format("LocaleInfoLoaded : {0} : ", info.CountryCode), LogOption.SDK);
        MonoSingleton<GameManager>.instance.CountryCode = info.CountryCode;
        Util.Log(MonoSingleton<GameManager>.instance.CountryCode, LogOption.SDK, "FFFF00");
    }

    //------------------------------------------------------------------------
    private const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    /// <summary>
    /// Mobile only. The key and app id are set before init, and the launch is tracked last, after
    /// init.
    /// </summary>
    public void Init_AppsFlyer()
    {
        if (!Application.isMobilePlatform)
            return;

        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init(APPSFLYER_DEV_KEY);
        AppsFlyer.trackAppLaunch();
    }

    //------------------------------------------------------------------------
    public void Init_PushNotification()
    {
        if (!string.IsNullOrEmpty(MonoSingleton<MyUserData>.instance.rpi))
        {
            Util.Log(string.Format("RPI Already : {0}", MonoSingleton<MyUserData>.instance.rpi), LogOption.SDK, "FF0000");
            return;
        }

        if (isPushInit)
            return;

        Util.Log("RPI SDK Initialize", LogOption.SDK, "FF0000");
        isPushInit = true;

        Manager.Instance.OnSendRegistrationId += OnSendRegistrationId;

        Manager.Instance.Initialize(false);
    }

    private void OnSendRegistrationId(string provideName, string regID)
    {
        Manager.Instance.OnSendRegistrationId -= OnSendRegistrationId;

        Util.Log(string.Format("RPI SDK Succress : {0}", regID), LogOption.SDK, "FF0000");

        MonoSingleton<MyUserData>.instance.rpi = regID;
    }

    //------------------------------------------------------------------------
    public void InitLocalPush()
    {
        if (Application.isMobilePlatform)
        {
            Manager.Instance.CancelAllNotifications();
        }
    }

    /// <summary>
    /// Mobile only. _sec goes through as the first scheduling argument, together with the title and
    /// contents.
    /// </summary>
    public void SetLocalPush(string _title, string _contents, int _sec)
    {
        if (Application.isMobilePlatform)
        {
            Manager.Instance.ScheduleNotification(_sec, _title, _contents, 1);
        }
    }

    #region 페이스북

    public string RPI = string.Empty;

    /// <summary>
    /// Runs OnInitCompleted once the SDK is ready, either after a fresh FB.Init or at once if it
    /// was already initialized. ActivateApp runs only on the fresh-init path.
    /// </summary>
    public void Facebook_Init(Action OnInitCompleted)
    {
        if (!Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.Init(() =>
            {
                Facebook.Unity.FB.ActivateApp();

                if (OnInitCompleted != null)
                {
                    OnInitCompleted();
                }
            });
        }
        else
        {
            if (OnInitCompleted != null)
            {
                OnInitCompleted();
            }
        }
    }

    /// <summary>
    /// Read permissions for login. The list is created on first use and holds only "user_friends".
    /// </summary>
    List<string> FBPerMissions = null;

    /// <summary>
    /// If already logged in, it reports false with an empty message and starts no login. Otherwise
    /// the callback gets true only when the login was neither cancelled nor returned an error,
    /// along with the error text.
    /// </summary>
    public void Facebook_Login(System.Action<bool, string> callback)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            callback(false, string.Empty);
        }
        else
        {
            // 첫 호출시 여기는 비어있는 변수값이다.
            if (FBPerMissions == null)
            {
                FBPerMissions = new List<string>();
                FBPerMissions.Add("user_friends");
            }

            Facebook.Unity.FB.LogInWithReadPermissions(FBPerMissions, (fbResult) =>
            {
                if (!string.IsNullOrEmpty(fbResult.Error))
                {
                    Util.Log("SDKManager : FBLogin Fail. " + fbResult.Error, LogOption.SDK);
                }

                callback(!fbResult.Cancelled && string.IsNullOrEmpty(fbResult.Error), fbResult.Error);
            });
        }
    }

    public void Facebook_Logout()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
            Facebook.Unity.FB.LogOut();
    }

    public bool Facebook_IsLogin()
    {
        return Facebook.Unity.FB.IsLoggedIn;
    }

    // App Request 말그대로 SNS 친구들에게 ApprRequest 중 하나인 초대 시키는 방법..
    //https://developers.facebook.com/docs/games/services/appid/appcreate#appinvites

    public void Facebook_Invite()
    {
        if (!Application.isMobilePlatform)
            return;

        FB.AppRequest("친구 초대", callback: OnFacebookAppRequest_Callback);
    }

    /// <summary>
    /// Ignores a null result. On success it logs the request id and each recipient id; otherwise it
    /// logs the error.
    /// </summary>
    void OnFacebookAppRequest_Callback(IAppRequestResult result)
    {
        if (result == null)
            return;

        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("result.RequestID > " + result.RequestID);

            if (result.To != null)
            {
                IEnumerator<string> e = result.To.GetEnumerator();
                while (e.MoveNext())
                {
                    Debug.Log("e.Current > " + e.Current);
                }
            }
        }
        else
        {
            Debug.Log("OnFacebookAppRequest_Callback 실패! > " + result.Error);
        }
    }
    #endregion
    
    /// <summary>
    /// Opens the same "Popup_Rate_Star" page on every platform; the branches do not differ.
    /// </summary>
    public void AppRate()
    {
        if (Application.isMobilePlatform)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PageManager.Instance.OpenPage("Popup_Rate_Star");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PageManager.Instance.OpenPage("Popup_Rate_Star");
            }
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Rate_Star");
        }
    }
}
