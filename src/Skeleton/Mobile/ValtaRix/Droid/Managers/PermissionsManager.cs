/*
 * Turns Android's callback-based runtime request for write-external-storage permission into an
 * awaitable task. RequestWriteExternalStoragePermission stores a static completion source and asks
 * the activity for the permission. The hosting activity must forward its permission-result
 * callback to the static OnRequestPermissionsResult, which matches the request code and completes
 * that source. Because the source is static, only one pending request is tracked, and each new
 * request replaces the stored source.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Skeleton.Mobile.Framework.Device;
using System.Threading.Tasks;
using System;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Provider;

namespace Skeleton.Mobile.ValtaRix.Droid.Managers
{
    public class PermissionsManager
    {
        #region Static helper methods
        /// <summary>
        /// Only the first grant result is read, since each request here asks for a single
        /// permission. An empty array yields false. TrySetResult leaves an already completed source
        /// unchanged.
        /// </summary>
        private static void SetPermissionResult(TaskCompletionSource<bool> taskSource, Permission[] grantResults)
        {
            if (grantResults.Length > 0)
            {
                if (grantResults[0] == Permission.Granted)
                {
                    taskSource?.TrySetResult(true);
                }
                else
                {
                    taskSource?.TrySetResult(false);
                }
            }
            else
            {
                taskSource?.TrySetResult(false);
            }
        }

        #endregion

        private Context context;
        public PermissionsManager(Context context)
        {
            this.context = context;
        }


        #region Public method events invoked from activity
        /// <summary>
        /// Results carrying any other request code are ignored here.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == (int)PermissionRequestCode.WriteExternalStorage)
            {
                SetPermissionResult(WriteExternalStorageRuntimePermissionResult, grantResults);
            }
        }
        #endregion


        #region Private members

        private enum PermissionRequestCode
        {
            /// <summary>
            /// Android echoes this code back in the result callback, and it must equal the value
            /// checked in OnRequestPermissionsResult.
            /// </summary>
            WriteExternalStorage = 1003,
        };

        private static TaskCompletionSource<bool> WriteExternalStorageRuntimePermissionResult { get; set; }
        #endregion



        #region Public methods

        /// <summary>
        /// Asks at runtime only on API 23 to 28. Below M the permission is granted at install, and
        /// from Q onward this method returns true without asking.
        /// </summary>
        public async Task<bool> RequestWriteExternalStoragePermission(bool canShowDilog = true)
        {
            // need to request permission?
            if ((Build.VERSION.SdkInt >= BuildVersionCodes.M) && (Build.VERSION.SdkInt < BuildVersionCodes.Q))
            {
                if (context.CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                {
                    return true;
                }
                // Set before RequestPermissions, because the result callback completes whatever
                // source is stored at that moment.
                WriteExternalStorageRuntimePermissionResult = new TaskCompletionSource<bool>();
                (context as Activity).RequestPermissions(new string[] { Manifest.Permission.WriteExternalStorage }, (int)PermissionRequestCode.WriteExternalStorage);
                // Completes when OnRequestPermissionsResult delivers the answer for this request code.
                return await WriteExternalStorageRuntimePermissionResult.Task;
            }
            return true;
        }
        #endregion
    }
}
