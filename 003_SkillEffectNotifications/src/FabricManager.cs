using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class FabricManager : MonoSingleton<FabricManager> {

    Dictionary<string, string> dicCustomAttributes = new Dictionary<string, string>();
    
    #region 유니티 이벤트함수 처리부분
    
    public override void Awake() {
        base.Awake();
        dicCustomAttributes.Clear();
    }
    #endregion


    public void FabricAnswerCustomLog(string eventName, Dictionary<string, string> customAttributes) {
        dicCustomAttributes.Clear();

        if (Application.isEditor) {
            return;
        }

        if (Application.isMobilePlatform) {          
            AppsFlyer.trackRichEvent(eventName, customAttributes);

            var keyvalue = new Dictionary<string, object>();
            foreach (var kv in customAttributes) {
                keyvalue.Add(kv.Key, kv.Value.ToString());
            }

            Analytics.CustomEvent(eventName, keyvalue);
        }
    }

    public void FabricAnswerCustomLog(string eventName) {
        var attributes = new Dictionary<string, string>(dicCustomAttributes);
        dicCustomAttributes.Clear();

        if (Application.isEditor) {
            return;
        }

        if (Application.isMobilePlatform) {    
            AppsFlyer.trackRichEvent(eventName, attributes);
            Analytics.CustomEvent(eventName);
        }
    }

    public void SetAttributes(string _key, object _value) {
        string temp = _value.ToString();
        dicCustomAttributes.Add(_key, temp);
    }

  
    #region Commerce

    /*        항목을 장바구니에 추가했다는 정보를 보낸다. 
     *       
     *       decimal itemPrice = 기기내에서 물건이 결제되는 가격 (필수)
     *       string currency = ISO 4217 RMB(위안) USD(달러), KRW (원) AUD (호주 달러) 등이 코드가 지원된다. (필수)
     *       string itemName = 물건 이름. 예를 들어, "닌자화이어 6기" (필수)
     *       string itemType = 물건 카테고리 정보. 예를 들어, "프리미엄 상점" ; "야생의 마을" (필수)
     *       string itemId = 물건 ID. 예를 들어 "balenciagaREV" (필수)
     *       Dictionary<string, object> customAttributes = 예를 들어 { "itemType", "shirt" }
     *       */

    public void FabricAnswerAddToCart(decimal itemPrice, string currency, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes = null) {

        if (Application.isMobilePlatform) {
            var afKeyValues = new Dictionary<string, string>();

            afKeyValues.Add("itemPrice", itemPrice.ToString());
            afKeyValues.Add("currency", currency.ToString());
            afKeyValues.Add("itemName", itemName.ToString());
            afKeyValues.Add("itemType", itemType.ToString());
            afKeyValues.Add("itemId", itemId.ToString());
#if UNITY_IOS
            var afKeyValues_iOS = new Dictionary<string, object>();
            afKeyValues_iOS.Add("itemPrice", itemPrice);
            afKeyValues_iOS.Add("currency", currency);
            afKeyValues_iOS.Add("itemName", itemName);
            afKeyValues_iOS.Add("itemType", itemType);
            afKeyValues_iOS.Add("itemId", itemId);
            AppsFlyeriOS.trackRichEvent("af_add_to_cart", afKeyValues_iOS);
#elif UNITY_ANDROID
            AppsFlyer.trackRichEvent("IAP_AddToCart", afKeyValues);
#endif
        }
    }


    /* 
     *       장바구니에 물건을 담고 결제하기 시작할 때, next steps 에 돈을 지불 한 정보를 보낸다.
     *decimal totalPrice = 고객이 지불해야 하는 정산된 총 가격. 예를 들어, 아이템 가격 + 세금 + 배송비 (필수)
     *       string currency = ISO 4217 RMB(위안) USD(달러), KRW (원) AUD (호주 달러) 등이 코드가 지원된다. (필수)
     *Dictionary<string, object> customAttributes = 예를 들어 { "itemType", "shirt" }
     */

    public void FabricAnswerStartCheckOut(decimal totalPrice, string currency, Dictionary<string, object> customAttributes = null) {
        if (Application.isMobilePlatform) {
            var afKeyValues = new Dictionary<string, string>();

            afKeyValues.Add("totalPrice", totalPrice.ToString());
            afKeyValues.Add("currency", currency.ToString());

#if UNITY_IOS
            var afKeyValues_iOS = new Dictionary<string, object>();
            afKeyValues_iOS.Add("totalPrice", totalPrice);
            afKeyValues_iOS.Add("currency", currency);
            AppsFlyeriOS.trackRichEvent("af_start_checkout", afKeyValues_iOS);
#elif UNITY_ANDROID
            AppsFlyer.trackRichEvent("IAP_StartCheckout", afKeyValues);
#endif

        }
    }

    /*
     * 물건 결제를 성공했을 때 보낸다. 
     * 
     * bool success = !Iap을 통한 결제가 성공했는가?
     *          decimal price = 기기내에서 물건이 결제되는 가격 (필수)
     *          string currency = ISO 4217 RMB(위안) USD(달러), KRW (원) AUD (호주 달러) 등이 코드가 지원된다. (필수)
*       string itemName = 물건 이름. 예를 들어, "닌자화이어 6기" (필수)
*       string itemType = 물건 카테고리 정보. 예를 들어, "프리미엄 상점" ; "야생의 마을" (필수)
*       string itemId = 물건 ID. 예를 들어 "balenciagaREV" (필수)
*       Dictionary<string, object> customAttributes = 예를 들어 { "itemType", "shirt" }
     */

    public void FabricAnswerPurchase(bool success, decimal price, string currency, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes = null) {
        if (Application.isMobilePlatform) {
            var afKeyValues = new Dictionary<string, string>();

            afKeyValues.Add("success", success.ToString());
            afKeyValues.Add("price", price.ToString());
            afKeyValues.Add("currency", currency);
            afKeyValues.Add("itemName", itemName);
            afKeyValues.Add("itemType", itemType);
            afKeyValues.Add("itemId", itemId);


#if UNITY_IOS
            var afKeyValues_iOS = new Dictionary<string, object>();
            afKeyValues_iOS.Add("success", success.ToString());
            afKeyValues_iOS.Add("price", price);
            afKeyValues_iOS.Add("currency", currency);
            afKeyValues_iOS.Add("itemName", itemName);
            afKeyValues_iOS.Add("itemType", itemType);
            afKeyValues_iOS.Add("itemId", itemId);

            AppsFlyeriOS.trackRichEvent("af_purchase", afKeyValues_iOS);
#elif UNITY_ANDROID
            AppsFlyer.trackRichEvent("IAP_Purchased", afKeyValues);
#endif

            //유니티 최신 analysis 에 항목을 기재 합니다.
            Analytics.Transaction(itemId, price, currency);       
        }
    }
    #endregion

    public void ForcedCrash() { }
}
