/*
 * Android display measures that hold only the Context given at construction, replaced whenever the
 * device refreshes its context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Tools;

namespace Skeleton.Mobile.Framework.Device.Droid.Tools
{
    public class DisplayMeasures : AbsDisplayMeasures, IContextTool
    {
        private Context context;

        public DisplayMeasures(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
