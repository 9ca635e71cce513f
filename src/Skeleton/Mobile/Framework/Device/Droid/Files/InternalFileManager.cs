/*
 * Holds a context and file path fixed at construction; each GetInternalFileManager call creates a
 * new one, and its context is never refreshed.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Files;

namespace Skeleton.Mobile.Framework.Device.Droid.Files
{
    public class InternalFileManager : AbsInternalFileManager
    {
        private readonly Context context;

        private readonly string filePath;

        public InternalFileManager(Context context, string filePath)
        {
            this.context = context;
            this.filePath = filePath;
        }
    }
}
