/*
 * Registers the app's Android Application class, which hands its own assembly to
 * ActivityTrackerApplication through ExecutingAssembly.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Java.Lang;
using Skeleton.Mobile.Framework.Device.Droid.Applications;

namespace Skeleton.Mobile.ValtaRix.Droid
{
    [Application]
    internal class MTApplication : ActivityTrackerApplication
    {
        public override Assembly ExecutingAssembly => Assembly.GetExecutingAssembly();

        /// <summary>
        /// Needed by the Android runtime to create the managed instance around its Java object.
        /// </summary>
        public MTApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }
    }
}
