/*
 * Exposes native actions to page JavaScript under the object name registered in MainActivity. Each
 * exported method forwards its action name and raw data string to JSAPIFactory.JavaScriptAction on
 * the UI thread.
 */
using System;
using Android.App;
using Android.Webkit;
using Java.Interop;
using Skeleton.Mobile.ValtaRix.JSAPI;

namespace ValtaRix.Droid.Tools.WebView
{
    public class SkeletonJSBridge : Java.Lang.Object
    {
        private Activity activity;

        public SkeletonJSBridge(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// JavascriptInterface methods are called on a WebView background thread. Dispatching to
        /// the UI thread lets JSAPIFactory handlers touch views.
        /// </summary>
        private void CallJavaScriptAction(string action, string data)
        {
            activity.RunOnUiThread(() =>
            {
                JSAPIFactory.JavaScriptAction(action, data);
            });
        }

        /// <summary>
        /// The Export name and the action string must stay identical, because the injected wrappers
        /// call skeletonJSBridge.&lt;action&gt; with the action name.
        /// </summary>
        [JavascriptInterface]
        [Export("showDialog")]
        public void ShowDialog(string data)
        {
            CallJavaScriptAction("showDialog", data);
        }

        [JavascriptInterface]
        [Export("showToast")]
        public void ShowToast(string data)
        {
            CallJavaScriptAction("showToast", data);
        }

        [JavascriptInterface]
        [Export("setSettings")]
        public void SetSettings(string data)
        {
            CallJavaScriptAction("setSettings", data);
        }

        [JavascriptInterface]
        [Export("getSettings")]
        public void GetSettings(string data)
        {
            CallJavaScriptAction("getSettings", data);
        }

        [JavascriptInterface]
        [Export("loginUser")]
        public void LoginUser(string data)
        {
            CallJavaScriptAction("loginUser", data);
        }

        [JavascriptInterface]
        [Export("logoutUser")]
        public void LogoutUser(string data)
        {
            CallJavaScriptAction("logoutUser", data);
        }

    }
}
