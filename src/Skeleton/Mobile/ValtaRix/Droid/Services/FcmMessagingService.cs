/*
 * Receives Firebase Cloud Messaging events. Each incoming message is logged and reduced to
 * notification data holding an optional URL. If the app holds the post-notifications permission,
 * that data is shown as a system notification. On a message, OnMessageReceived first makes sure
 * the framework device singleton exists, then runs LoadNotificationData, ProcessNotification and
 * CanShowNotification in that order. Tapping a notification with a URL opens that URL, and tapping
 * one without a URL opens the launcher activity. New registration tokens are logged and handed to
 * the REST user manager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Content.PM;
using Skeleton.Mobile.Framework.Error.Log;
using Skeleton.Mobile.ValtaRix.Models;
using Skeleton.Mobile.Framework.Device;
using Android.App;
using XamarinFirebaseMessaging = global::Firebase.Messaging;
namespace Skeleton.Mobile.ValtaRix.Droid.Services
{
    /// <summary>
    /// Exported with the messaging-event filter so Firebase can deliver messages and token updates
    /// to this service.
    /// </summary>
    [Service(Exported = true), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    class FcmMessagingService : XamarinFirebaseMessaging.FirebaseMessagingService
    {
        // AddDataToIntent sets this extra key to true on every notification intent.
        public const string DefaultNotificationFlagKey = "SFM_FcmMessagingService_UrlKey";

        #region Definition child-parent members

        private Type LauncherActivityType
        {
            get
            {
                return typeof(AppChooserActivity);
            }
        }

        private int DefaultNotificationSmallIconResource
        {
            get
            {
                return Resource.Mipmap.ic_stat_icon;
            }
        }

        private int DefaultNotificationLargeIconResource
        {
            get
            {
                return Resource.Mipmap.ic_launcher;
            }
        }

        #endregion

        #region Private/own methods
        // Display depends only on whether POST_NOTIFICATIONS is granted.
        private bool CanShowNotification(PPNotificationData data)
        {
            return CheckSelfPermission(Android.Manifest.Permission.PostNotifications) == Permission.Granted;
        }

        //Volano predtim, nez proběhne kontrola CanShowNotification
        private async Task ProcessNotification(PPNotificationData data)
        {
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Prepare custom data from origin notification
        /// </summary>
        protected async Task<PPNotificationData> LoadNotificationData(XamarinFirebaseMessaging.RemoteMessage data)
        {
            // A missing "url" key yields an empty string, which later selects the app-launch
            // intent. Any exception is logged and null is returned, so OnMessageReceived skips the
            // message.
            try
            {
                return new PPNotificationData()
                {
                    Url = data.Data.ContainsKey("url") ? data.Data["url"] : ""
                };
            }
            catch (Exception ex)
            {
                await ErrorLog.Instance.AddExceptionRecord(true, "Bad notification format exception", ex);
                return null;
            }
        }

        // Adds the flag extra and the URL to the intent before ShowNotification wraps it in a
        // pending intent.
        protected virtual Intent AddDataToIntent(Intent intent, PPNotificationData data)
        {
            intent.PutExtra(DefaultNotificationFlagKey, true);
            intent.PutExtra("url", data.Url);
            return intent;
        }

        // The URL serves as the notification tag, paired with the fixed id 0 in ShowNotification.
        // A new notification with the same URL therefore replaces the earlier one, while different
        // URLs stack.
        protected virtual string GetTag(PPNotificationData notification)
        {
            return notification.Url;
        }
        #endregion

        #region Public overriden methods
        public override async void OnMessageReceived(XamarinFirebaseMessaging.RemoteMessage message)
        {
            base.OnMessageReceived(message);

            //Toto je jedina mozna cesta, protože jinak se init nevola
            if (!Framework.Device.Device.IsDeviceInitialized)
            {
                // Builds the device instance with this service as its context and the executing
                // assembly.
                Framework.Device.Device.Instance = new Skeleton.Mobile.Framework.Device.Droid.Device(this, System.Reflection.Assembly.GetExecutingAssembly());
            }


            await ErrorLog.Instance.AddRecord(ErrorTypes.Info, "Push notification recieved");
            await ErrorLog.Instance.AddRecord(ErrorTypes.Info, "From: " + message.From, "FcmMessagingService.OnMessageReceived", "Recieve new notification");

            PPNotificationData notification = await LoadNotificationData(message);
            // Null means parsing failed, and the failure has already been logged.
            if (notification != null)
            {
                await this.ProcessNotification(notification);

                //Check if notification needs to be displayed
                if (CanShowNotification(notification))
                {
                    Intent intent = null;

                    // No URL opens the app. Otherwise an ACTION_VIEW intent lets the system pick a
                    // handler for the URL.
                    if (string.IsNullOrEmpty(notification.Url))
                    {
                        intent = CreateAppIntent(notification);
                    }
                    else
                    {
                        intent = CreateUrlIntent(notification);
                    }
                    ShowNotification(notification, intent);
                }
                else
                {
                    await ErrorLog.Instance.AddRecord(ErrorTypes.Info, "Notification was not displayed, because CanShowNotification return false");
                }
            }
        }

        private Intent CreateUrlIntent(PPNotificationData notification)
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(global::Android.Net.Uri.Parse(notification.Url));

            return intent;
        }

        private Intent CreateAppIntent(PPNotificationData notification)
        {
            Intent intent = new Intent(this, LauncherActivityType);
            // If the launcher activity is already in the task, ClearTop finishes the activities
            // above it rather than starting another copy on top.
            intent.AddFlags(ActivityFlags.ClearTop);
            return intent;
        }

        private void ShowNotification(PPNotificationData notification, Intent intent)
        {
            // Request code 0 with UpdateCurrent reuses the pending intent of any equal intent
            // (extras are not compared) and overwrites its extras with the newest ones. Immutable
            // stops receivers from altering it.
            var pendingIntent = PendingIntent.GetActivity(this, 0, AddDataToIntent(intent, notification), PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            // Posts to channel id "0". On Android 8 and later the notification appears only if a
            // channel with that id exists.
            var builder = new Notification.Builder(this, "0")
                .SetSmallIcon(DefaultNotificationSmallIconResource)
                .SetLargeIcon(Android.Graphics.BitmapFactory.DecodeResource(Resources, DefaultNotificationLargeIconResource))
                .SetContentTitle(ApplicationInfo.LoadLabel(PackageManager))
                .SetContentText(notification.Url)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.Notify(GetTag(notification), 0, builder.Build());
        }

        /// <summary>
        /// Zpracovani tokenu nove pridaneho klienta pro PUSH notifikaci - odeslelne na server
        /// </summary>
        public override async void OnNewToken(string newToken)
        {

            try
            {
                // A null or empty token is logged as an error and not registered. Exceptions from
                // logging or registration are caught and logged.
                if (!string.IsNullOrEmpty(newToken))
                {
                    await ErrorLog.Instance.AddRecord(ErrorTypes.Info, "FCM Refreshed Token received", "FcmInstanceIdService.OnTokenRefresh", "Token acquired");
                    await this.RegisterDevice(newToken);
                }
                else
                {
                    await ErrorLog.Instance.AddRecord(ErrorTypes.Error, "FCM token is empty");
                }
            }
            catch (Exception ex)
            {
                await ErrorLog.Instance.AddExceptionRecord(true, ex);
            }
        }

        #endregion

        /// <summary>
        /// Zaregistruje token na server
        /// </summary>
        protected async Task RegisterDevice(string token)
        {
            await global::Skeleton.Mobile.Framework.Error.Log.ErrorLog.Instance.AddRecord(global::Skeleton.Mobile.Framework.Error.Log.ErrorTypes.Info, "FCM Registration Token received", "PushRegistrationService.OnHandleIntent", "Registration Completed");

            // Hands the token to the REST user manager.
            var manager = new RESTAPI.UserManager();
            await manager.NewDeviceTokenRecieved(token);
        }
    }
}
