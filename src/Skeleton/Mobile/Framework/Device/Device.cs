/*
 * Abstract per-platform registry of device tools, reached through the static Instance. Each tool
 * property builds its tool on first read by calling the matching abstract Create method, then
 * caches it in a private field and returns that same object afterwards. A platform subclass
 * therefore supplies only the factories, display metrics, unit conversion and a stack trace.
 * Instance must be assigned by platform startup code before any tool is read through it.
 */
using System;
using System.Linq;
using System.Reflection;
using Skeleton.Mobile.Framework.Device.Data;
using Skeleton.Mobile.Framework.Device.Exceptions;
using Skeleton.Mobile.Framework.Device.Files;
using Skeleton.Mobile.Framework.Device.Localization;
using Skeleton.Mobile.Framework.Device.Location;
using Skeleton.Mobile.Framework.Device.Network;
using Skeleton.Mobile.Framework.Device.Notifications;
using Skeleton.Mobile.Framework.Device.Permissions;
using Skeleton.Mobile.Framework.Device.Picture;
using Skeleton.Mobile.Framework.Device.Security;
using Skeleton.Mobile.Framework.Device.Tools;

namespace Skeleton.Mobile.Framework.Device
{
    public abstract class Device
    {
        /// <summary>
        /// Cache fields behind the tool properties; each stays null until its property is first
        /// read and is never reset here.
        /// </summary>
        private AbsLanguageManager languageManager;
        private AbsAuthentication authentication;
        private AbsDebugLog debugLog;
        private CoreExceptionsHandler exceptionsHandler;
        private AbsGeocoderManager geocoderManager;
        private IOnlineNavigationManager onlineNavigationManager;
        private AbsNetworkManager networkManager;
        private AbsCurrentAppManager currentAppManager;
        private AbsSQLiteManager sqliteManager;
        private ISettings settings;
        private AbsPictureManager pictureManager;
        private AbsNotificationsManager notificationsManager;
        private AbsLocationManager locationManager;
        private AbsInAppFileManager inAppFileManager;
        private AbsCurrentDeviceManager currentDeviceManager;
        private IDialogs dialogs;
        private AbsDisplayMeasures displayMeasures;
        private AbsPermissionsManager permissionsManager;

        /// <summary>
        /// Shared device, null until platform code assigns it; ActivityTrackerApplication.OnCreate
        /// assigns the Android device.
        /// </summary>
        public static Device Instance { get; set; }

        /// <summary>
        /// True once Instance is set, letting callers check before reaching tools through it.
        /// </summary>
        public static bool IsDeviceInitialized => Instance != null;

        /// <summary>
        /// Pattern used by every tool property: ?? returns the cached field when it is non-null,
        /// otherwise the factory result is stored and returned in one expression. A factory that
        /// returns null is called again on the next read.
        /// </summary>
        public AbsLanguageManager LanguageManager => this.languageManager ?? (this.languageManager = this.CreateLanguageManager());

        public AbsAuthentication Authentication => this.authentication ?? (this.authentication = this.CreateAuthentication());

        public AbsDebugLog DebugLog => this.debugLog ?? (this.debugLog = this.CreateDebugLog());

        public CoreExceptionsHandler ExceptionsHandler => this.exceptionsHandler ?? (this.exceptionsHandler = this.CreateExceptionsHandler());

        public AbsGeocoderManager GeocoderManager => this.geocoderManager ?? (this.geocoderManager = this.CreateGeocoderManager());

        public IOnlineNavigationManager OnlineNavigationManager => this.onlineNavigationManager ?? (this.onlineNavigationManager = this.CreateOnlineNavigationManager());

        public AbsNetworkManager NetworkManager => this.networkManager ?? (this.networkManager = this.CreateNetworkManager());

        public AbsCurrentAppManager CurrentAppManager => this.currentAppManager ?? (this.currentAppManager = this.CreateCurrentAppManager());

        public AbsSQLiteManager SQLiteManager => this.sqliteManager ?? (this.sqliteManager = this.CreateSQLiteManager());

        public ISettings Settings => this.settings ?? (this.settings = this.CreateSettings());

        public AbsPictureManager PictureManager => this.pictureManager ?? (this.pictureManager = this.CreatePictureManager());

        public AbsNotificationsManager NotificationsManager => this.notificationsManager ?? (this.notificationsManager = this.CreateNotificationsManager());

        public AbsLocationManager LocationManager => this.locationManager ?? (this.locationManager = this.CreateLocationManager());

        public AbsInAppFileManager InAppFileManager => this.inAppFileManager ?? (this.inAppFileManager = this.CreateInAppFileManager());

        public AbsCurrentDeviceManager CurrentDeviceManager => this.currentDeviceManager ?? (this.currentDeviceManager = this.CreateCurrentDeviceManager());

        public IDialogs Dialogs => this.dialogs ?? (this.dialogs = this.CreateDialogs());

        public AbsDisplayMeasures DisplayMeasures => this.displayMeasures ?? (this.displayMeasures = this.CreateDisplayMeasures());

        public AbsPermissionsManager PermissionsManager => this.permissionsManager ?? (this.permissionsManager = this.CreatePermissionsManager());

        /// <summary>
        /// Display size in pixels; the Android override reads it from the current context on each
        /// access.
        /// </summary>
        public abstract int DisplayWidth { get; }

        public abstract int DisplayHeight { get; }

        /// <summary>
        /// Scans every type of every assembly loaded in the current domain. It returns a new
        /// instance of the first concrete class assignable to type whose namespace equals one of
        /// the listed strings exactly, so sub-namespaces do not match. The requested type itself
        /// qualifies, and the instance is built through its public parameterless constructor.
        /// </summary>
        public static object FindTool(Type type, string[] namespaces)
        {
            var tool = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t) && namespaces.Contains(t.Namespace));
            if (tool != null)
            {
                return Activator.CreateInstance(tool);
            }

            // No match gives null rather than an exception.
            return null;
        }

        /// <summary>
        /// Not cached like the tool properties; the Android override builds a new manager on every
        /// call.
        /// </summary>
        public abstract AbsInternalFileManager GetInternalFileManager(string filePath);

        /// <summary>
        /// Density-independent units to pixels and back; the Android override shows the formula.
        /// </summary>
        public abstract int DpToPx(int dp);

        public abstract int PxToDp(int px);

        protected abstract string GetStackTrace();

        /// <summary>
        /// Factories called only from the matching property when its cache is empty; the Android
        /// subclass also registers context-dependent results for later refresh.
        /// </summary>
        protected abstract AbsLanguageManager CreateLanguageManager();

        protected abstract AbsAuthentication CreateAuthentication();

        protected abstract AbsDebugLog CreateDebugLog();

        protected abstract CoreExceptionsHandler CreateExceptionsHandler();

        protected abstract AbsGeocoderManager CreateGeocoderManager();

        protected abstract IOnlineNavigationManager CreateOnlineNavigationManager();

        protected abstract AbsNetworkManager CreateNetworkManager();

        protected abstract AbsCurrentAppManager CreateCurrentAppManager();

        protected abstract AbsSQLiteManager CreateSQLiteManager();

        protected abstract ISettings CreateSettings();

        protected abstract AbsPictureManager CreatePictureManager();

        protected abstract AbsNotificationsManager CreateNotificationsManager();

        protected abstract AbsLocationManager CreateLocationManager();

        protected abstract AbsInAppFileManager CreateInAppFileManager();

        protected abstract AbsCurrentDeviceManager CreateCurrentDeviceManager();

        protected abstract IDialogs CreateDialogs();

        protected abstract AbsDisplayMeasures CreateDisplayMeasures();

        protected abstract AbsPermissionsManager CreatePermissionsManager();
    }
}
