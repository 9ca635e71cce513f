// Stand-in for the Android system around the app: it starts the app's process, keeps its task of activities,
// permissions, dialogs and notifications, prints every effect as one line and takes the host events (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Firebase.Messaging;
using Xamarin.Essentials;

namespace StandIn
{
    public static class Host
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static Assembly app;
        private static Dictionary<int, (string Type, string Name)> resourceIds;
        private static Dictionary<string, string> strings;
        private static List<Activity> stack;
        private static Queue<(Activity Activity, string[] Permissions, int Code)> permissionRequests;
        private static (Activity Activity, int Code)? chooser;
        private static FirebaseMessagingService service;

        internal static Application Application;
        internal static Resources Resources;
        internal static (string Package, string VersionName, string Label) Manifest;
        internal static int SdkInt;
        internal static string DataDirectory;
        internal static NetworkAccess Network;
        internal static CookieManager Cookies;
        internal static ConcurrentDictionary<string, ISharedPreferences> Preferences;
        internal static List<AlertDialog> Dialogs;
        internal static List<string> Channels;
        internal static Dictionary<int, (string Tag, int Id, Notification Notification)> Tray;
        private static int numbered;
        internal static HashSet<string> Granted;

        /// <summary>The resumed activity, if any.</summary>
        public static Activity Top => stack.LastOrDefault();

        /// <summary>Starts the app, plays each line of the input as a host event, and returns once the app is idle at the end of it.</summary>
        public static void Run(Assembly assembly, TextReader input)
        {
            Start(assembly);
            for (string line; (line = input.ReadLine()) != null;)
            {
                Send(line);
            }
            Stop();
        }

        public static void Start(Assembly assembly)
        {
            app = assembly;
            Looper.MainLooper = new Looper();
            SdkInt = int.TryParse(System.Environment.GetEnvironmentVariable("ANDROID_SDK_INT"), out var sdk) ? sdk : 33;
            DataDirectory = Directory.CreateTempSubdirectory("standin-data-").FullName;
            Network = NetworkAccess.Internet;
            Cookies = new CookieManager();
            Preferences = new ConcurrentDictionary<string, ISharedPreferences>();
            Dialogs = new List<AlertDialog>();
            Channels = new List<string>();
            Tray = new Dictionary<int, (string, int, Notification)>();
            numbered = 0;
            Granted = new HashSet<string>();
            stack = new List<Activity>();
            permissionRequests = new Queue<(Activity, string[], int)>();
            chooser = null;
            service = null;
            Resources = new Resources();
            var root = AppContext.BaseDirectory;
            var manifest = XDocument.Load(Path.Combine(root, "AndroidManifest.xml")).Root;
            Manifest = ((string)manifest.Attribute("package"), (string)manifest.Attribute(AndroidNs + "versionName"), (string)manifest.Element("application").Attribute(AndroidNs + "label"));
            resourceIds = app.GetTypes().Where(t => t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)).Select(f => (Value: (int)f.GetValue(null), Type: t.Name.ToLowerInvariant(), f.Name)))
                .GroupBy(r => r.Value).ToDictionary(g => g.Key, g => (g.First().Type, g.First().Name));
            strings = Directory.GetFiles(Path.Combine(root, "res", "values"), "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string"))
                .ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            RunOnMain(() =>
            {
                var type = app.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                Print($"[app] {Manifest.Package} {Manifest.VersionName}: process started, {type.Name}");
                Application = (Application)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
                Application.OnCreate();
                StartActivity(Application, Launcher(), -1);
            });
        }

        /// <summary>Ends the process: the activities left are destroyed and the looper quits.</summary>
        public static void Stop()
        {
            // Every remaining activity gets OnPause, OnStop and OnDestroy here, while Android
            // gives activities no such callbacks when it kills the process.
            Post(() => stack.AsEnumerable().Reverse().ToList().ForEach(Destroy));
            WaitIdle(false);
            Looper.MainLooper.Quit();
        }

        /// <summary>Runs code on the main thread, then waits until the app is idle.</summary>
        public static void RunOnMain(Action action)
        {
            Looper.MainLooper.Post(action);
            WaitIdle();
        }

        /// <summary>Plays one host event, then waits until the app is idle.</summary>
        public static void Send(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var web = Top?.Content?.All().OfType<WebView>().FirstOrDefault();
            switch (parts[0])
            {
                case "":
                case "#":
                    return;
                case "js":
                    // the page's script thread calls the bridge
                    web?.CallBridge(words[0], arg.Substring(words[0].Length).Trim());
                    break;
                case "launch":
                    Post(() =>
                    {
                        if (words.Length == 0 && stack.Count > 0)
                        {
                            Print("[app] brought to front");
                            return;
                        }
                        var intent = Launcher();
                        foreach (var extra in Extras(words))
                        {
                            intent.PutExtra(extra.Key, extra.Value);
                        }
                        StartActivity(Application, intent, -1);
                    });
                    break;
                case "page":
                    Post(() => web?.Follow(arg));
                    break;
                case "back":
                    Post(() => Top?.OnBackPressed());
                    break;
                case "rotate":
                    // Every rotation recreates the top activity here, even one declared to handle
                    // orientation changes itself, a case in which Android keeps the activity and
                    // calls OnConfigurationChanged instead.
                    Post(Recreate);
                    break;
                case "network":
                    Post(() => Connectivity.Change(arg == "on" ? NetworkAccess.Internet : NetworkAccess.None));
                    break;
                case "allow":
                case "deny":
                    Post(() => AnswerPermission(parts[0] == "allow"));
                    break;
                case "dialog":
                    Post(() => AnswerDialog(arg, words));
                    break;
                case "type":
                    Post(() =>
                    {
                        var field = Dialogs.LastOrDefault()?.View?.All().OfType<EditText>().FirstOrDefault();
                        if (field != null)
                        {
                            field.Text = arg;
                        }
                        else if (View(words[0]) is TextView view)
                        {
                            view.Text = arg.Substring(words[0].Length).Trim();
                        }
                    });
                    break;
                case "tap":
                    Post(() => View(arg)?.PerformClick());
                    break;
                case "select":
                    Post(() => ((Spinner)View(words[0])).SelectedItemPosition = int.Parse(words[1]));
                    break;
                case "token":
                    Post(() => Service().OnNewToken(arg));
                    break;
                case "push":
                    Post(() => Service().OnMessageReceived(new RemoteMessage(Extras(words))));
                    break;
                case "notification":
                    Post(() => TapNotification(int.Parse(arg)));
                    break;
                case "open":
                    Post(() => StartActivity(Application, new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(arg)), -1));
                    break;
                case "cookie":
                    Post(() => Cookies.SetCookie(words[0], words[1]));
                    break;
                case "download":
                    Post(() => web?.DownloadListener?.OnDownloadStart(words[0], web.Settings.UserAgentString, string.Join(" ", words.Skip(2)), words[1], 0));
                    break;
                case "upload":
                    Post(() => web?.ChromeClient?.OnShowFileChooser(web, new FilesCallback(), new ChooserParams(words.FirstOrDefault(w => w != "multiple") ?? "", words.Contains("multiple"))));
                    break;
                case "choose":
                    Post(() => AnswerChooser(words));
                    break;
                default:
                    Print("[host] unknown event: " + line);
                    return;
            }
            WaitIdle();
        }

        internal static void Print(string line) => Console.WriteLine(line.Replace("\r", "").Replace("\n", "\\n"));

        internal static bool IsGranted(string permission) => SdkInt < 23 || Granted.Contains(permission) || (permission == Android.Manifest.Permission.PostNotifications && SdkInt < 33);

        internal static string GetString(int id)
        {
            if (resourceIds.TryGetValue(id, out var r) && r.Type == "string" && strings.TryGetValue(r.Name, out var text))
            {
                return text;
            }
            throw new Resources.NotFoundException($"String resource ID #0x{id:x}");
        }

        internal static View Inflate(Activity activity, int layoutId)
        {
            var name = resourceIds[layoutId].Name;
            var root = Build(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "res", "layout", name + ".xml")).Root, activity);
            Print($"[screen] {activity.GetType().Name} {name}: " + string.Join(", ", root.All().Where(v => v.Name != null).Select(v => v.Name + (v.State == ViewStates.Visible ? "" : $" ({v.State.ToString().ToLowerInvariant()})"))));
            return root;
        }

        internal static IEnumerable<string> Texts(View view) => view?.All().OfType<TextView>().Select(t => t is EditText e ? $"[{e.Text}_ {e.InputType}]" : t.Text) ?? Enumerable.Empty<string>();

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.Action == Intent.ActionChooser)
            {
                OpenChooser(from as Activity, intent, requestCode);
                return;
            }
            var scheme = intent.Data?.Scheme;
            // Implicit intents match here only on ACTION_VIEW and the data scheme of this app's
            // IntentFilter attributes, while Android's resolution also checks the filter's host,
            // path and categories.
            var type = intent.Component ?? app.GetTypes().FirstOrDefault(t => intent.Action == Intent.ActionView && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.DataScheme == scheme && f.Actions.Contains(intent.Action)));
            if (type == null)
            {
                Print(scheme == "mailto" ? $"[mail] {intent.DataString}" : scheme == "http" || scheme == "https" ? $"[browser] {intent.DataString}" : $"[host] no app for {intent.Action} {intent.DataString}");
                return;
            }
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            if (attribute == null)
            {
                throw new ActivityNotFoundException($"Unable to find explicit activity class {type.FullName}; have you declared this activity in your AndroidManifest.xml?");
            }
            Post(() => Launch(type, attribute, intent));
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing)
            {
                return;
            }
            activity.IsFinishing = true;
            Post(() =>
            {
                var wasTop = Top == activity;
                // The finishing activity is paused, stopped and destroyed before the one below
                // resumes; Android resumes the activity below right after onPause and only then
                // stops and destroys the finishing one.
                Destroy(activity);
                if (wasTop && Top != null)
                {
                    Resume(Top);
                }
                if (stack.Count == 0)
                {
                    Print("[app] no activity left: home screen");
                }
            });
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            if (permissions.All(IsGranted))
            {
                Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
                return;
            }
            // One allow or deny answers every permission in the request at once, while Android
            // asks about each ungranted permission group separately.
            permissionRequests.Enqueue((activity, permissions, requestCode));
            Print($"[permission] {activity.GetType().Name} asks for {string.Join(", ", permissions)} (allow/deny)");
        }

        internal static void Notify(string tag, int id, Notification notification)
        {
            // Dropped at any SdkInt here, while Android before 8.0 (API 26) ignores notification
            // channels and shows the notification anyway.
            if (!Channels.Contains(notification.ChannelId))
            {
                Print($"[notification] dropped: no channel {notification.ChannelId}");
                return;
            }
            // numbered as printed; one that replaces another of the same tag and id keeps its number
            var number = Tray.FirstOrDefault(n => n.Value.Tag == tag && n.Value.Id == id).Key;
            if (number == 0)
            {
                number = ++numbered;
            }
            Tray[number] = (tag, id, notification);
            Print($"[notification] #{number} on channel {notification.ChannelId}: {notification.Title} - {notification.Text} (tag {tag}, icons {resourceIds[notification.SmallIcon].Name}/{resourceIds[notification.LargeIcon.ResourceId].Name}{(notification.AutoCancel ? ", auto-cancel" : "")})");
        }

        private static void Post(Action action) => Looper.MainLooper.Post(action);

        // idle: nothing queued and no async void method of the app running, unless it may wait for the user
        private static void WaitIdle(bool operations = true)
        {
            var looper = Looper.MainLooper;
            var deadline = DateTime.UtcNow.AddSeconds(5);
            for (var calm = 0; DateTime.UtcNow < deadline;)
            {
                Thread.Sleep(10);
                var pending = operations && Volatile.Read(ref looper.Operations) > 0;
                var waitsForUser = Dialogs.Count > 0 || permissionRequests.Count > 0 || chooser != null;
                calm = looper.Idle && (!pending || waitsForUser) ? calm + 1 : 0;
                if (calm >= (pending ? 50 : 3))
                {
                    return;
                }
            }
            Print("[host] the app is still busy");
        }

        private static Intent Launcher() => new Intent(Application, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)) { Action = Intent.ActionMain }.AddFlags(ActivityFlags.NewTask);

        private static Dictionary<string, string> Extras(IEnumerable<string> words) => words.Select(w => w.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");

        private static View View(string name) => Top?.Content?.All().FirstOrDefault(v => v.Name == name);

        private static FirebaseMessagingService Service()
        {
            // The service is created once and never gets OnCreate here, unlike Android, which
            // calls a service's onCreate before delivering it any message.
            return service ?? (service = (FirebaseMessagingService)Activator.CreateInstance(app.GetTypes().First(t => t.IsSubclassOf(typeof(FirebaseMessagingService)) && t.GetCustomAttribute<ServiceAttribute>() != null), true));
        }

        /// <summary>
        /// Only the id, visibility and text attributes are applied here; Android's layout inflater
        /// applies every attribute of each element, such as sizes, margins and hints.
        /// </summary>
        private static View Build(XElement element, Context context)
        {
            var type = typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(t));
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Name = id.Substring(id.IndexOf('/') + 1);
                view.Id = resourceIds.FirstOrDefault(r => r.Value == ("id", view.Name)).Key;
            }
            Enum.TryParse((string)element.Attribute(AndroidNs + "visibility"), true, out view.State);
            if (view is TextView text)
            {
                var value = (string)element.Attribute(AndroidNs + "text");
                text.Text = value != null && value.StartsWith("@string/") ? strings[value.Substring(8)] : value;
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child, context));
            }
            return view;
        }

        private static void Launch(Type type, ActivityAttribute attribute, Intent intent)
        {
            var existing = stack.FirstOrDefault(a => a.GetType() == type);
            if (attribute.LaunchMode == LaunchMode.SingleTask && existing != null)
            {
                stack.Skip(stack.IndexOf(existing) + 1).Reverse().ToList().ForEach(Destroy);
                Pause(existing);
                Step(existing, "OnNewIntent", () => existing.OnNewIntent(intent));
                Resume(existing);
                return;
            }
            var top = Top;
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            if (top != null)
            {
                Pause(top);
            }
            stack.Add(activity);
            Create(activity, null);
            if (top != null)
            {
                Stop(top);
            }
        }

        private static void Create(Activity activity, Bundle saved)
        {
            Step(activity, "OnCreate", () => activity.OnCreate(saved));
            activity.State = 1;
            if (!activity.IsFinishing)
            {
                Resume(activity);
            }
        }

        private static void Resume(Activity activity)
        {
            // There is no OnRestart step here: a stopped activity goes straight to OnStart,
            // whereas Android calls onRestart first.
            if (activity.State == 1)
            {
                Step(activity, "OnStart", activity.OnStart);
                activity.State = 2;
            }
            if (activity.State == 2)
            {
                Step(activity, "OnResume", activity.OnResume);
                activity.State = 3;
            }
        }

        private static void Pause(Activity activity)
        {
            if (activity.State == 3)
            {
                Step(activity, "OnPause", activity.OnPause);
                activity.State = 2;
            }
        }

        private static void Stop(Activity activity)
        {
            Pause(activity);
            if (activity.State == 2)
            {
                Step(activity, "OnStop", activity.OnStop);
                activity.State = 1;
            }
        }

        private static void Destroy(Activity activity)
        {
            if (activity.State < 0)
            {
                return;
            }
            Stop(activity);
            Step(activity, "OnDestroy", activity.OnDestroy);
            activity.State = -1;
            stack.Remove(activity);
        }

        private static void Recreate()
        {
            var old = Top;
            var bundle = new Bundle();
            // Saved before OnPause here, whereas Android 9 (API 28) and later call
            // onSaveInstanceState after onStop; the new instance gets the bundle only through
            // OnCreate, with no OnRestoreInstanceState call.
            Step(old, "OnSaveInstanceState", () => old.OnSaveInstanceState(bundle));
            Destroy(old);
            var activity = (Activity)Activator.CreateInstance(old.GetType(), true);
            activity.Intent = old.Intent;
            stack.Add(activity);
            Create(activity, bundle);
        }

        private static void Step(Activity activity, string name, Action step)
        {
            Print($"[activity] {activity.GetType().Name} {name}");
            step();
        }

        private static void AnswerPermission(bool allow)
        {
            if (permissionRequests.Count == 0)
            {
                Print("[host] no permission request is pending");
                return;
            }
            var (activity, permissions, code) = permissionRequests.Dequeue();
            if (allow)
            {
                Granted.UnionWith(permissions);
            }
            Print($"[permission] {(allow ? "allowed" : "denied")}: {string.Join(", ", permissions)}");
            activity.OnRequestPermissionsResult(code, permissions, permissions.Select(p => IsGranted(p) ? Permission.Granted : Permission.Denied).ToArray());
        }

        private static void AnswerDialog(string arg, string[] words)
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog == null)
            {
                Print("[host] no dialog is shown");
            }
            else if (arg == "outside")
            {
                if (dialog.CanceledOnTouchOutside)
                {
                    dialog.Cancel();
                }
            }
            else if (words[0] == "item")
            {
                dialog.Click(0, int.Parse(words[1]));
            }
            else if (dialog.Buttons.Any(b => b.Value.Button.Text == arg))
            {
                dialog.Click(dialog.Buttons.First(b => b.Value.Button.Text == arg).Key);
            }
            else
            {
                Print("[host] the dialog has no button " + arg);
            }
        }

        private static void TapNotification(int number)
        {
            if (!Tray.TryGetValue(number, out var shown))
            {
                Print($"[host] no notification #{number} in the tray");
                return;
            }
            var notification = shown.Notification;
            if (notification.AutoCancel)
            {
                Tray.Remove(number);
            }
            Print($"[notification] #{number} tapped");
            StartActivity(Application, notification.ContentIntent.Intent, -1);
        }

        private static void OpenChooser(Activity activity, Intent intent, int requestCode)
        {
            var target = intent.Target;
            if (target.Action == Intent.ActionSend)
            {
                Print($"[share] {intent.Title} ({target.Type}): {target.GetStringExtra(Intent.ExtraText)}");
                return;
            }
            chooser = (activity, requestCode);
            var types = target.Extras.TryGetValue(Intent.ExtraMimeTypes, out var mimeTypes) ? string.Join(" ", (string[])mimeTypes) : target.Type;
            Print($"[chooser] {intent.Title}: {types}{(target.GetBooleanExtra(Intent.ExtraAllowMultiple, false) ? " (multiple)" : "")}");
        }

        private static void AnswerChooser(string[] uris)
        {
            if (chooser == null)
            {
                Print("[host] no chooser is open");
                return;
            }
            var (activity, code) = chooser.Value;
            chooser = null;
            Intent data = null;
            if (uris.Length == 1)
            {
                data = new Intent().SetData(Android.Net.Uri.Parse(uris[0]));
            }
            else if (uris.Length > 1)
            {
                data = new Intent { ClipData = new ClipData() };
                data.ClipData.Items.AddRange(uris.Select(u => new ClipData.Item(Android.Net.Uri.Parse(u))));
            }
            Step(activity, "OnActivityResult", () => activity.OnActivityResult(code, data == null ? Result.Canceled : Result.Ok, data));
        }

        private sealed class FilesCallback : Java.Lang.Object, IValueCallback
        {
            public void OnReceiveValue(Java.Lang.Object value) => Print("[webview] files: " + (value?.ToString() ?? "null"));
        }

        private sealed class ChooserParams : WebChromeClient.FileChooserParams
        {
            private readonly string accept;

            public ChooserParams(string accept, bool multiple)
            {
                this.accept = accept;
                Mode = multiple ? ChromeFileChooserMode.OpenMultiple : ChromeFileChooserMode.Open;
            }

            public override ChromeFileChooserMode Mode { get; }

            public override string[] GetAcceptTypes() => new[] { accept };

            public override Intent CreateIntent() => new Intent(Intent.ActionGetContent).SetType("*/*");
        }
    }
}
