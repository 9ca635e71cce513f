// Stand-in for Android.Content and Android.Content.PM: contexts, intents, shared preferences, package info.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string DownloadService = "download";

        public Resources Resources => Host.Resources;

        public string PackageName => Host.Manifest.Package;

        public PackageManager PackageManager { get; } = new PackageManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();

        public virtual void StartActivity(Intent intent)
        {
            if (!(this is Activity) && !intent.Flags.HasFlag(ActivityFlags.NewTask))
            {
                throw new Android.Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            }
            Host.StartActivity(this, intent, -1);
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return new NotificationManager();
                case DownloadService:
                    return new DownloadManager();
                default:
                    return null;
            }
        }

        public Permission CheckSelfPermission(string permission) => Host.IsGranted(permission) ? Permission.Granted : Permission.Denied;

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Host.Preferences.GetOrAdd(name, n => new SharedPreferences());
    }

    public sealed class ContentResolver
    {
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        void Apply();
    }

    internal sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? value : defValue;

        /// <summary>
        /// Returns the preferences object itself, so each PutString takes effect at once, unlike
        /// Android, whose editor holds changes until Apply or Commit.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            values[key] = value;
            return this;
        }

        /// <summary>
        /// Empty in this stub, so values stay only in memory, unlike Android, where Apply also
        /// writes them to disk.
        /// </summary>
        public void Apply()
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }

    public sealed class ClipData
    {
        internal readonly List<Item> Items = new List<Item>();

        public int ItemCount => Items.Count;

        public Item GetItemAt(int index) => Items[index];

        public sealed class Item
        {
            internal Item(Android.Net.Uri uri) => Uri = uri;

            public Android.Net.Uri Uri { get; }
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal Type Component;
        internal Intent Target;
        internal string Title;

        public Intent()
        {
        }

        public Intent(string action) => Action = action;

        public Intent(Context packageContext, Type type) => Component = type;

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public string DataString => Data?.ToString();

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public ClipData ClipData { get; set; }

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtras(Intent src)
        {
            foreach (var extra in src.Extras)
            {
                Extras[extra.Key] = extra.Value;
            }
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.TryGetValue(name, out var value) && value is bool b ? b : defaultValue;

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var value) ? value as string : null;

        /// <summary>
        /// Keeps any Type set earlier, unlike Android, where setData clears the type.
        /// </summary>
        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Keeps any Data set earlier, unlike Android, where setType clears the data.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>
        /// The category is dropped in this stub, unlike Android, which adds it to the intent's
        /// categories.
        /// </summary>
        public Intent AddCategory(string category) => this;

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser) { Target = target, Title = title };

        private Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public sealed class PackageManager
    {
        /// <summary>
        /// packageName and flags are ignored, and the manifest's version comes back for any name,
        /// unlike Android, which throws NameNotFoundException for a package that isn't installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { VersionName = Host.Manifest.VersionName };
    }

    public sealed class PackageInfo
    {
        public string VersionName { get; internal set; }
    }

    public sealed class ApplicationInfo
    {
        public string LoadLabel(PackageManager pm) => Host.Manifest.Label;
    }
}

namespace Android.Content.Res
{
    public sealed class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public string GetString(int id) => Host.GetString(id);

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Content
{
    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
