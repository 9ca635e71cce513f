/*
 * Android permissions manager that holds only the Context given at construction, replaced whenever
 * the device refreshes its context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Permissions;

namespace Skeleton.Mobile.Framework.Device.Droid.Permissions
{
    public class PermissionsManager : AbsPermissionsManager, IContextTool
    {
        private Context context;

        public PermissionsManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
