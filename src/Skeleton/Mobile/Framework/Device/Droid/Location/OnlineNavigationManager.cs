/*
 * Implements the navigation interface rather than an abstract base, and holds only its Context,
 * replaced whenever the device refreshes it.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Location;

namespace Skeleton.Mobile.Framework.Device.Droid.Location
{
    public class OnlineNavigationManager : IOnlineNavigationManager, IContextTool
    {
        private Context context;

        public OnlineNavigationManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
