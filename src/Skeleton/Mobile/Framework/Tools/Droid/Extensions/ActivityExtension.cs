/*
 * Registers an Android notification channel from an activity on API 26 (O) and later. Older
 * versions return without doing anything, because notification channels exist only from O onward.
 * The channel gets its description and lock-screen visibility, and a sound only when a URI is
 * given. The system NotificationManager then creates it.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Skeleton.Mobile.Framework.Tools.Droid.Extensions
{
    public static class ActivityExtension
    {
        public static void CreateNotificationChannel(this Activity activity, string channelId, string channelName, string channelDescription, NotificationImportance importance, NotificationVisibility lockscreenVisibility, Android.Net.Uri defaultSoundUri)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            var channel = new NotificationChannel(channelId, channelName, importance)
            {
                Description = channelDescription,
                LockscreenVisibility = lockscreenVisibility
            };
            if (defaultSoundUri != null)
            {
                channel.SetSound(defaultSoundUri, null);
            }
            var manager = (NotificationManager)activity.GetSystemService(Context.NotificationService);
            manager.CreateNotificationChannel(channel);
        }
    }
}
