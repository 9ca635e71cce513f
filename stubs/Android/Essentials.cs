// Stand-in for Xamarin.Essentials: platform init, connectivity, device info, browser, launcher, app data folder.
using System;
using System.Drawing;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Empty here; Xamarin.Essentials keeps the activity and tracks its lifecycle.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    /// <summary>
    /// Lacks Local and ConstrainedInternet, which Xamarin.Essentials defines as 2 and 3.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Internet = 4,
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Host.Network;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        internal static void Change(NetworkAccess access)
        {
            Host.Network = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public sealed class DevicePlatform
    {
        public static DevicePlatform Android { get; } = new DevicePlatform();

        public static DevicePlatform iOS { get; } = new DevicePlatform();
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2,
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1,
    }

    public class BrowserLaunchOptions
    {
        public Color? PreferredToolbarColor { get; set; }

        public Color? PreferredControlColor { get; set; }

        public BrowserTitleMode TitleMode { get; set; }

        public BrowserLaunchMode LaunchMode { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            Host.Print($"[browser] {uri} (in-app, toolbar #{options.PreferredToolbarColor?.ToArgb():x8}, controls #{options.PreferredControlColor?.ToArgb():x8}, title {options.TitleMode})");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Host.StartActivity(Host.Application, new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(uri)), -1);
            return Task.CompletedTask;
        }
    }

    public static class FileSystem
    {
        /// <summary>
        /// A new temporary folder each Host.Start, so unlike the app's real files folder nothing
        /// persists between runs.
        /// </summary>
        public static string AppDataDirectory => Host.DataDirectory;
    }
}
