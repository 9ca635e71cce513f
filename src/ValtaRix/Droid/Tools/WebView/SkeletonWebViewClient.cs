/*
 * Controls page loading in MainActivity's WebView. Page start and finish toggle the activity's
 * progress bar. Each finished page gets JavaScript wrapper functions that route calls to the
 * native bridge, followed by a call to the page's onPageFinished. Navigation is split three ways:
 * mailto links go to the system launcher, URLs accepted by UrlTools.DecidePolicy load in place and
 * become LastUrl, and the rest open in the internal browser.
 */
using System;
using Android.Graphics;
using Android.Webkit;
using Skeleton.Mobile.Framework;
using Skeleton.Mobile.Framework.Error.Log;
using Skeleton.Mobile.ValtaRix;
using Skeleton.Mobile.ValtaRix.Droid;
using Skeleton.Mobile.ValtaRix.JSAPI.Models;
using Skeleton.Mobile.ValtaRix.Tools;
using Xamarin.Essentials;

namespace ValtaRix.Droid.Tools.WebView
{
    public class SkeletonWebViewClient : Android.Webkit.WebViewClient
    {

        public string LastUrl { get; internal set; }
        private MainActivity mainActivity;

        public SkeletonWebViewClient(MainActivity mainActivity)
        {
            this.mainActivity = mainActivity;
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);

            // The wrappers are injected again after every load, because a new page discards the
            // previous page's functions.
            foreach (string action in JavaScriptActions.AllActions)
            {
                view.EvaluateJavascript("javascript: " + GetFunction(action), null);
            }

            view.EvaluateJavascript("javascript:onPageFinished()", null);
            ErrorLog.Instance.StartAddRecord(Skeleton.Mobile.Framework.Error.Log.ErrorTypes.Info, $"url: {url}", $"{nameof(SkeletonWebViewClient)}.{nameof(SkeletonWebViewClient.OnPageFinished)}");

            mainActivity.SetLoading(false);
        }

        private string GetFunction(string action)
        {
            // With prefix P and action showToast, this yields function PshowToast(data) {
            // skeletonJSBridge.showToast(data); }; the doubled braces are literal braces in the
            // interpolated string.
            return $"function {StringExtensions.LocalizeResx("jsFuncPrefix")}{action}(data) {{ skeletonJSBridge.{action}(data); }}";
        }

        public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            mainActivity.SetLoading(true);
        }


        public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
        {
            base.OnReceivedError(view, request, error);

            // Load errors are only logged, at Info level, with the request URL, error code and
            // description.
            ErrorLog.Instance.StartAddRecord(
            Skeleton.Mobile.Framework.Error.Log.ErrorTypes.Info,
            $"url: {request.Url}, error: {error.ErrorCode}-{error.Description}",
            $"{nameof(SkeletonWebViewClient)}.{nameof(SkeletonWebViewClient.OnReceivedError)}"
            );
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
        {
            var url = request.Url;

            // Returning true stops the WebView from loading the URL itself; mailto goes to the
            // system launcher without being awaited.
            if (url.Scheme == "mailto")
            {
                Launcher.OpenAsync(url.ToString());
                return true;
            }

            // Returning false lets the WebView load an allowed URL, and recording it gives
            // CheckConnectionStatus a page to reload after reconnection.
            if (UrlTools.DecidePolicy(url.ToString()))
            {
                this.LastUrl = url.ToString();
                return false;
            }

            try
            {
                UrlTools.OpenInternalBrowser(url.ToString());
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.StartAddExceptionRecord(false, ex);
                return true;
            }
        }
    }
}
