/*
 * Has no constructor taking a context, so its context stays null until RefreshContext, which the
 * device calls right after FindTool builds it.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Picture;

namespace Skeleton.Mobile.Framework.Device.Droid.Picture
{
    public class AndroidPictureManager : AbsPictureManager, IContextTool
    {
        private Context context;

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
