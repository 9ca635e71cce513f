/*
 * Android notifications manager that holds only the Context given at construction, replaced
 * whenever the device refreshes its context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Notifications;

namespace Skeleton.Mobile.Framework.Device.Droid.Notifications
{
    public class NotificationsManager : AbsNotificationsManager, IContextTool
    {
        private Context context;

        public NotificationsManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
