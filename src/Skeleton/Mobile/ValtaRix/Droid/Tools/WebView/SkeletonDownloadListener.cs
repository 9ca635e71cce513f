/*
 * Handles WebView download requests. It first awaits write-storage permission through
 * PermissionsManager, then hands the file to the system DownloadManager. DownloadManager saves the
 * file to the public Downloads folder and shows a notification when it finishes. Failures while
 * building or queueing the request are logged, not rethrown.
 */
using System;
using Android.Webkit;
using Android.Content;
using Android.App;
using Java.Net;
using Skeleton.Mobile.ValtaRix.Tools;

using Uri = Android.Net.Uri;
using Toast = Android.Widget.Toast;
using ToastLength = Android.Widget.ToastLength;
using Skeleton.Mobile.ValtaRix.Droid.Managers;
using Skeleton.Mobile.Framework.Error.Log;

namespace Skeleton.Mobile.ValtaRix.Droid.Tools.WebView
{
    class SkeletonDownloadListener : Java.Lang.Object, IDownloadListener
    {
        readonly Context context;

        public SkeletonDownloadListener(Context context)
        {
            this.context = context;
        }

        public async void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            // On API 23 to 28 the context must be an Activity, because the permission request is
            // made through it.
            PermissionsManager permissionsManager = new PermissionsManager(context);
            // If permission is refused, nothing is downloaded and no message is shown.
            if (await permissionsManager.RequestWriteExternalStoragePermission())
            {
                try
                {
                    var request = new DownloadManager.Request(Uri.Parse(url));
                    request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                    // GuessFileName derives the name from Content-Disposition, the URL and the
                    // MIME type, e.g. a URL ending in /report.pdf with no disposition gives
                    // report.pdf.
                    var fileName = URLUtil.GuessFileName(url, contentDisposition, mimetype);
                    request.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, fileName);
                    request.SetMimeType(mimetype);
                    // Passes the WebView's cookies for this URL so that downloads needing the
                    // page's session carry it.
                    var cookies = CookieManager.Instance.GetCookie(url);
                    request.AddRequestHeader("cookie", cookies);

                    var dm = (DownloadManager)context.GetSystemService(Context.DownloadService);
                    dm.Enqueue(request);

                    Toast.MakeText(context, "downloading_file".LocalizeResx(), ToastLength.Long).Show();
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.StartAddExceptionRecord(false, ex);
                }
            }
        }
    }
}
