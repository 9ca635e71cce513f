/*
 * Android device that binds the shared tools to an Android Context. Factories that need a context
 * build their tool with the context current at that moment and add it to currentTools.
 * RefreshContext later pushes a new context into the device and every tool created so far, while
 * tools created after a refresh read the new context directly. The language manager,
 * authentication, debug log and exceptions handler take no context and are not tracked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Skeleton.Mobile.Framework.Device.Localization;
using Skeleton.Mobile.Framework.Device.Data;
using Skeleton.Mobile.Framework.Device.Droid.Data;
using Skeleton.Mobile.Framework.Device.Droid.Localization;
using Skeleton.Mobile.Framework.Device.Droid.Location;
using Skeleton.Mobile.Framework.Device.Droid.Network;
using Skeleton.Mobile.Framework.Device.Droid.Notifications;
using Skeleton.Mobile.Framework.Device.Droid.Picture;
using Skeleton.Mobile.Framework.Device.Droid.Security;
using Skeleton.Mobile.Framework.Device.Droid.Tools;
using Skeleton.Mobile.Framework.Device.Exceptions;
using Skeleton.Mobile.Framework.Device.Files;
using Skeleton.Mobile.Framework.Device.Location;
using Skeleton.Mobile.Framework.Device.Network;
using Skeleton.Mobile.Framework.Device.Notifications;
using Skeleton.Mobile.Framework.Device.Permissions;
using Skeleton.Mobile.Framework.Device.Picture;
using Skeleton.Mobile.Framework.Device.Security;
using Skeleton.Mobile.Framework.Device.Tools;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Droid.Files;
using Skeleton.Mobile.Framework.Device.Droid.Permissions;

namespace Skeleton.Mobile.Framework.Device.Droid
{
    public class Device : global::Skeleton.Mobile.Framework.Device.Device
    {
        /// <summary>
        /// Replaced by RefreshContext; factories and display members read it at call time.
        /// </summary>
        private Context context;

        /// <summary>
        /// Application assembly handed to CurrentAppManager.
        /// </summary>
        private readonly Assembly assembly;

        /// <summary>
        /// Tools created so far that accept a new context; it grows by one each time a tracked
        /// factory runs.
        /// </summary>
        private List<IContextTool> currentTools;

        public Device(Context context, Assembly assembly)
        {
            this.assembly = assembly;
            this.context = context;
            this.currentTools = new List<IContextTool>();
        }

        /// <summary>
        /// The device field is set first so that tools created later get the same context, then
        /// each tracked tool is updated. Managers returned by GetInternalFileManager are not in the
        /// list and keep their old context.
        /// </summary>
        public void RefreshContext(Context context)
        {
            this.context = context;
            foreach (var item in this.currentTools)
            {
                item.RefreshContext(this.context);                
            }
        }

        protected override string GetStackTrace()
        {
            // Stack of the current thread at the time of the call, as text.
            return Environment.StackTrace;
        }

        /// <summary>
        /// Builds a new manager on each call from the current context and path; it is neither
        /// cached nor tracked.
        /// </summary>
        public override AbsInternalFileManager GetInternalFileManager(string filePath)
        {
            return new Files.InternalFileManager(this.context, filePath);
        }

        [Obsolete("Přesunuto do Skeleton.Mobile.Framework.Device.Tools.DisplayMeasures")]
        public override int DpToPx(int dp)
        {
            // ScreenDensity is in dots per inch, so this computes dp times dpi over 160, truncated
            // toward zero. Density 2.0 gives 320 dpi and 10 dp gives 20 px; density 1.5 gives 240
            // dpi and 3 dp gives 4.5, returned as 4.
            return (int)((float)dp * this.ScreenDensity / 160f);
        }

        [Obsolete("Přesunuto do Skeleton.Mobile.Framework.Device.Tools.DisplayMeasures")]
        public override int PxToDp(int px)
        {
            // Inverse of DpToPx with the same truncation: at 320 dpi the divisor is 2, so 25 px
            // gives 12.5, returned as 12.
            return (int)(px / (this.ScreenDensity / 160f));
        }

        [Obsolete("Přesunuto do Skeleton.Mobile.Framework.Device.Tools.DisplayMeasures")]
        public override int DisplayWidth
        {
            get
            {
                // Read from the current context on every access, so it follows RefreshContext.
                return this.context.Resources.DisplayMetrics.WidthPixels;
            }
        }
        [Obsolete("Přesunuto do Skeleton.Mobile.Framework.Device.Tools.DisplayMeasures")]
        public override int DisplayHeight
        {
            get
            {
                return this.context.Resources.DisplayMetrics.HeightPixels;
            }
        }

        [Obsolete("Přesunuto do Skeleton.Mobile.Framework.Device.Tools.DisplayMeasures")]
        public int ScreenDensity
        {
            get
            {
                // Density scaled by 160 and truncated to an int: density 2.625 gives 420, and
                // density 1.5 gives 240.
                return (int)(this.context.Resources.DisplayMetrics.Density * 160f);
            }
        }

        /// <summary>
        /// The context last set by the constructor or by RefreshContext.
        /// </summary>
        public Context CurrentContext
        {
            get
            {
                return this.context;
            }
        }

        protected override AbsLanguageManager CreateLanguageManager()
        {
            // Not tracked, because this manager takes no context.
            return new LanguageManager();
        }

        protected override AbsAuthentication CreateAuthentication()
        {
            return new Authentication();
        }

        protected override AbsDebugLog CreateDebugLog()
        {
            return new Skeleton.Mobile.Framework.Device.Droid.Tools.DebugLog();
        }

        protected override CoreExceptionsHandler CreateExceptionsHandler()
        {
            return new Exceptions.AndroidExceptionsHandler();
        }

        protected override AbsGeocoderManager CreateGeocoderManager()
        {
            // Pattern shared by the tracked factories: build with the current context, register
            // for RefreshContext, then return. The base property caches the result, so each cached
            // tool is registered once.
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Location.GeocoderManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override IOnlineNavigationManager CreateOnlineNavigationManager()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Location.OnlineNavigationManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsNetworkManager CreateNetworkManager()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Network.NetworkManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsCurrentAppManager CreateCurrentAppManager()
        {
            // Also receives the application assembly given to the constructor.
            var tool = new CurrentAppManager(assembly, this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsSQLiteManager CreateSQLiteManager()
        {
            var tool = new SQLiteManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override ISettings CreateSettings()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Data.Settings(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsPictureManager CreatePictureManager()
        {
            // Located by FindTool instead of constructed directly, so it comes from its
            // parameterless constructor. It has no context until RefreshContext is called here,
            // before it is registered and returned.
            var tool = (AndroidPictureManager)Device.FindTool(typeof(AndroidPictureManager), new string[] { "Skeleton.Mobile.Framework.Device.Droid.Picture" });            
            tool.RefreshContext(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsNotificationsManager CreateNotificationsManager()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Notifications.NotificationsManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsLocationManager CreateLocationManager()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Location.LocationManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsInAppFileManager CreateInAppFileManager()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Files.InAppFileManager(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsCurrentDeviceManager CreateCurrentDeviceManager()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Tools.CurrentDeviceManager(this.context);  
            this.currentTools.Add(tool);
            return tool;
        }

        protected override IDialogs CreateDialogs()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Tools.Dialogs(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsDisplayMeasures CreateDisplayMeasures()
        {
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Tools.DisplayMeasures(this.context);
            this.currentTools.Add(tool);
            return tool;
        }

        protected override AbsPermissionsManager CreatePermissionsManager()
        {
            // Same as the other tracked factories; the bare context field is the same current
            // context.
            var tool = new Skeleton.Mobile.Framework.Device.Droid.Permissions.PermissionsManager(context);
            this.currentTools.Add(tool);
            return tool;
        }
    }
}
