/*
 * Wraps a single in-app purchase result from either Android billing or iOS StoreKit behind one
 * platform-neutral interface. Each constructor copies the incoming result into a new object, so
 * only the field for that store is set. Every property checks the running platform first and reads
 * from the matching field. If the platform or field does not match, it falls back to false or an
 * empty string. On iPhone, Receipt returns iosReceiptJSON, which this class never assigns beyond
 * its empty default.
 */
using UnityEngine;
using SA.Common.Models;
using SA.IOSNative.StoreKit;

public class InAPPBillingResult  
{

	public BillingResult android_result;
	public PurchaseResult ios_result;
	public string iosReceiptJSON = string.Empty;

	public InAPPBillingResult(BillingResult data)
	{
		// Only android_result is filled here, so on iPhone every property sees ios_result as null
		// and returns its fallback.
		this.android_result =new BillingResult(data.Response, data.Message, data.Purchase);
	}

	public InAPPBillingResult(PurchaseResult data)
	{
		this.ios_result = new PurchaseResult(data.ProductIdentifier, data.State, data.ApplicationUsername, data.Receipt, data.TransactionIdentifier);
	}


	public bool IsSuccess
	{
		get {
			if ( Application.platform == RuntimePlatform.Android)
			{
				if(android_result != null)
				{
					return android_result.IsSuccess;
				}
			}
			
			
			if ( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				if(ios_result != null)
				{
					return ios_result.IsSucceeded;
				}
			}			
			// Reached in the editor, on other platforms, or when the field for the running
			// platform is null.
			return false;
		}
	}
	
	public string Message
	{
		get {
			if ( Application.platform == RuntimePlatform.Android)
			{
				if(android_result != null)
				{
					return android_result.Message;
				}
			}
			
			
			if ( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				if(ios_result != null)
				{
					if(ios_result.HasError)
					{
						return ios_result.Error.Message;
					}
					
					// With no error, the purchase state's enum name serves as the message.
					return ios_result.State.ToString();
				}
			}
			
			return string.Empty;
		}
	}
	
	public string Receipt
	{
		get {
			if ( Application.platform == RuntimePlatform.Android)
			{
				if(android_result != null)
				{
					// On Android the receipt is the purchase's original JSON, paired with the
					// Signature property below.
					return android_result.Purchase.OriginalJson;
				}
			}
			
			
			if ( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				return iosReceiptJSON;
			}
			
			return string.Empty;
		}
	}
	
	public string Signature
	{
		get {
			if ( Application.platform == RuntimePlatform.Android)
			{
				if(android_result != null)
				{
					return android_result.Purchase.Signature;
				}
			}
			
			
			if ( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				if(ios_result != null)
				{
					// iOS has no separate signature here, so the transaction identifier takes that
					// slot.
					return ios_result.TransactionIdentifier;
				}
				
			}
			
			return  string.Empty;
		}
	}
	
	
}
