/*
 * Hosts the web portal in a WebView and connects it to native features. OnCreate configures the
 * view and registers the JavaScript bridge and page client. It then picks the first page: a
 * notification URL, restored WebView state, or the launch intent's data URL. Later deep links and
 * notification taps arrive through OnNewIntent, because this is a single-task activity. Login and
 * logout events from JSAPIFactory are handled for the activity's whole life. Connectivity changes
 * and script requests are handled only between OnStart and OnStop. A no-connection overlay and a
 * progress bar are toggled by connectivity and by the page client.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Reflection;
using Xamarin.Essentials;
using Platform = Xamarin.Essentials.Platform;
using String = Java.Lang.String;
using Boolean = Java.Lang.Boolean;
using Android.Webkit;
using Skeleton.Mobile.ValtaRix.JSAPI.Models;
using Skeleton.Mobile.ValtaRix.JSAPI;
using Skeleton.Mobile.ValtaRix.RESTAPI;
using Skeleton.Mobile.Framework.Controls.Droid.Activities;
using Skeleton.Mobile.Framework.Device.Droid.Applications;
using Skeleton.Mobile.Framework.Error.Log;
using Android.Net;
using Skeleton.Mobile.Framework;
using global::ValtaRix.Droid.Tools.WebView;
using Skeleton.Mobile.ValtaRix.Droid.Tools.WebView;
using Skeleton.Mobile.Framework.Device;
using Skeleton.Mobile.Framework.Device.Droid;
using Skeleton.Mobile.Framework.Tools;
using Skeleton.Mobile.ValtaRix.Tools;
using Skeleton.Mobile.Framework.Tools.Droid.Extensions;
using Android.Runtime;
using Skeleton.Mobile.ValtaRix.Droid.Managers;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Skeleton.Mobile.ValtaRix.Managers;
using System.Threading.Tasks;

namespace Skeleton.Mobile.ValtaRix.Droid
{
    /// <summary>
    /// SingleTask keeps one instance, so links with the com.valtarix.universal scheme reach the
    /// existing activity through OnNewIntent instead of creating a new one.
    /// </summary>
    [Activity(Label = "MainActivity", LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "com.valtarix.universal")]
    public class MainActivity : SupportTrackedActivity
    {
        private IValueCallback uploadMessage;
        // Holds at most one pending result handler. StartActivity sets it, and OnActivityResult
        // invokes and clears it, so starting a second activity before the first returns replaces
        // the earlier handler.
        private Action<int, Result, Intent> resultCallbackValue;

        WebView webView;

        RelativeLayout noConnectionLayout;
        ProgressBar progressBar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_main);

            // Xamarin.Essentials must be initialized before Connectivity and the permission
            // forwarding below are used.
            Platform.Init(this, savedInstanceState);
            Skeleton.Mobile.Framework.Device.Device.Instance = new Skeleton.Mobile.Framework.Device.Droid.Device(this, Assembly.GetExecutingAssembly());

            // Subscribed in OnCreate and removed in OnDestroy, so login and logout are processed
            // even while the activity is stopped.
            JSAPIFactory.UserLogin += JSAPIFactory_UserLogin;
            JSAPIFactory.UserLogout += JSAPIFactory_UserLogout;

            // When notifications are denied, request code 1 asks for the post-notifications
            // permission, and the answer comes back through OnRequestPermissionsResult.
            var hasPostNotificationsPermission = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.PostNotifications);
            if (hasPostNotificationsPermission == Permission.Denied)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.PostNotifications }, 1);
            }

            ActivityExtension.CreateNotificationChannel(this, channelId: "0", channelName: "Main channel", channelDescription: "Chat notifications", importance: NotificationImportance.High, lockscreenVisibility: NotificationVisibility.Public, defaultSoundUri: null);

            webView = FindViewById<WebView>(Resource.Id.webview);
            webView.Focusable = true;
            webView.FocusableInTouchMode = true;

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.PluginsEnabled = true;
            webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.DatabaseEnabled = true;
            webView.Settings.SetAppCacheEnabled(true);

            webView.SetWebViewClient(new SkeletonWebViewClient(this));
            webView.SetWebChromeClient(new SkeletonWebChromeClient(this));
            webView.SetDownloadListener(new SkeletonDownloadListener(this));

            // The name skeletonJSBridge must match the object name used by the wrapper functions
            // that SkeletonWebViewClient injects after every page load.
            webView.AddJavascriptInterface(new SkeletonJSBridge(this), "skeletonJSBridge");

            // Each request's user agent becomes 'WebView-' followed by the stock value.
            webView.Settings.UserAgentString = $"WebView-{webView.Settings.UserAgentString}";

            // A start counts as coming from a notification when the boolean extra is set or a
            // non-empty url extra exists. That path takes priority over both saved state and the
            // intent's data URL.
            var isFromNotification = Intent.GetBooleanExtra("SFM_FcmMessagingService_UrlKey", false) || !string.IsNullOrEmpty(Intent.GetStringExtra("url"));
            if (isFromNotification)
            {
                var url = Intent.GetStringExtra("url");
                ErrorLog.Instance.StartAddRecord(Skeleton.Mobile.Framework.Error.Log.ErrorTypes.Info, $"App started from notification - url:{url}");
                var processedUrl = UrlTools.ProcessUrl(url);
                NotificationClicked(processedUrl);
            }
            else if (savedInstanceState != null)
            {
                // Only when no notification is pending does saved WebView state restore the
                // previous page and history instead of loading a fresh URL.
                webView.RestoreState(savedInstanceState);
            }
            else
            {
                var appUrl = UrlTools.ProcessUrl(Intent?.DataString);
                LoadPortalUrl(appUrl);
            }

            FindViewById<TextView>(Resource.Id.textView1).Text = StringExtensions.LocalizeResx("no_connection_info1");

            noConnectionLayout = FindViewById<RelativeLayout>(Resource.Id.noConnectionLayout);
            progressBar = FindViewById<ProgressBar>(Resource.Id.loadingProgressBar);
            
            // Runs after noConnectionLayout is found, because CheckConnectionStatus reads and sets
            // its visibility.
            CheckConnectionStatus(Connectivity.NetworkAccess);
        }

        // With SingleTask, later launches land here. A non-blank data URL is loaded directly;
        // otherwise the url extra is handed to the page as a notification.
        protected override void OnNewIntent(Intent intent)
        {
            if (!string.IsNullOrWhiteSpace(intent?.DataString))
            {
                string url = intent.DataString;

                url = UrlTools.ProcessUrl(url);
                LoadPortalUrl(url);
                return;
            }

            var notificationUrl = intent?.GetStringExtra("url");
            notificationUrl = UrlTools.ProcessUrl(notificationUrl);

            NotificationClicked(notificationUrl);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            JSAPIFactory.UserLogin -= JSAPIFactory_UserLogin;
            JSAPIFactory.UserLogout -= JSAPIFactory_UserLogout;
        }

        protected override void OnStart()
        {
            base.OnStart();

            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            // Both handlers touch the WebView, so they are attached only while the activity is
            // started and detached in OnStop.
            JSAPIFactory.InvokeJavaScript += JSAPIFactory_InvokeJavaScript;

            // All notifications are cancelled whenever the activity starts or returns from being
            // stopped.
            ClearNotifications();
        }

        protected override void OnStop()
        {
            base.OnStop();

            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            JSAPIFactory.InvokeJavaScript -= JSAPIFactory_InvokeJavaScript;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            // The handler is cleared after one call, so a result that arrives with no pending
            // handler is ignored.
            if (resultCallbackValue != null)
            {
                resultCallbackValue(requestCode, resultCode, intent);
                resultCallbackValue = null;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Results go to both permission handlers before the base class, so each sees every
            // request code.
            PermissionsManager.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // While the no-connection overlay shows, or the WebView has no history, back falls
            // through to the default activity behavior; otherwise it steps back in the web
            // history.
            if ((noConnectionLayout != null && noConnectionLayout.Visibility == ViewStates.Visible) || !webView.CanGoBack())
            {
                base.OnBackPressed();
            }
            else
            {
                webView.GoBack();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The WebView history goes into the same bundle that OnCreate later passes to
            // RestoreState.
            webView.SaveState(outState);
        }

        // Converts the value returned by EvaluateJavascript into a bool and raises OnValueReceived
        // once per callback.
        class JavascriptResult : Java.Lang.Object, IValueCallback
        {
            public event EventHandler<bool> OnValueReceived;

            public void OnReceiveValue(Java.Lang.Object result)
            {
                ErrorLog.Instance.StartAddRecord(Skeleton.Mobile.Framework.Error.Log.ErrorTypes.Info, $"result:{result}", $"{nameof(JavascriptResult)}.{nameof(OnReceiveValue)}");
                // Anything other than a Java Boolean, or a string that bool.Parse accepts such as
                // "true" or "False", leaves the value false; parse exceptions are logged and also
                // yield false.
                bool boolValue = false;
                try
                {
                    var boolResult = result as Java.Lang.Boolean;
                    if (boolResult != null)
                    {
                        boolValue = boolResult.BooleanValue();
                    }
                    else
                    {
                        var stringResult = result as Java.Lang.String;
                        if (stringResult != null)
                        {
                            boolValue = bool.Parse(stringResult.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.StartAddExceptionRecord(false, ex);
                }

                OnValueReceived?.Invoke(this, boolValue);
            }
        }

        // Asks the loaded page to open the notification URL itself, and falls back to a normal
        // load when the page does not answer true within 2000 ms.
        private async void NotificationClicked(string url)
        {
            TaskCompletionSource<bool> source = new TaskCompletionSource<bool>();

            var valueReciever = new JavascriptResult();
            // The handler unsubscribes itself and uses TrySetResult, so an answer that arrives
            // after the timeout cannot throw.
            void ValueReceivedHandler(object sender, bool value)
            {
                valueReciever.OnValueReceived -= ValueReceivedHandler;
                source.TrySetResult(value);
            }
            valueReciever.OnValueReceived += ValueReceivedHandler;

            // Backslashes are doubled before quotes are escaped, so the added backslashes are not
            // doubled again; a'b\c becomes a\'b\\c inside the single-quoted JS argument. A null
            // url interpolates as an empty argument.
            var escapedUrl = url?.Replace("\\", "\\\\").Replace("'", "\\'");
            var cmd = $"{StringExtensions.LocalizeResx("jsFuncPrefix")}{StringExtensions.LocalizeResx("openNotificationJSFunc")}('{escapedUrl}')";

            webView.EvaluateJavascript(cmd, valueReciever);

            // Whichever finishes first wins: the page's answer or the false from FalseAfter. A
            // missing answer and a non-true answer both lead to LoadPortalUrl.
            var task = await Task.WhenAny<bool>(source.Task, FalseAfter(2000));
            var result = await task;
            if (!result)
            {
                LoadPortalUrl(url);
            }
        }

        // A null URL, or one accepted by UrlTools.DecidePolicy, loads in the WebView. Any other
        // URL opens in the internal browser, and failures there are logged rather than thrown.
        private void LoadPortalUrl(string url)
        {
            if (url == null || UrlTools.DecidePolicy(url))
            {
                webView.LoadUrl(url);
                return;
            }

            try
            {
                UrlTools.OpenInternalBrowser(url);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.StartAddExceptionRecord(false, ex);
            }
        }

        // Serves as the timeout branch in NotificationClicked.
        private async Task<bool> FalseAfter(int miliseconds)
        {
            await Task.Delay(miliseconds);

            return false;
        }

        private void ClearNotifications()
        {
            NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            notificationManager?.CancelAll();
        }

        public void StartActivity(Intent intent, int requestCode, Action<int, Result, Intent> resultCallback)
        {
            this.resultCallbackValue = resultCallback;

            StartActivityForResult(intent, requestCode);
        }

        // Visibility is written only when it changes, so repeated calls from page start and finish
        // events do nothing extra.
        public void SetLoading(bool showLoading)
        {
            if (showLoading)
            {
                if (progressBar.Visibility != ViewStates.Visible)
                {
                    progressBar.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (progressBar.Visibility != ViewStates.Gone)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        // Internet access hides the overlay, and any other access state shows it.
        private void CheckConnectionStatus(NetworkAccess network)
        {
            var visibility = network == NetworkAccess.Internet ? ViewStates.Gone : ViewStates.Visible;

            // The last allowed URL is reloaded only when the overlay is visible and the network
            // now has Internet, that is when connectivity returns, not on every event while
            // online.
            if (noConnectionLayout.Visibility != visibility)
            {
                if (network == NetworkAccess.Internet)
                {
                    // LastUrl comes from SkeletonWebViewClient.ShouldOverrideUrlLoading, which
                    // records only URLs kept inside the WebView.
                    SkeletonWebViewClient skeletonClient = webView.WebViewClient as SkeletonWebViewClient;
                    if (skeletonClient != null)
                    {
                        string url = UrlTools.ProcessUrl(skeletonClient.LastUrl);
                        webView.LoadUrl(url);
                    }
                }
            }

            noConnectionLayout.Visibility = visibility;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            CheckConnectionStatus(e.NetworkAccess);
        }

        private void JSAPIFactory_InvokeJavaScript(object sender, string e)
        {
            // Script text from JSAPIFactory runs in the current page through a javascript: URL.
            webView.LoadUrl("javascript:" + e);
        }

        private async void JSAPIFactory_UserLogin(object sender, string jwt)
        {
            UserManager um = new UserManager();
            await um.UserLoggedIn(jwt);
            // History is cleared after the login is processed, so back navigation cannot return to
            // pages loaded before login.
            webView.ClearHistory();
        }

        private async void JSAPIFactory_UserLogout(object sender, string jwt)
        {
            UserManager um = new UserManager();
            await um.UserLoggedOut(jwt);
        }
    }
}
