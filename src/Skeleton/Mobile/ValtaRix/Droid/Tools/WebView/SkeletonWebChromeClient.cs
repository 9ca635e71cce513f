/*
 * Lets web pages in a WebView open the system file picker. OnShowFileChooser stores the WebView's
 * callback in a field and builds a chooser intent limited to the page's accepted MIME types. It
 * starts the chooser through MainActivity with OnActivityResult as the result handler.
 * OnActivityResult later turns the picked item or items into URIs and passes them back through the
 * stored callback. Only one pending callback is held, so a second chooser opened before the first
 * returns overwrites it.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Runtime;
using Android.Webkit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Skeleton.Mobile.ValtaRix.Droid.Tools.WebView
{
    class SkeletonWebChromeClient : WebChromeClient
    {
        /// <summary>
        /// Request code that OnActivityResult checks to recognise the chooser's result.
        /// </summary>
        private const int FileChooserResultCode = 1;

        /// <summary>
        /// Callback of the pending chooser, cleared after a successful delivery.
        /// </summary>
        private IValueCallback message;
        private readonly MainActivity activity;

        public SkeletonWebChromeClient(MainActivity context)
        {
            activity = context;
        }

        public override bool OnShowFileChooser(
            Android.Webkit.WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            message = filePathCallback;
            var intent = fileChooserParams.CreateIntent();

            List<string> mimeTypes = ExtractValidMimeTypes(fileChooserParams.GetAcceptTypes());
            intent.AddCategory(Intent.CategoryOpenable);

            if (fileChooserParams.Mode == ChromeFileChooserMode.OpenMultiple)
            {
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
            }
            if (mimeTypes.Count > 0)
            {
                intent.SetType("*/*");
                intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes.ToArray());
            }

            activity.StartActivity(Intent.CreateChooser(intent, "File Chooser"), FileChooserResultCode, OnActivityResult);

            // Returning true tells the WebView the chooser is handled and the callback will be
            // invoked later.
            return true;
        }

        private void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (data != null && requestCode == FileChooserResultCode)
            {
                if (message == null)
                {
                    Console.WriteLine("message is null");
                    return;
                }

                Android.Net.Uri[] results;
                // Without ClipData a single pick is parsed by ParseResult, which gives null when
                // the result code is not OK. Multiple picks arrive in ClipData, one URI per item.
                if (data.ClipData == null)
                {
                    results = FileChooserParams.ParseResult((int)resultCode, data);
                }
                else
                {
                    int numSelectedFiles = data.ClipData.ItemCount;
                    results = new Android.Net.Uri[numSelectedFiles];
                    for (int i = 0; i < numSelectedFiles; i++)
                    {
                        results[i] = data.ClipData.GetItemAt(i).Uri;
                    }
                }
                message.OnReceiveValue(results);
                message = null;
            }
            else
            {
                message.OnReceiveValue(null);
            }
        }

        /// <summary>
        /// Normalises accept types to MIME types that MimeTypeMap knows, dropping duplicates and
        /// unknown entries. For example, {".pdf,.png"} splits into ".pdf" and ".png", which map to
        /// application/pdf and image/png. {"image/png", "foo/bar"} keeps only image/png.
        /// </summary>
        private List<string> ExtractValidMimeTypes(string[] mimeTypes)
        {
            List<string> validMimeTypes = new List<string>();

            List<string> rawMimeTypes = null;
            if (mimeTypes.Length == 1 && mimeTypes[0].Contains(","))
            {
                // Google Drive specific, they are encapsulating their mime types using "," in one string
                rawMimeTypes = new List<string>(mimeTypes[0].Split(","));
            }
            else
            {
                rawMimeTypes = new List<string>(mimeTypes);
            }

            MimeTypeMap map = MimeTypeMap.Singleton;

            foreach (string rawMimeType in rawMimeTypes)
            {
                if (rawMimeType != null && rawMimeType.Trim().StartsWith("."))
                {
                    // Comma separated types are sometimes reported as extensions starting with ".".
                    // e.g. ".pdf,.csv" will return {".pdf", ".csv"}, so the mime type is looked up
                    // from the extension without the "."
                    string extensionWithoutDot = rawMimeType.Trim().Substring(1, rawMimeType.Trim().Length - 1);
                    string mimeTypeFromExtension = map.GetMimeTypeFromExtension(extensionWithoutDot);
                    if (mimeTypeFromExtension != null && !validMimeTypes.Contains(mimeTypeFromExtension))
                    {
                        validMimeTypes.Add(mimeTypeFromExtension);
                    }
                }
                else
                {
                    if (map.GetExtensionFromMimeType(rawMimeType) != null && !validMimeTypes.Contains(rawMimeType))
                    {
                        validMimeTypes.Add(rawMimeType);
                    }
                }
            }
            return validMimeTypes;
        }
    }
}
