/*
 * Android screen that turns a caught exception into a text report the user can share.
 * AbsReportManagerAssistant starts it with the exception text stored under ExceptionKey. OnCreate
 * inflates the error_report layout and wires the Send and Cancel buttons. SendReport collects the
 * typed e-mail and description, the app version, the device type and OS, and the exception text.
 * When the log box is checked, it also adds the whole ErrorLog file. It then passes the text to
 * Dialogs.ShareText and closes the screen.
 */
using System.Text;
using System.Threading.Tasks;
using Android.OS;
using Android.Widget;
using Skeleton.Mobile.Framework.Controls.Droid.Activities;
using Skeleton.Mobile.Framework.Error.Log;

namespace Skeleton.Mobile.Framework.Error.Droid.ErrorReport
{
    /// <summary>
    /// The self-referencing constraint lets AbsReportManagerAssistant&lt;T&gt; name the concrete
    /// subclass T when it builds the Intent that opens this screen.
    /// </summary>
    public abstract class ErrorReportToolbarActivity<T> : SupportTrackedActivity where T : ErrorReportToolbarActivity<T>
    {
        public const string ExceptionKey = "ErrorReport_Exception";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.error_report);
            this.FindViewById<Button>(Resource.Id.errorReportSend).Click += async (sender, e) => await this.SendReport();
            this.FindViewById<Button>(Resource.Id.errorReportCancel).Click += (sender, e) => this.Finish();
        }

        private async Task SendReport()
        {
            var device = Device.Device.Instance;
            var report = new StringBuilder()
                .AppendLine("E-mail: " + this.FindViewById<EditText>(Resource.Id.errorReportEmail).Text)
                .AppendLine("Description: " + this.FindViewById<EditText>(Resource.Id.errorReportDescription).Text)
                .AppendLine("App version: " + device.CurrentAppManager.Version)
                .AppendLine($"Device: {device.CurrentDeviceManager.DeviceType}, {device.CurrentDeviceManager.OS} {device.CurrentDeviceManager.OSVersion}")
                .AppendLine("Exception: " + this.Intent.GetStringExtra(ExceptionKey));
            if (this.FindViewById<CheckBox>(Resource.Id.errorReportLog).Checked)
            {
                report.AppendLine("Log:").Append(await ErrorLog.Instance.GetLog());
            }
            device.Dialogs.ShareText(report.ToString());
            this.Finish();
        }
    }
}
