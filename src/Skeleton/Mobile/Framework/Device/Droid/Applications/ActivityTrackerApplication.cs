/*
 * Android application base that, at startup, creates the shared Android device with itself as
 * context and holds the activity last resumed.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Runtime;

namespace Skeleton.Mobile.Framework.Device.Droid.Applications
{
    public abstract class ActivityTrackerApplication : Application
    {
        protected ActivityTrackerApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract Assembly ExecutingAssembly { get; }

        public Activity CurrentActivity { get; set; }

        public override void OnCreate()
        {
            base.OnCreate();
            // ExecutingAssembly is read here, so subclasses must have it ready during OnCreate.
            Device.Instance = new Device(this, this.ExecutingAssembly);
        }
    }
}
