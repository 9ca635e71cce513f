// Stand-in for Android.Graphics, Android.Net, Android.Provider, Android.Util, Android.Manifest and Android.Resource.
using System;
using System.Linq;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        private readonly int r, g, b, a;

        public Color(int r, int g, int b, int a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"#{a:x2}{r:x2}{g:x2}{b:x2}";
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal int ResourceId;
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Reads no image and only keeps the id; Android decodes the resource.
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => new Bitmap { ResourceId = id };
    }
}

namespace Android.Media
{
    public sealed class AudioAttributes : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string value;

        private Uri(string value) => this.value = value;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => value.IndexOf(':') > 0 ? value.Substring(0, value.IndexOf(':')) : null;

        public override string ToString() => value;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // one id a machine, as a device keeps one
            public static string GetString(Android.Content.ContentResolver resolver, string name) => name == AndroidId ? Environment.MachineName.Aggregate(14695981039346656037UL, (h, c) => (h ^ c) * 1099511628211UL).ToString("x16") : null;
        }
    }
}

namespace Android.Util
{
    public sealed class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }

    public sealed class DisplayMetrics
    {
        /// <summary>
        /// Fixed sizes and density here; Android reports the actual screen's.
        /// </summary>
        public int WidthPixels => 1080;

        public int HeightPixels => 2340;

        public float Density => 2.625f;
    }
}
