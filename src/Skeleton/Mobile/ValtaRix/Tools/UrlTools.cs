using Skeleton.Mobile.Framework.Error.Log;
using Skeleton.Mobile.ValtaRix.Configuration;
using Skeleton.Mobile.ValtaRix.Managers;
using System;
using System.Drawing;
using System.Globalization;
using System.Web;
using Xamarin.Essentials;

namespace Skeleton.Mobile.ValtaRix.Tools
{
	public static class UrlTools
	{
		/// <summary>
		/// This method process URL.
		/// It takes the target URL out of callback URLs if you use Redirect URL scheme inside of your application.
		/// </summary>
		public static string ProcessUrl(string url)
		{
			ErrorLog.Instance.StartAddRecord(Framework.Error.Log.ErrorTypes.Debug, "UrlTools.ProcessUrl - input:" + url, false);
			string processesdUrl = url;
			if (string.IsNullOrWhiteSpace(url))
			{
				processesdUrl = ApplicationManager.GetCurrentApplication.LoginPageUrl;
			}
			else if (url.Contains(ApplicationManager.GetCurrentApplication.RedirectUrlScheme))
			{
				// Special case for callback URLs baased on Redirect URL scheme
				processesdUrl = GetUrlParameter(url);
			}
			ErrorLog.Instance.StartAddRecord(Framework.Error.Log.ErrorTypes.Debug, "UrlTools.ProcessUrl - output:" + processesdUrl, false);
			return processesdUrl;
		}

		static string GetUrlParameter(string url)
		{
			Uri uri = new Uri(url);
			string value = HttpUtility.UrlDecode(HttpUtility.ParseQueryString(uri.Query).Get("url"));
			return HttpUtility.UrlPathEncode(value);
		}

		/// <summary>
		/// Allow only trusted URL in WebView control and Browser.
		/// </summary>
		public static bool DecidePolicy(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}

			Uri loginUrl = new Uri(ApplicationManager.GetCurrentApplication.LoginPageUrl);
			Uri newUrl = new Uri(url);

			// Allow Apple ID login on iOS
			if (DeviceInfo.Platform == DevicePlatform.iOS && newUrl.Host == "appleid.apple.com")
			{
				return true;
			}

			// http or https schom support and web app domain check 
			if (newUrl.Scheme.Equals("http") || newUrl.Scheme.Equals("https"))
			{
				if (newUrl.Host == loginUrl.Host || AllowedUrls.AllowedUrlsList.Contains(newUrl.Host))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Open In-app browser.
		/// </summary>
		public static void OpenInternalBrowser(string url)
		{
			BrowserLaunchOptions options = new BrowserLaunchOptions()
			{
				PreferredControlColor = Color.FromArgb(Int32.Parse(ApplicationManager.GetCurrentApplication.BrowserTextColor.Replace("#", "ff"), NumberStyles.AllowHexSpecifier)),
				PreferredToolbarColor = Color.FromArgb(Int32.Parse(ApplicationManager.GetCurrentApplication.BrowserBackgroundColor.Replace("#", "ff"), NumberStyles.AllowHexSpecifier)),
				TitleMode = BrowserTitleMode.Hide,
				LaunchMode = BrowserLaunchMode.SystemPreferred
			};
			Browser.OpenAsync(url, options).ContinueWith(t => ErrorLog.Instance.StartAddExceptionRecord(false, t.Exception.InnerException), System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
