/*
 * Android in-app file manager that holds only its Context, replaced whenever the device refreshes
 * its context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Files;

namespace Skeleton.Mobile.Framework.Device.Droid.Files
{
    public class InAppFileManager : AbsInAppFileManager, IContextTool
    {
        private Context context;

        public InAppFileManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
