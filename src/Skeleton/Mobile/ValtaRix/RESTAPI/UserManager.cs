/*
 * Keeps the device push token and the user JWT in device settings and keeps the server
 * registration in step with them. A token is registered only when both values are known. An old
 * token is unregistered when it is replaced, and the current one on logout. Server failures are
 * passed to HandleException and do not stop the settings writes.
 */
using Skeleton.Mobile.Framework.Data.Manager;
using Skeleton.Mobile.Framework.Device;
using System;
using System.Threading.Tasks;

namespace Skeleton.Mobile.ValtaRix.RESTAPI
{
	public class UserManager : AbsManager
	{
		/// <summary>
		/// Settings keys for the saved push token and JWT; both read back as null until first
		/// saved.
		/// </summary>
		private const string DeviceTokenKey = "cz.skeleton.DeviceTokenKey";
		private const string JwtKey = "cz.skeleton.JwcKey";
		/// New device token retreived from native OS.
		public async Task NewDeviceTokenRecieved(string newToken)
		{
			string currentToken = GetDeviceToken();
			string jwt = GetUserJwt();
			// Unregisters only if an earlier token exists, differs from the new one, and a JWT is
			// available to authorize the call.
			if (!String.IsNullOrWhiteSpace(currentToken) && currentToken != newToken && !String.IsNullOrWhiteSpace(jwt))
			{
				// Unregister previous device token
				await UnregisterDeviceInternal(jwt, currentToken);
			}
			// Saved before registering, so a later login finds this token even if registration now
			// fails.
			Device.Instance.Settings.SetVariable(newToken, DeviceTokenKey);
			if (!String.IsNullOrWhiteSpace(jwt))
			{
				// Register new device token
				await RegisterDeviceInternal(jwt, newToken);
			}
		}

		/// User user logged in - save current user's JWT token.
		public async Task UserLoggedIn(string jwt)
		{
			// Stored first, so a later token change can use this JWT to unregister the old token.
			Device.Instance.Settings.SetVariable(jwt, JwtKey);
			string deviceToken = GetDeviceToken();
			if (!String.IsNullOrWhiteSpace(deviceToken))
			{
				// Register current device token
				await RegisterDeviceInternal(jwt, deviceToken);
			}
		}

		/// User user logged out - save given JWT token and unregister current device token.
		public async Task UserLoggedOut(string jwt)
		{
			// Stores the JWT given at logout rather than clearing it, and uses it for the
			// unregister call.
			Device.Instance.Settings.SetVariable(jwt, JwtKey);
			string deviceToken = GetDeviceToken();
			if (!String.IsNullOrWhiteSpace(deviceToken))
			{
				// Unregister current device token
				await UnregisterDeviceInternal(jwt, deviceToken);
			}
		}


		/// <summary>
		/// Creates a new repository per call; the HttpClient inside it is static and shared.
		/// </summary>
		async Task<bool> RegisterDeviceInternal(string jwt, string deviceToken)
		{
			try
			{
				UserWebRepository repository = new UserWebRepository();
				return await repository.RegisterDevice(jwt, deviceToken);
			}
			catch (Exception e)
			{
				await HandleException(e, true);
				return false;
			}
		}

		async Task<bool> UnregisterDeviceInternal(string jwt, string deviceToken)
		{
			try
			{
				UserWebRepository repository = new UserWebRepository();
				return await repository.UnregisterDevice(jwt, deviceToken);
			}
			catch (Exception e)
			{
				await HandleException(e, true);
				return false;
			}
		}

		string GetDeviceToken()
		{
			return Device.Instance.Settings.GetVariable(DeviceTokenKey, null);
		}

		string GetUserJwt()
		{
			return Device.Instance.Settings.GetVariable(JwtKey, null);
		}
	}
}
