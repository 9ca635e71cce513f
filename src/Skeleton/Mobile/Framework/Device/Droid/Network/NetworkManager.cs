/*
 * Android network manager that holds only its Context, replaced whenever the device refreshes its
 * context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Network;

namespace Skeleton.Mobile.Framework.Device.Droid.Network
{
    public class NetworkManager : AbsNetworkManager, IContextTool
    {
        private Context context;

        public NetworkManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
