// Stand-in for Android.App: activities, the application, services, alert dialogs, notifications, downloads.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : Context
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public static Context Context => Host.Application;

        public virtual void OnCreate()
        {
        }
    }

    public class Service : Context
    {
    }

    public class Activity : Context
    {
        internal int State;
        internal View Content;

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public Application Application => Host.Application;

        /// <summary>
        /// Empty in this stub, so an override that skips base.OnCreate still runs, unlike Android,
        /// which throws SuperNotCalledException.
        /// </summary>
        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnStop()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnNewIntent(Intent intent)
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        protected internal virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Host.Finish(this);

        public void SetContentView(int layoutResID) => Content = Host.Inflate(this, layoutResID);

        public T FindViewById<T>(int id) where T : View => Content?.Find(id) as T;

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrent)
            {
                action();
            }
            else
            {
                Looper.MainLooper.Post(action);
            }
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);

        public void RequestPermissions(string[] permissions, int requestCode) => Host.RequestPermissions(this, permissions, requestCode);

        /// <summary>
        /// Always false in this stub, unlike Android, which gives true after the user has denied
        /// the permission once without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
    }

    public class AlertDialog : Java.Lang.Object
    {
        internal Context Context;
        internal string Title;
        internal string Message;
        internal View View;
        internal string[] Items;
        internal EventHandler<DialogClickEventArgs> ItemsHandler;
        internal readonly Dictionary<DialogButtonType, (Button Button, EventHandler<DialogClickEventArgs> Handler)> Buttons = new Dictionary<DialogButtonType, (Button, EventHandler<DialogClickEventArgs>)>();
        internal bool CanceledOnTouchOutside = true;

        public event EventHandler CancelEvent;

        public event EventHandler DismissEvent;

        public bool IsShowing { get; private set; }

        public void Show()
        {
            // a dialog needs the window of a living activity
            if (!(Context is Activity activity) || activity.State < 0)
            {
                throw new Android.Views.WindowManagerBadTokenException("Unable to add window -- token null is not valid; is your activity running?");
            }
            IsShowing = true;
            Host.Dialogs.Add(this);
            var parts = new List<string> { Title, Message };
            parts.AddRange(Host.Texts(View));
            if (Items != null)
            {
                parts.Add(string.Join(" ", Items.Select((item, i) => $"{i}:{item}")));
            }
            parts.Add(string.Join(" ", Buttons.Values.Select(b => $"[{b.Button.Text}]")));
            Host.Print("[dialog] " + string.Join(" | ", parts.Where(p => !string.IsNullOrEmpty(p))));
        }

        public void Hide()
        {
            IsShowing = false;
            Host.Dialogs.Remove(this);
            Host.Print("[dialog] hidden: " + Title);
        }

        /// <summary>
        /// Here a button is found as soon as the builder has set it, even before Show, unlike
        /// Android, where getButton gives null until the dialog has been shown.
        /// </summary>
        public Button GetButton(int whichButton) => Buttons.TryGetValue((DialogButtonType)whichButton, out var b) ? b.Button : null;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        internal void Click(DialogButtonType which, int item = 0)
        {
            if (which == 0)
            {
                ItemsHandler?.Invoke(this, new DialogClickEventArgs(item));
            }
            else
            {
                Buttons[which].Handler?.Invoke(this, new DialogClickEventArgs((int)which));
            }
            Dismiss();
        }

        public void Cancel()
        {
            Host.Print("[dialog] cancelled: " + Title);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        private void Dismiss()
        {
            IsShowing = false;
            Host.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) => dialog.Context = context;

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.ItemsHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            /// <summary>
            /// Returns the single dialog this builder holds, so repeated Create calls share one
            /// object, unlike Android, which builds a new dialog on each create.
            /// </summary>
            public AlertDialog Create() => dialog;

            private Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    dialog.Buttons[which] = (new Button(dialog.Context) { Text = text }, handler);
                }
                return this;
            }
        }
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1,
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        /// <summary>
        /// Empty in this stub, so the sound is dropped, unlike Android, which stores it on the
        /// channel and returns it from getSound.
        /// </summary>
        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes)
        {
        }
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            Host.Channels.Add(channel.Id);
            Host.Print($"[notification] channel {channel.Id} \"{channel.Name}\" ({channel.Description}) importance {channel.Importance}, lockscreen {channel.LockscreenVisibility}");
        }

        public void Notify(string tag, int id, Notification notification) => Host.Notify(tag, id, notification);

        public void CancelAll()
        {
            Host.Tray.Clear();
            Host.Print("[notification] all cleared");
        }
    }

    public sealed class Notification : Java.Lang.Object
    {
        internal string ChannelId;
        internal int SmallIcon;
        internal Android.Graphics.Bitmap LargeIcon;
        internal string Title;
        internal string Text;
        internal bool AutoCancel;
        internal PendingIntent ContentIntent;

        public sealed class Builder
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) => notification.ChannelId = channelId;

            public Builder SetSmallIcon(int icon) => Set(() => notification.SmallIcon = icon);

            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) => Set(() => notification.LargeIcon = icon);

            public Builder SetContentTitle(string title) => Set(() => notification.Title = title);

            public Builder SetContentText(string text) => Set(() => notification.Text = text);

            public Builder SetAutoCancel(bool autoCancel) => Set(() => notification.AutoCancel = autoCancel);

            public Builder SetContentIntent(PendingIntent intent) => Set(() => notification.ContentIntent = intent);

            public Notification Build() => notification;

            private Builder Set(Action set)
            {
                set();
                return this;
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;

        /// <summary>
        /// requestCode and flags are ignored and each call makes a new object, unlike Android,
        /// which uses them to reuse or update a matching PendingIntent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
    }

    public sealed class DownloadManager : Java.Lang.Object
    {
        public long Enqueue(Request request)
        {
            Host.Print($"[download] {request.Uri} -> {request.Destination} ({request.MimeType}) notify {request.Visibility}" + string.Concat(request.Headers.Select(h => $", {h.Key}: {h.Value}")));
            // Always id 1 in this stub, unlike Android, which gives each enqueued download its own
            // id.
            return 1;
        }

        public sealed class Request : Java.Lang.Object
        {
            internal readonly Android.Net.Uri Uri;
            internal readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
            internal string Destination;
            internal string MimeType;
            internal DownloadVisibility Visibility;

            public Request(Android.Net.Uri uri)
            {
                if (uri.Scheme != "http" && uri.Scheme != "https")
                {
                    throw new Java.Lang.IllegalArgumentException("Can only download HTTP/HTTPS URIs: " + uri);
                }
                Uri = uri;
            }

            public Request SetNotificationVisibility(DownloadVisibility visibility)
            {
                Visibility = visibility;
                return this;
            }

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                Destination = dirType + "/" + subPath;
                return this;
            }

            public Request SetMimeType(string mimeType)
            {
                MimeType = mimeType;
                return this;
            }

            public Request AddRequestHeader(string header, string value)
            {
                Headers[header] = value;
                return this;
            }
        }
    }
}
