/*
 * Base for requests that expect a reply. MethodName keeps the Callback text before the first '(',
 * so "onValue(x)" gives "onValue". GetResultInvoke passes the JavaScript-escaped result, with null
 * turned into "", and appends CustomData as JSON when present.
 */
using System.Web;
using Newtonsoft.Json;

namespace Skeleton.Mobile.ValtaRix.JSAPI.Models.Abstract
{
	internal abstract class CallbackData
	{
		public string Callback { get; set; }
		public string MethodName => Callback?.Split('(')[0];
		public object CustomData { get; set; }

		public string GetResultInvoke(object result)
		{
			var encResult = HttpUtility.JavaScriptStringEncode(result?.ToString() ?? "");
			if (CustomData != null)
			{
				return $"{MethodName}(\"{encResult}\", {JsonConvert.SerializeObject(CustomData)})";
			}
			return $"{MethodName}(\"{encResult}\")";
		}
	}
}
