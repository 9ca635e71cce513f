/*
 * Receives named actions from web page JavaScript and runs the native handler for each one.
 * JavaScriptAction HTML-decodes the data and looks the action up in JSActions, which the static
 * constructor fills before first use. Each handler deserializes its JSON into a model and does the
 * device work. A handler may return a JavaScript call string, which is raised through
 * InvokeJavaScript. The login and logout handlers instead raise UserLogin or UserLogout with the
 * token.
 */
using System.Collections.Generic;
using System.Web;
using Skeleton.Mobile.Framework.Error.Log;
using Skeleton.Mobile.Framework.Device;
using Skeleton.Mobile.Framework.Device.Tools;
using System;
using Skeleton.Mobile.Framework.Error;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Skeleton.Mobile.ValtaRix.JSAPI.Models;

namespace Skeleton.Mobile.ValtaRix.JSAPI
{
	public static class JSAPIFactory
	{
		private const string SettingsKeyPrefix = "SkeletonJSAPI";
		/// <summary>
		/// Carries a JavaScript call string, as built by CallbackData.GetResultInvoke, for the
		/// listener to run in the page.
		/// </summary>
		public static event EventHandler<string> InvokeJavaScript;
		static void OnInvokeJavaScript(string result) => InvokeJavaScript?.Invoke(null, result);

		public static event EventHandler<string> UserLogin;
		static void OnUserLogin(string jwt) => UserLogin?.Invoke(null, jwt);

		public static event EventHandler<string> UserLogout;
		static void OnUserLogout(string jwt) => UserLogout?.Invoke(null, jwt);

		/// <summary>
		/// Maps action names from JavaScriptActions to handlers that take raw JSON and return an
		/// optional reply.
		/// </summary>
		static readonly Dictionary<string, Func<string, Task<string>>> JSActions = new Dictionary<string, Func<string, Task<string>>>();

		static JSAPIFactory()
		{
			InitActions();
		}

		/// <summary>
		/// Unknown actions and exceptions are caught in ExecuteJavaScriptAction, so this async void
		/// method raises nothing to its caller.
		/// </summary>
		public static async void JavaScriptAction(string action, string data)
		{
			var result = await ExecuteJavaScriptAction(action, HttpUtility.HtmlDecode(data));
			// Null, empty or whitespace results mean there is no reply, so no event is raised.
			if (!string.IsNullOrWhiteSpace(result))
			{
				OnInvokeJavaScript(result);
			}
		}

		private static async Task<string> ExecuteJavaScriptAction(string action, string data)
		{
			try
			{
				if (JSActions.ContainsKey(action))
				{
					return await JSActions[action](data);
				}

				// Unknown names are logged under the Android error type and give a null result.
				await ErrorLog.Instance.AddRecord(ErrorTypes.Android, "action: " + action, "JavaScriptAction - Unknown action", false);
				return null;
			}
			catch (Exception e)
			{
				// Covers bad JSON too: if the data deserializes to null, reading its fields throws
				// and lands here.
				await ErrorLog.Instance.AddExceptionRecord(true, e);
				return null;
			}
		}

		private static void InitActions()
		{
			// Dictionary.Add throws on a duplicate key; the six constants are distinct.
			JSActions.Add(JavaScriptActions.ShowToast, ShowToast);
			JSActions.Add(JavaScriptActions.ShowDialog, ShowDialog);
			JSActions.Add(JavaScriptActions.SetSettings, SetSettingsValue);
			JSActions.Add(JavaScriptActions.GetSettings, GetSettingsValue);
			JSActions.Add(JavaScriptActions.LoginUser, LoginUser);
			JSActions.Add(JavaScriptActions.LogoutUser, LogoutUser);
		}

		/// <summary>
		/// There is no await, so this runs synchronously and only passes the token on to
		/// subscribers.
		/// </summary>
		private static async Task<string> LoginUser(string data)
		{
			var jwtData = JsonConvert.DeserializeObject<TokenData>(data);
			OnUserLogin(jwtData.Token);
			return null;
		}

		private static async Task<string> LogoutUser(string data)
		{
			var jwtData = JsonConvert.DeserializeObject<TokenData>(data);
			OnUserLogout(jwtData.Token);
			return null;
		}

		private static async Task<string> ShowToast(string data)
		{
			var showToastData = JsonConvert.DeserializeObject<ToastData>(data);
			Device.Instance.Dialogs.ShowToast(showToastData.Text, Length.Short);

			return null;
		}

		private static async Task<string> ShowDialog(string data)
		{
			var showDialogData = JsonConvert.DeserializeObject<ShowDialogData>(data);

			// Stays Cancel unless a two-button dialog is awaited, so the reply logic below returns
			// nothing in that case.
			DialogResult result = DialogResult.Cancel;
			if (!string.IsNullOrWhiteSpace(showDialogData.PositiveButtonText) &&
				!string.IsNullOrWhiteSpace(showDialogData.NegativeButtonText))
			{
				result = await Device.Instance.Dialogs.ShowDialog(showDialogData.Title, showDialogData.Message, showDialogData.PositiveButtonText, showDialogData.NegativeButtonText);
			}
			else
			{
				// The one-button dialog is not awaited and its result is not used.
				Device.Instance.Dialogs.ShowDialog(showDialogData.Title, showDialogData.Message);
			}

			// A reply is returned only when both strings are set and the user pressed a button;
			// any other result returns null.
			if (!string.IsNullOrWhiteSpace(showDialogData.PositiveButton) && !string.IsNullOrWhiteSpace(showDialogData.NegativeButton))
			{
				switch (result)
				{
					case DialogResult.PositiveButton:
						return showDialogData.PositiveButton;
					case DialogResult.NegativeButton:
						return showDialogData.NegativeButton;
				}
			}
			return null;
		}

		private static async Task<string> SetSettingsValue(string data)
		{
			var setSettingsData = JsonConvert.DeserializeObject<SettingsSetData>(data);

			// Prefixes the key, so key "theme" is stored as "SkeletonJSAPI_theme" and stays apart
			// from other settings.
			Device.Instance.Settings.SetVariable(setSettingsData.Value, SettingsKeyPrefix + "_" + setSettingsData.Key);

			return null;
		}

		private static async Task<string> GetSettingsValue(string data)
		{
			var settingsGetData = JsonConvert.DeserializeObject<SettingsGetData>(data);

			// A key that is missing reads as an empty string.
			var result = Device.Instance.Settings.GetVariable(SettingsKeyPrefix + "_" + settingsGetData.Key, string.Empty);

			return settingsGetData.GetResultInvoke(result);
		}
	}
}
