/*
 * Android location manager that holds only its Context, replaced whenever the device refreshes its
 * context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Location;

namespace Skeleton.Mobile.Framework.Device.Droid.Location
{
    public class LocationManager : AbsLocationManager, IContextTool
    {
        private Context context;

        public LocationManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
