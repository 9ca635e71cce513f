/*
 * Answers device questions for the shared AbsCurrentDeviceManager base on Android, mostly from
 * static Build fields and the Java runtime, which need no context. UniqueDeviceId is the only
 * member that reads through the stored Context, so RefreshContext affects only that property.
 */
using Android.Content;
using Android.OS;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Tools;

namespace Skeleton.Mobile.Framework.Device.Droid.Tools
{
    public class CurrentDeviceManager : AbsCurrentDeviceManager, IContextTool
    {
        private Context context;

        public CurrentDeviceManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }

        public override string OS
        {
            get
            {
                return "Android";
            }
        }

        public override string OSVersion
        {
            get
            {
                return Build.VERSION.Release;
            }
        }

        public override string DeviceType
        {
            get
            {
                return string.Format("{0} {1} ({2})", Build.Model, Build.Device, Build.Product);
            }
        }

        /// <summary>
        /// These figures describe this process's Java heap in bytes, not device RAM. For example,
        /// max 256 MB, heap total 100 MB and free 40 MB give UsingMemory 60 MB and AvailableMemory
        /// 196 MB.
        /// </summary>
        public override ulong AvailableMemory
        {
            get
            {
                return this.TotalMemory - this.UsingMemory;
            }
        }

        public override ulong TotalMemory
        {
            get
            {
                return (ulong)Java.Lang.Runtime.GetRuntime().MaxMemory();
            }
        }

        public override ulong UsingMemory
        {
            get
            {
                // Subtracts the free part of the heap from the heap the runtime has currently
                // reserved, which gives the bytes held by live objects.
                return (ulong)(Java.Lang.Runtime.GetRuntime().TotalMemory() - Java.Lang.Runtime.GetRuntime().FreeMemory());
            }
        }

        public override string UniqueDeviceId
        {
            get
            {
                // Reads the ANDROID_ID secure setting through the current context's
                // ContentResolver.
                return Android.Provider.Settings.Secure.GetString(this.context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            }
        }

        public override string PushNotificationPlatformId
        {
            get
            {
                return "google";
            }
        }

        public override int SdkInt
        {
            get
            {
                return (int)Build.VERSION.SdkInt;
            }
        }
    }
}
