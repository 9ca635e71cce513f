/*
 * Posts a JSON body with jwt and token fields to the current application's REST base URL plus
 * "/mobile/device/register" or "/mobile/device/unregister". A non-success status throws from
 * EnsureSuccessStatusCode, so true comes back only on success. UserManager catches any failure.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Skeleton.Mobile.ValtaRix.Managers;
using Newtonsoft.Json;

namespace Skeleton.Mobile.ValtaRix.RESTAPI
{
	class UserWebRepository
	{
		/// <summary>
		/// One static client serves all instances.
		/// </summary>
		static readonly HttpClient client = new HttpClient();

		public async Task<bool> RegisterDevice(string jwt, string token)
		{
			return await SendNotificatorRequest("register", jwt, token);
		}

		public async Task<bool> UnregisterDevice(string jwt, string token)
		{
			return await SendNotificatorRequest("unregister", jwt, token);
		}

		async Task<bool> SendNotificatorRequest(string method, string jwt, string token)
		{
			HttpContent content = new StringContent(JsonConvert.SerializeObject(new { jwt = jwt, token = token }), Encoding.UTF8, "application/json");
			string url = ApplicationManager.GetCurrentApplication.RestApiUrl + "/mobile/device/" + method;
			HttpResponseMessage responseMessage = await client.PostAsync(url, content);
			responseMessage.EnsureSuccessStatusCode();
			return true;
		}
	}
}
