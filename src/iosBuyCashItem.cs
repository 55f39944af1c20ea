/*
 * Handles an iOS cash purchase from receipt to final result. The ResultBuyItem… methods store a
 * receipt in strIOSResult and raise bIOS. The IOSprocessPay2 coroutine polls bIOS each frame and
 * then hands the receipt to CheckValidate. CheckValidate posts the receipt as JSON to the store's
 * verifyReceipt endpoint, retries at the sandbox endpoint on status 21007, and signals through
 * bSuccess and bIOS. The two flags are shared state: bIOS is cleared before each wait and set by
 * whichever side finishes, and the outcome reaches AccountManager.iosCashResult as true or false.
 */
#region Header
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#endregion

#region iosBuyCashItem

public class iosBuyCashItem : MonoBehaviour
{
	/// <summary>
	/// Ends a polling loop in IOSprocessPay2 when it turns true; set by the result methods or by
	/// CheckValidate, and cleared before each wait.
	/// </summary>
	private bool bIOS;

	/// <summary>
	/// Outcome of receipt validation; IOSprocessPay2 reads it only after bIOS turns true.
	/// </summary>
	private bool bSuccess;	

	public void ResultBuyItem(string strResult)
	{	
		// These two sentinel strings mark failure or cancellation; clearing strIOSResult makes
		// IOSprocessPay2 report a failed purchase.
		if(strResult == "faileIAP" || strResult == "cancelIAP")
		{	
			strIOSResult = string.Empty;
			bIOS = true;
		}
		else
		{
			Debug.LogWarning("ResultBuyItem " + strIOSResult);
		}				
	}
	public void ResultBuyItemencReceipt(string strResult)
	{
		if(strResult == "faileIAP" || strResult == "cancelIAP")
		{	
			strIOSResult = string.Empty;
			bIOS = true;
		}
		else
		{
			Debug.LogWarning("ResultBuyItemencReceipt " + strIOSResult);
		}
	}
	
	/// <summary>
	/// Receipt text waiting for validation; an empty value counts as cancel or error in
	/// IOSprocessPay2.
	/// </summary>
	private string strIOSResult;
	/// <summary>
	/// Of the result methods, only this one stores a receipt. It strips carriage returns, line
	/// feeds and spaces, so "ab cd\r\n" becomes "abcd" before it is embedded in the JSON request
	/// body.
	/// </summary>
	public void ResultBuyItemstrReceipt(string strResult)
	{	
		if(strResult == "faileIAP" || strResult == "cancelIAP")
		{			
			strIOSResult = string.Empty;
			bIOS = true;
		}
		else
		{
			strIOSResult = strResult;
			strIOSResult = strIOSResult.Replace("\r", string.Empty);
			strIOSResult = strIOSResult.Replace("\n", string.Empty);
			strIOSResult = strIOSResult.Replace(" ", string.Empty);
			
			bIOS = true;
	
			Debug.LogWarning("ResultBuyItemstrReceipt " + strIOSResult);
		}		
	}
	public void ResultBuyItemnewResult(string strResult)
	{
		if(strResult == "faileIAP" || strResult == "cancelIAP")
		{	
			strIOSResult = string.Empty;
			bIOS = true;
		}
		else
		{
			Debug.LogWarning("ResultBuyItemnewResult " + strIOSResult);
		}
	}
	public void ResultBuyItembaseReceipt(string strResult)
	{
		if(strResult == "faileIAP" || strResult == "cancelIAP")
		{	
			strIOSResult = string.Empty;
			bIOS = true;
		}
		else
		{
			Debug.LogWarning("ResultBuyItembaseReceipt " + strIOSResult);
		}
	}
	
	// Restore IAP 사용
	public void ResultRestoreItem(string strRestoreItemId)
	{	
	}
	
	private IEnumerator IOSprocessPay2(string buyID)
	{
		// init
		strIOSResult = string.Empty;
		bIOS = false;
		
		string buyItemId = string.Empty;

		buyItemId = "hw." + buyID;
		
		bIOS = true;

		while(!bIOS)
		{
			yield return null;
		}
		
		// An empty receipt counts as cancel or error and ends the purchase with a false result,
		// without contacting the server.
		if (string.IsNullOrEmpty(strIOSResult))
		{
			// Cancel or Error
			MonoSingleton<AccountManager>.instance.iosCashResult(false);
			yield break;
		}
		
		// Both flags are cleared before CheckValidate starts, because the validator signals
		// completion only by setting bIOS and gives its result only through bSuccess.
		bSuccess = false;
		bIOS = false;
		
		// Started by name, so the receipt is passed as the coroutine's single object argument.
		StartCoroutine("CheckValidate", strIOSResult);
		
		while (!bIOS)
		{
			yield return null;
		}
		
		if (!bSuccess)
		{
			MonoSingleton<AccountManager>.instance.iosCashResult(false);
		}
		else
		{
			MonoSingleton<AccountManager>.instance.iosCashResult(true);			
		}
	}
	
	private IEnumerator CheckValidate(string jsondata)
	{
		// Wraps the receipt in a one-field JSON object under the key receipt-data.
		jsondata = "{\"receipt-data\" : \"" + jsondata + "\"}";
		
		string postScoreURL = "https://buy.itunes.apple.com/verifyReceipt";
				
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		
		Dictionary<string, string> postHeader = new Dictionary<string, string>();
		postHeader.Add("Content-Type", "text/json");
		postHeader.Add("Content-Length", jsondata.Length.ToString());
		
		WWW request = new WWW(postScoreURL, encoding.GetBytes(jsondata), postHeader);
							
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return request;
		
		// A transport error ends validation as a failure without reading any body.
		if (request.error != null)
		{
			Utility.Log("request error: " + request.error);
		
			bSuccess = false;
			bIOS = true;
			yield break;		
		}
		
		SimpleJSON.JSONNode N = SimpleJSON.JSON.Parse(request.data);

		int Result = N["status"].AsInt;
		Debug.LogWarning(Result);
		
		// Status 21002 fails at once. Status 0 succeeds only when receipt.bid equals the fixed
		// bundle identifier. Status 21007 repeats the same request at the sandbox endpoint, and
		// any other status fails.
		if(Result == 21002)
		{
			bSuccess = false;
			bIOS = true;
			yield break;			
		}
		else if(Result == 0)
		{
			// parsing
			string data = (string)N["receipt"]["bid"];
						
			if(string.Equals(data, "com.wellefen.hundredwarrior"))
			{
				bSuccess = true;
				bIOS = true;
				yield break;
			}
			else
			{
				bSuccess = false;
				bIOS = true;
				yield break;
			}			
		}
		else if(Result == 21007)
		{
			// The sandbox retry sends the same JSON body and headers. Here 21002, 21007 and any
			// other non-zero status all end as failure, so there is no second retry.
			string postScoreURL1 = "https://sandbox.itunes.apple.com/verifyReceipt";
			// new headers may be needed when use for sandbox
			
			encoding = new System.Text.UTF8Encoding();
		
			postHeader = new Dictionary<string, string>();
			postHeader.Add("Content-Type", "text/json");
			postHeader.Add("Content-Length", jsondata.Length.ToString());
		
			request = new WWW(postScoreURL1, encoding.GetBytes(jsondata), postHeader);
							
			yield return request;
			
			if (request.error != null)
			{
				// error
				bSuccess = false;
				bIOS = true;
			}
			else
			{
				// parsing
				N = SimpleJSON.JSON.Parse(request.data);
				Result = N["status"].AsInt;
				
				if(Result == 21002)
				{
					bSuccess = false;
					bIOS = true;
					yield break;			
				}							
				
				if(Result == 21007)
				{
					bSuccess = false;
					bIOS = true;
					yield break;
				}							
				
				if(Result == 0)
				{
					string data = (string)N["receipt"]["bid"];
								
					if(string.Equals(data, "com.wellefen.hundredwarrior"))
					{
						bSuccess = true;
						bIOS = true;
						yield break;
					}
					else
					{
						bSuccess = false;
						bIOS = true;
						yield break;
					}
				}

				// Reached for any sandbox status other than 0, 21002 or 21007.
				bSuccess = false;
				bIOS = true;
			}
		}
		else
		{
			bSuccess = false;
			bIOS = true;
		}
	}
}
#endregion
