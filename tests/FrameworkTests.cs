/*
 * These tests check the framework's manager error handling, dialogs, error report, toasts, device
 * and app info and URL rules. Each test passes Phone.Session a mix of actions and scripted user
 * inputs such as "dialog OK", "type Jo", "tap errorReportSend" or "rotate", and gets back the
 * printed lines. It then asserts on those lines, usually by their prefix ("[dialog]", "[view]",
 * "[toast]", "[share]", "[log]"), or on values the actions captured. FailingManager, Page and
 * TestAssistant are the small test types that feed errors into the framework and record its
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using Android.App;
using Skeleton.Mobile.Framework.Controls.Assistant;
using Skeleton.Mobile.Framework.Data.Manager;
using Skeleton.Mobile.Framework.Data.Models.Exceptions;
using Skeleton.Mobile.Framework.Device.Tools;
using Skeleton.Mobile.Framework.Error.Droid.Tools;
using Skeleton.Mobile.Framework.Tools.Nullable;
using Skeleton.Mobile.ValtaRix.Droid;
using Skeleton.Mobile.ValtaRix.Droid.Tools;
using Skeleton.Mobile.ValtaRix.Managers;
using Skeleton.Mobile.ValtaRix.Tools;
using StandIn;
using Xunit;
using Device = Skeleton.Mobile.Framework.Device.Device;
using DroidDialogs = Skeleton.Mobile.Framework.Device.Droid.Tools.Dialogs;

namespace Tests
{
    /// <summary>The framework's public calls, run on the stand-in as the app's screens would run them.</summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Shared opening of every dialog that offers an error report. The doubled backslash makes
        /// \n two literal characters, because the printed dialog lines show line breaks that way.
        /// Expected texts here and below therefore spell them the same way.
        /// </summary>
        private const string SendError = "[dialog] Error | An error occurred. Do you want to send a report? \\n ";

        /// <summary>
        /// Each row pairs an exception with the dialog line the manager's error handling must
        /// print. The HTML maintenance page gives its h1 as the title and its paragraphs joined by
        /// \n as the message. A plain "Busy" keeps the generic unavailable title with the text as
        /// the message. Network and unknown errors put their own message in parentheses after the
        /// report question.
        /// </summary>
        public static IEnumerable<object[]> ManagerErrors => new[]
        {
            new object[] { new BluetoothException("bt"), "[dialog] Bluetooth error | Bluetooth communication failed. | [OK]" },
            new object[] { new BadContentFormatException("<x/>"), SendError + "The server sent an invalid response : <x/> | [Send] [Do not send]" },
            new object[] { new ServiceUnavailableException("<html><body><h1>Maintenance</h1>\n<p>Back at 5</p>\n<p>Sorry</p></body></html>"), "[dialog] Maintenance | Back at 5\\nSorry | [OK]" },
            new object[] { new ServiceUnavailableException("Busy"), "[dialog] Server is unavailable | Busy | [OK]" },
            new object[] { new InternalServerErrorException("x"), "[dialog] Server error | The server could not process the request. | [OK]" },
            new object[] { new ValidationException(new List<Validation> { new Validation { DisplayName = "Name is required" } }), "[dialog] Validation error | Name is required | [OK]" },
            new object[] { new WarningException(new Warning { Title = "Careful", DisplayName = "Almost full" }), "[dialog] Careful | Almost full | [OK]" },
            new object[] { new HttpRequestException("refused"), SendError + "A network error occurred. (refused) | [Send] [Do not send]" },
            new object[] { new InvalidOperationException("boom"), SendError + "An unknown error occurred. (boom) | [Send] [Do not send]" },
        };

        [Theory]
        [MemberData(nameof(ManagerErrors))]
        public void EachManagerErrorIsShownAsItsDialog(Exception error, string dialog)
        {
            var manager = new FailingManager();
            // The lambdas are cast to Action because Session takes a mix of delegates and strings,
            // and a lambda cannot become an object without a delegate type. The assistant is made
            // in an earlier action than the failure, so it already exists when the manager handles
            // the error.
            var lines = Phone.Session("allow", (Action)(() => new ManagerAssistant(Host.Top, manager, "", false)), (Action)(() => manager.Fail(error)));
            Assert.Contains(dialog, lines);
            // Besides the dialog, every row must log a line starting with "[log] Error " and the
            // exception's full type name.
            Assert.Contains(lines, l => l.StartsWith("[log] Error " + error.GetType().FullName));
        }

        [Fact]
        public void AssistantLocalisesValidationAndWarningsAndHandsOnLoggedOut()
        {
            var manager = new FailingManager();
            TestAssistant assistant = null;
            var loggedOut = new UserLoggedOutException("gone");
            // The four entries cover the cases in the expected line. "Name_Required" localizes to
            // "Enter a name", so its DisplayName is ignored. LocalizeValidation returns
            // "Age_Missing" unchanged, so its DisplayName "Age is missing" is shown. "Zip_Unknown"
            // has no DisplayName, so the key itself is shown. The last entry has no key, so its
            // DisplayName is shown.
            var validations = new List<Validation>
            {
                new Validation { ResourceName = "Name_Required", DisplayName = "unused" },
                new Validation { ResourceName = "Age_Missing", DisplayName = "Age is missing" },
                new Validation { ResourceName = "Zip_Unknown" },
                new Validation { DisplayName = "Plain" },
            };
            // The "dialog OK" inputs close each dialog before the next failure is fed in.
            var lines = Phone.Session("allow",
                (Action)(() => assistant = new TestAssistant(new Page(), manager, false)),
                (Action)(() => manager.Fail(new ValidationException(validations))), "dialog OK",
                (Action)(() => manager.Fail(new WarningException(new Warning { TitleResource = "W_T", Title = "unused", DisplayNameResource = "W_M" }))), "dialog OK",
                (Action)(() => manager.Fail(loggedOut)));
            Phone.InOrder(lines, "[dialog] Validation error | Enter a name\\nAge is missing\\nZip_Unknown\\nPlain | [OK]", "[dialog] Title of W_T | Text of W_M | [OK]");
            // A logged-out error goes to HandleLoggedOut instead of a dialog, so only the
            // validation and warning dialogs appear: two lines in all.
            Assert.Same(loggedOut, assistant.LoggedOut);
            Assert.Equal(2, Array.FindAll(lines, l => l.StartsWith("[dialog]")).Length);
        }

        [Fact]
        public void AssistantShowsLoadingClosesThePageAfterErrorsAndTellsListeners()
        {
            var page = new Page();
            TestAssistant assistant = null;
            var closed = 0;
            var lines = Phone.Session("allow",
                (Action)(() =>
                {
                    assistant = new TestAssistant(page, new FailingManager(), true);
                    assistant.ErrorMessageClosed += (s, e) => closed++;
                    assistant.ShowNetworkError();
                }),
                "dialog OK",
                (Action)(() => assistant.ShowUnknownError(new Exception("x"))),
                "dialog Do not send",
                (Action)(() => assistant.Dispose()));
            // Both dialogs are answered with a single "dialog …" input each; the unknown error is
            // declined with "Do not send".
            Phone.InOrder(lines, "[dialog] Network is not available | Check your connection and try again. | [OK]", SendError + "An unknown error occurred. (x) | [Send] [Do not send]");
            // Trace of the page's callbacks. Building the assistant with the "Loading" text shows
            // loading first. Closing each error dialog then resets progress, closes the page
            // (finishAfterError is true) and calls OnErrorDialogClosed, and this happens once per
            // dialog. Dispose ends with loading False and an empty text.
            Assert.Equal(new[] { "loading True Loading", "reset", "close", "closed", "reset", "close", "closed", "loading False " }, page.Calls);
            // ErrorMessageClosed fires once per closed error dialog, so two dialogs give 2.
            Assert.Equal(2, closed);
        }

        [Theory]
        [InlineData("errorReportSend", 1)]
        [InlineData("errorReportCancel", 0)]
        public void SendOnTheErrorDialogOpensTheReportThatSharesTheDetails(string button, int shares)
        {
            var manager = new FailingManager();
            var lines = Phone.Session("allow",
                (Action)(() => new ManagerAssistant(Host.Top, manager, "", false)),
                (Action)(() => manager.Fail(new InvalidOperationException("boom"))),
                "dialog Send", "type errorReportEmail me@example.com", "type errorReportDescription It broke", "tap errorReportLog", "tap " + button);
            // Both answers are checked here: the report screen is created, shows its five views,
            // and is destroyed whether the user sends or cancels.
            Phone.InOrder(lines,
                "[activity] ErrorReportActivity OnCreate",
                "[screen] ErrorReportActivity error_report: errorReportEmail, errorReportDescription, errorReportLog, errorReportSend, errorReportCancel",
                "[activity] ErrorReportActivity OnDestroy");
            // The shared text is built from the typed fields and the build info. For example,
            // Model "StandIn", Device "standin" and Product "standin_x86_64" give the Device line,
            // and the exception's type and message follow.
            var share = Array.FindAll(lines, l => l.StartsWith("[share] Share with (text/plain): E-mail: me@example.com\\nDescription: It broke\\nApp version: 1.0\\nDevice: StandIn standin (standin_x86_64), Android API 33\\nException: System.InvalidOperationException: boom"));
            // Only Send shares, so the count is 1 for Send and 0 for Cancel.
            Assert.Equal(shares, share.Length);
            // The verbatim pattern's \\n matches the two literal characters the print shows. It
            // requires the Log section to contain the logged error line for the same exception.
            Assert.All(share, l => Assert.Matches(@"\\nLog:\\n.* Error System\.InvalidOperationException: boom", l));
        }

        [Theory]
        [InlineData(KeyboardType.Default, "dialog OK", true, "Jo")]
        [InlineData(KeyboardType.Numeric, "dialog Cancel", false, "")]
        public void EntryDialogGivesTheTypedTextOrCancel(KeyboardType keyboard, string answer, bool confirmed, string text)
        {
            EntryDialogResult result = null;
            var lines = Phone.Session("allow",
                (Action)(async () => result = await Device.Instance.Dialogs.DisplayDialogWithEntry("Name", null, "Your name?", "Cancel", "OK", "x", true, keyboard)),
                "type Jo", answer);
            // The placeholder "x" is printed with the input type the keyboard maps to: ClassNumber
            // for Numeric and ClassText otherwise.
            Assert.Contains($"[dialog] Name | Your name? | [x_ {(keyboard == KeyboardType.Numeric ? "ClassNumber" : "ClassText")}] | [Cancel] [OK]", lines);
            Assert.Equal(confirmed, result.Confirmed);
            // Cancel gives an empty text even though "Jo" was typed; only OK returns it.
            Assert.Equal(text, result.InputText);
        }

        [Fact]
        public void TouchOutsideCancelsTheEntryDialogOnlyWhereAllowed()
        {
            EntryDialogResult result = null;
            // With the not-cancelable variant, "dialog outside" leaves the dialog open, so the
            // following OK still confirms it and no cancel line is printed.
            var kept = Phone.Session("allow", (Action)(async () => result = await Device.Instance.Dialogs.DisplayOutsideClickNotCancelableDialogWithEntry("Code", null, null, "Cancel", "OK")), "dialog outside", "dialog OK");
            Assert.True(result.Confirmed);
            Assert.DoesNotContain("[dialog] cancelled: Code", kept);
            // The ordinary entry dialog is cancelled by the same outside touch, which prints the
            // cancel line and leaves Confirmed false.
            var cancelled = Phone.Session("allow", (Action)(async () => result = await Device.Instance.Dialogs.DisplayDialogWithEntry("Code", null, null, "Cancel", "OK")), "dialog outside");
            Assert.Contains("[dialog] cancelled: Code", cancelled);
            Assert.False(result.Confirmed);
        }

        [Fact]
        public void SingletonDialogCancelsTheShownOne()
        {
            var results = new List<DialogResult>();
            var lines = Phone.Session("allow",
                (Action)(async () => results.Add(await Device.Instance.Dialogs.ShowDialog("First", "a", "Yes", "No", null, true))),
                (Action)(async () => results.Add(await Device.Instance.Dialogs.ShowDialog("Second", "b", "Yes", "No", null, true))), "dialog Yes");
            Assert.Contains("[dialog] cancelled: First", lines);
            Assert.Equal(new[] { DialogResult.Cancel, DialogResult.Yes }, results);
        }

        [Fact]
        public void DialogsOnTheApplicationUseTheCurrentActivityAndAFailedShowCancels()
        {
            EntryDialogResult entry = null;
            string picked = null;
            DialogResult? answer = null;
            Activity gone = null;
            // Each call builds the dialogs from Application.Context instead of an activity. The
            // last one shows a dialog on the activity captured before the rotate input.
            var lines = Phone.Session("allow",
                (Action)(async () => entry = await new DroidDialogs(Application.Context).DisplayDialogWithEntry("Name", null, null, "Cancel", "OK")), "dialog OK",
                (Action)(async () => picked = await new DroidDialogs(Application.Context).ShowActionSheet("Pick", "Cancel", new[] { "a", "b" })), "dialog item 0",
                (Action)(() => new DroidDialogs(Application.Context).ShareText("hi")),
                (Action)(() => gone = Host.Top), "rotate",
                (Action)(async () => answer = await new DroidDialogs(gone).ShowDialog("Late", "m", "Yes", "No")));
            Assert.True(entry.Confirmed);
            Assert.Equal("a", picked);
            Assert.Contains("[share] Share with (text/plain): hi", lines);
            // The late dialog ends as Cancel rather than waiting for an answer, and no "[crash]"
            // line may appear.
            Assert.Equal(DialogResult.Cancel, answer);
            Assert.DoesNotContain(lines, l => l.StartsWith("[crash]"));
        }

        [Theory]
        [InlineData("dialog item 1", "b")]
        [InlineData("dialog Cancel", null)]
        public void ActionSheetGivesTheChosenItem(string answer, string chosen)
        {
            // The result starts as "none", so a null after Cancel shows the sheet really assigned
            // null.
            string result = "none";
            var lines = Phone.Session("allow", (Action)(async () => result = await Device.Instance.Dialogs.ShowActionSheet("Pick", "Cancel", new[] { "a", "b" })), answer);
            // Items are printed with their indexes, so "dialog item 1" picks "b".
            Assert.Contains("[dialog] Pick | 0:a 1:b | [Cancel]", lines);
            Assert.Equal(chosen, result);
        }

        [Fact]
        public void OneButtonAndSendErrorDialogsWithButtonColours()
        {
            var clicked = false;
            var sent = false;
            var lines = Phone.Session("allow",
                (Action)(() => ((DroidDialogs)Device.Instance.Dialogs).DisplayOneButtonDialog(Host.Top, "One", "Plain", Color.Red)), "dialog OK",
                (Action)(() =>
                {
                    Device.Instance.Dialogs.SetDialogButtonsTextColor(Color.Blue);
                    ((DroidDialogs)Device.Instance.Dialogs).DisplayOneButtonDialog(Host.Top, "Two", "Handled", (s, e) => clicked = true);
                }),
                "dialog OK",
                (Action)(() => Device.Instance.Dialogs.ShowSendErrorDialog((s, e) => sent = true, null, "disk full")), "dialog Send");
            // Colours print as #aarrggbb. Color.Red converts to alpha ff, red ff, green 00, blue
            // 00, giving #ffff0000. After SetDialogButtonsTextColor(Color.Blue), the next dialog's
            // OK prints #ff0000ff.
            Phone.InOrder(lines,
                "[dialog] One | Plain | [OK]", "[view] OK text color #ffff0000",
                "[dialog] Two | Handled | [OK]", "[view] OK text color #ff0000ff",
                "[dialog] Error | Something went wrong. Do you want to send an error report?\\nError: disk full | [Send] [Do not send]");
            Assert.True(clicked);
            Assert.True(sent);
        }

        [Fact]
        public void ShareAndToastsReplacingEachOther()
        {
            var lines = Phone.Session("allow", (Action)(() =>
            {
                Device.Instance.Dialogs.ShareText("hello");
                Device.Instance.Dialogs.ShowToast("a");
                Device.Instance.Dialogs.ShowToast("b", Length.Short);
            }));
            // ShowToast without a length gives Long. A new toast cancels the one before it, so "a"
            // is cancelled before "b" shows.
            Phone.InOrder(lines, "[share] Share with (text/plain): hello", "[toast] a (Long)", "[toast] cancelled: a", "[toast] b (Short)");
        }

        [Fact]
        public void AppAndDeviceInfoAndDisplayMeasures()
        {
            object[] values = null;
            Phone.Session((Action)(() =>
            {
                var device = Device.Instance;
                var info = device.CurrentDeviceManager;
                values = new object[]
                {
                    device.CurrentAppManager.Version, info.OS, info.OSVersion, info.DeviceType, info.SdkInt, info.PushNotificationPlatformId,
                    info.AvailableMemory == info.TotalMemory - info.UsingMemory, info.UniqueDeviceId.Length, device.DpToPx(160), device.PxToDp(420), device.DisplayWidth, device.DisplayHeight,
                };
            }));
            // The numbers trace to the display metrics. Density 2.625 turns 160 dp into 160 ×
            // 2.625 = 420 px and 420 px back into 160 dp, and width and height are 1080 and 2340.
            // The device id has 16 characters, and the memory check only asks that available
            // equals total minus used.
            Assert.Equal(new object[] { "1.0", "Android", "API 33", "StandIn standin (standin_x86_64)", 33, "google", true, 16, 420, 160, 1080, 2340 }, values);
        }

        [Fact]
        public void ApplicationListChoiceAndUrlRules()
        {
            object[] values = null;
            Phone.Session((Action)(async () =>
            {
                var manager = new ApplicationManager();
                values = new object[]
                {
                    string.Join(",", (await manager.GetApplicationList()).ConvertAll(a => a.Name)),
                    manager.SetCurrentApplication(1), Device.Instance.Settings.GetVariable("CurrentApplication", null), manager.SetCurrentApplication(9),
                    UrlTools.ProcessUrl(""), UrlTools.ProcessUrl("com.valtarix.universal://callback?url=http%3A%2F%2Flocalhost%3A5080%2Fa%20b"), UrlTools.ProcessUrl("http://other.example/p?q=1"),
                    UrlTools.DecidePolicy(""), UrlTools.DecidePolicy("https://localhost/z"), UrlTools.DecidePolicy("http://other.example/z"), UrlTools.DecidePolicy("ftp://localhost/z"),
                };
            }));
            // Index 1 is accepted and stored as the setting "1", while 9 is refused. ProcessUrl
            // turns an empty string into the localhost base. It unescapes the callback's url
            // parameter once, so %20 survives, and it leaves other URLs as they are. DecidePolicy
            // accepts only the https localhost URL of the four.
            Assert.Equal(new object[]
            {
                "Localhost,Test qa-demo,Test valtarix", true, "1", false,
                "http://localhost:5080", "http://localhost:5080/a%20b", "http://other.example/p?q=1",
                false, true, false, false,
            }, values);
        }

        /// <summary>
        /// Lets a test feed any exception into the manager's HandleException, as a failing call
        /// would.
        /// </summary>
        private sealed class FailingManager : AbsManager
        {
            public async void Fail(Exception error) => await this.HandleException(error, false);
        }

        /// <summary>
        /// Records each page callback in Calls, so tests can assert their exact order.
        /// </summary>
        private sealed class Page : Activity, IBackgroundPage, IErrorDialogListener
        {
            public readonly List<string> Calls = new List<string>();

            public bool IsActive => true;

            public void SetBackgroundWorking(bool isInBackgroundWorking, string loadingText = "") => Calls.Add($"loading {isInBackgroundWorking} {loadingText}");

            public void ResetAllProgressReport() => Calls.Add("reset");

            public void ClosePage() => Calls.Add("close");

            public void OnErrorDialogClosed() => Calls.Add("closed");
        }

        /// <summary>
        /// The localizers return fixed, predictable texts so expected dialog lines can be written
        /// out. Logged-out errors are kept in LoggedOut instead of acting on them.
        /// </summary>
        private sealed class TestAssistant : AbsReportManagerAssistant<ErrorReportActivity>
        {
            public TestAssistant(Activity page, AbsManager manager, bool finishAfterError) : base(page, manager, "Loading", true, finishAfterError)
            {
            }

            public UserLoggedOutException LoggedOut { get; private set; }

            public override IManagerAssistantFactory CreateFactoryInstance() => null;

            protected override void HandleLoggedOut(UserLoggedOutException e) => LoggedOut = e;

            protected override string LocalizeValidation(string resourceKey) => resourceKey == "Name_Required" ? "Enter a name" : resourceKey;

            protected override string LocalizeWarningTitle(string resourceKey) => "Title of " + resourceKey;

            protected override string LocalizeWarningMessage(string resourceKey) => "Text of " + resourceKey;
        }
    }
}
