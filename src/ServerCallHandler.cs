using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Calls to the game's web server. Each call posts a request from RequestBuilder to the page it names and
/// answers through a callback on the caller's coroutine.
/// </summary>
public static class ServerCallHandler
{
	/// <summary>
	/// The server checks the receipt and answers a status and the sku it found in it; a call that gets no
	/// answer gives NetworkError.
	/// </summary>
	public static void VerifyInappPurchase(MonoBehaviour owner, string purchaseData, string signature, Action<ServerConstants.ResponceStatusCodes, string, string> callback)
	{
		string orderID = (string)JObject.Parse(purchaseData)["orderId"];
		owner.StartCoroutine(Post(RequestBuilder.GetInAppVerifyRequestObject(1, purchaseData, signature, orderID), callback));
	}

	public static void PrintMessageInLog(string message)
	{
		Debug.Log("ServerCallHandler: " + message);
	}

	static IEnumerator Post(request request_object, Action<ServerConstants.ResponceStatusCodes, string, string> callback)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> param in request_object.call_params)
		{
			form.Add(param.Key, Convert.ToString(param.Value));
		}

		UnityWebRequest www = UnityWebRequest.Post(ServerConstants.SERVER_URL + request_object.call_params[RequestBuilder.RequestParamKeys.PageNameAlias], form);
		yield return www.SendWebRequest();

		if (www.isNetworkError || www.isHttpError)
		{
			callback(ServerConstants.ResponceStatusCodes.NetworkError, www.error, string.Empty);
			yield break;
		}

		JObject answer = JObject.Parse(www.downloadHandler.text);
		callback(answer["status"].ToObject<ServerConstants.ResponceStatusCodes>(), (string)answer["message"], (string)answer["sku"]);
	}
}
