/*
 * Lets Device.RefreshContext replace the Android Context a tool holds.
 */
using Android.Content;

namespace Skeleton.Mobile.Framework.Device.Droid.ContextTools
{
    public interface IContextTool
    {
        void RefreshContext(Context context);
    }
}
