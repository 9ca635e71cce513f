// Stand-in for Android.Webkit: a web view with no page engine (it keeps history and reports page loads), its clients and helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Microsoft.AspNetCore.StaticFiles;
using StandIn;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IDownloadListener
    {
        void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public abstract class WebResourceError : Java.Lang.Object
    {
        public abstract int ErrorCode { get; }

        public abstract string Description { get; }
    }

    public enum ChromeFileChooserMode
    {
        Open = 0,
        OpenMultiple = 1,
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;

        public abstract class FileChooserParams : Java.Lang.Object
        {
            public abstract ChromeFileChooserMode Mode { get; }

            public abstract string[] GetAcceptTypes();

            public abstract Intent CreateIntent();

            public static Android.Net.Uri[] ParseResult(int resultCode, Intent data) => resultCode == -1 && data?.Data != null ? new[] { data.Data } : null;
        }
    }

    public sealed class WebSettings
    {
        public enum RenderPriority
        {
            Normal = 0,
            High = 1,
        }

        public bool JavaScriptEnabled { get; set; }

        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }

        public bool PluginsEnabled { get; set; }

        public bool DomStorageEnabled { get; set; }

        public bool DatabaseEnabled { get; set; }

        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android; StandIn) AppleWebKit/537.36 (KHTML, like Gecko) Mobile Safari/537.36";

        public void SetRenderPriority(RenderPriority priority)
        {
        }

        public void SetAppCacheEnabled(bool flag)
        {
        }
    }

    public class WebView : View
    {
        private const string HistoryKey = "WEBVIEW_CHROMIUM_STATE";
        private List<string> history = new List<string>();
        private int index = -1;
        internal readonly Dictionary<string, Java.Lang.Object> Bridges = new Dictionary<string, Java.Lang.Object>();
        internal WebChromeClient ChromeClient;
        internal IDownloadListener DownloadListener;

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; } = new WebViewClient();

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;

        public void SetDownloadListener(IDownloadListener listener) => DownloadListener = listener;

        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => Bridges[name] = obj;

        public void LoadUrl(string url)
        {
            if (url == null)
            {
                return;
            }
            // javascript: URLs are only printed, whereas Android runs them in the current page.
            if (url.StartsWith("javascript:"))
            {
                Host.Print("[webview] run " + url);
                return;
            }
            // loading the URL it already shows is a reload: no new history entry
            if (index < 0 || history[index] != url)
            {
                history.RemoveRange(index + 1, history.Count - index - 1);
                history.Add(url);
                index++;
            }
            Show("load", url);
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Host.Print("[webview] eval " + script);
            if (resultCallback != null)
            {
                // The callback always receives the string null here; Android gives the script's
                // result as JSON.
                Looper.MainLooper.Post(() => resultCallback.OnReceiveValue(new Java.Lang.String("null")));
            }
        }

        public bool CanGoBack() => index > 0;

        public void GoBack()
        {
            if (CanGoBack())
            {
                Show("back", history[--index]);
            }
        }

        public void ClearHistory()
        {
            if (index > 0)
            {
                history = history.Skip(index).ToList();
                index = 0;
            }
            Host.Print("[webview] history cleared");
        }

        public void SaveState(Bundle outState)
        {
            outState.Values[HistoryKey] = (history.ToList(), index);
        }

        public void RestoreState(Bundle inState)
        {
            if (inState.Values.TryGetValue(HistoryKey, out var state))
            {
                (history, index) = ((List<string>, int))state;
                Show("restore", history[index]);
            }
        }

        // the user follows a link on the page
        internal void Follow(string url)
        {
            if (!WebViewClient.ShouldOverrideUrlLoading(this, new Request(url)))
            {
                LoadUrl(url);
            }
        }

        // the page calls window.NAME.ACTION(data)
        internal void CallBridge(string action, string data)
        {
            var method = Bridges.Values.SelectMany(b => b.GetType().GetMethods().Select(m => (b, m)))
                .FirstOrDefault(x => x.m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == action);
            if (method.m == null)
            {
                Host.Print($"[webview] console: TypeError: {Bridges.Keys.FirstOrDefault()}.{action} is not a function");
                return;
            }
            method.m.Invoke(method.b, new object[] { data });
        }

        private void Show(string how, string url)
        {
            Host.Print($"[webview] {how} {url}");
            // No page is fetched: every load posts OnPageStarted and then OnPageFinished to the
            // main looper, and OnReceivedError is never raised, unlike a real WebView.
            Looper.MainLooper.Post(() => WebViewClient.OnPageStarted(this, url, null));
            Looper.MainLooper.Post(() => WebViewClient.OnPageFinished(this, url));
        }

        private sealed class Request : IWebResourceRequest
        {
            public Request(string url) => Url = Android.Net.Uri.Parse(url);

            public Android.Net.Uri Url { get; }
        }
    }

    public sealed class CookieManager
    {
        private readonly Dictionary<string, Dictionary<string, string>> cookies = new Dictionary<string, Dictionary<string, string>>();

        public static CookieManager Instance => Host.Cookies;

        public void SetCookie(string url, string value)
        {
            var host = new System.Uri(url).Host;
            // Only the name=value before the first semicolon is kept, filed by host; attributes
            // such as Path, Domain, Expires or Secure are dropped, while Android's cookie manager
            // applies them.
            var pair = value.Split(';')[0].Split('=', 2);
            if (!cookies.TryGetValue(host, out var jar))
            {
                cookies[host] = jar = new Dictionary<string, string>();
            }
            jar[pair[0].Trim()] = pair.Length > 1 ? pair[1].Trim() : "";
        }

        public string GetCookie(string url) => cookies.TryGetValue(new System.Uri(url).Host, out var jar) ? string.Join("; ", jar.Select(c => c.Key + "=" + c.Value)) : null;
    }

    public sealed class MimeTypeMap
    {
        private static readonly FileExtensionContentTypeProvider Provider = new FileExtensionContentTypeProvider();

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) => Provider.TryGetContentType("file." + extension, out var type) ? type : null;

        /// <summary>
        /// Takes the shortest extension mapped to the type in ASP.NET Core's table, which can
        /// differ from Android's own map.
        /// </summary>
        public string GetExtensionFromMimeType(string mimeType) => Provider.Mappings.Where(m => m.Value == mimeType).Select(m => m.Key.TrimStart('.')).OrderBy(e => e.Length).FirstOrDefault();
    }

    public static class URLUtil
    {
        public static string GuessFileName(string url, string contentDisposition, string mimeType)
        {
            string name = null;
            var disposition = contentDisposition?.Split(';').Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("filename=", StringComparison.OrdinalIgnoreCase));
            if (disposition != null)
            {
                name = disposition.Substring("filename=".Length).Trim('"');
            }
            if (string.IsNullOrEmpty(name))
            {
                name = WebUtility.UrlDecode(new System.Uri(url).AbsolutePath.Split('/').Last());
            }
            if (string.IsNullOrEmpty(name))
            {
                name = "downloadfile";
            }
            if (!name.Contains('.'))
            {
                name += "." + (MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType) ?? "bin");
            }
            return name;
        }
    }
}
