/*
 * Shows alert dialogs, text-entry dialogs, action sheets, toasts and the share chooser for shared
 * IDialogs callers. Most paths build through CreateBuilder, which logs failures and returns null,
 * and display through the private ShowDialog, which shows the dialog and then colors its buttons.
 * The awaitable variants connect button clicks to a TaskCompletionSource, so the task completes
 * only when the user answers or the dialog is cancelled. When the stored context is an
 * ActivityTrackerApplication, that application's current activity hosts the dialog. A static
 * dialog field is shared by all instances so that isSingleton calls can cancel the previous
 * dialog.
 */
using System;
using System.Threading.Tasks;
using Skeleton.Mobile.Framework.Device.Droid.Applications;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Tools;
using Skeleton.Mobile.Framework.Error.Log;

namespace Skeleton.Mobile.Framework.Device.Droid.Tools
{
    public class Dialogs : IDialogs, IContextTool
    {
        /// <summary>
        /// Inner padding of the entry dialog in density-independent pixels, converted to pixels in
        /// DisplayDialogWithEntry.
        /// </summary>
        private const int PADDING_DP = 24;
        /// <summary>
        /// Holds the last dialog built by the ShowDialog overloads. Because the field is static,
        /// isSingleton on any instance can cancel a dialog opened by another instance.
        /// </summary>
        private static Android.App.AlertDialog dialog;
        private Android.Content.Context context;
        /// <summary>
        /// Fallback button color, used only when a call passes no color of its own; when null, the
        /// system colors stay.
        /// </summary>
        private System.Drawing.Color? globalButtonTextColor;
        /// <summary>
        /// The toast shown last, kept so that ShowToast can cancel it before showing the next one.
        /// </summary>
        private Android.Widget.Toast displayedToast;

        public Dialogs(Android.Content.Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Logs the exception and returns null rather than throwing; callers then show nothing.
        /// </summary>
        private static Android.App.AlertDialog.Builder CreateBuilder(Android.Content.Context context)
        {
            try
            {
                return new Android.App.AlertDialog.Builder(context);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.StartAddExceptionRecord(false, ex);
                return null;
            }
        }

        /// <summary>
        /// Buttons are looked up only after Show, because an AlertDialog creates its button views
        /// when it is shown. The null-conditional calls skip any button the dialog does not have,
        /// and a per-call color takes precedence over the global one.
        /// </summary>
        private void ShowDialog(Android.App.AlertDialog dialog, System.Drawing.Color? buttonTextColor)
        {
            try
            {
                dialog.Show();
                if (buttonTextColor.HasValue)
                {
                    dialog.GetButton((int)Android.Content.DialogButtonType.Positive)?.SetTextColor(new Android.Graphics.Color(buttonTextColor.Value.R, buttonTextColor.Value.G, buttonTextColor.Value.B, buttonTextColor.Value.A));
                    dialog.GetButton((int)Android.Content.DialogButtonType.Negative)?.SetTextColor(new Android.Graphics.Color(buttonTextColor.Value.R, buttonTextColor.Value.G, buttonTextColor.Value.B, buttonTextColor.Value.A));
                    dialog.GetButton((int)Android.Content.DialogButtonType.Neutral)?.SetTextColor(new Android.Graphics.Color(buttonTextColor.Value.R, buttonTextColor.Value.G, buttonTextColor.Value.B, buttonTextColor.Value.A));
                }
                else if (this.globalButtonTextColor.HasValue)
                {
                    dialog.GetButton((int)Android.Content.DialogButtonType.Positive)?.SetTextColor(new Android.Graphics.Color(this.globalButtonTextColor.Value.R, this.globalButtonTextColor.Value.G, this.globalButtonTextColor.Value.B, this.globalButtonTextColor.Value.A));
                    dialog.GetButton((int)Android.Content.DialogButtonType.Negative)?.SetTextColor(new Android.Graphics.Color(this.globalButtonTextColor.Value.R, this.globalButtonTextColor.Value.G, this.globalButtonTextColor.Value.B, this.globalButtonTextColor.Value.A));
                    dialog.GetButton((int)Android.Content.DialogButtonType.Neutral)?.SetTextColor(new Android.Graphics.Color(this.globalButtonTextColor.Value.R, this.globalButtonTextColor.Value.G, this.globalButtonTextColor.Value.B, this.globalButtonTextColor.Value.A));
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.StartAddExceptionRecord(false, ex);
                // Cancelling raises CancelEvent, so in the awaitable callers the task completes as
                // cancelled instead of staying pending.
                dialog.Cancel();
            }
        }

        /// <summary>
        /// Shows a dialog with a single OK button whose click does nothing beyond closing the
        /// dialog. It uses the context argument rather than the stored one, and returns null when
        /// no builder could be made.
        /// </summary>
        public Android.App.AlertDialog DisplayOneButtonDialog(Android.Content.Context context, string title, string message, System.Drawing.Color? buttonTextColor = null)
        {
            Android.App.AlertDialog dialog = null;
            Android.App.AlertDialog.Builder alert = CreateBuilder(context);
            if (alert != null)
            {
                alert.SetTitle(title);
                alert.SetMessage(message);
                alert.SetPositiveButton("OK", (sender, e) =>
                {
                               
                });
                dialog = alert.Create();

                ShowDialog(dialog, buttonTextColor);
            }

            return dialog;
        }

        /// <summary>
        /// Same as the overload above, but okButtonClick runs when OK is pressed.
        /// </summary>
        public Android.App.AlertDialog DisplayOneButtonDialog(Android.Content.Context context, string title, string message, EventHandler<Android.Content.DialogClickEventArgs> okButtonClick, System.Drawing.Color? buttonTextColor = null)
        {
            Android.App.AlertDialog dialog = null;
            Android.App.AlertDialog.Builder alert = CreateBuilder(context);
            if (alert != null)
            {
                alert.SetTitle(title);
                alert.SetMessage(message);
                alert.SetPositiveButton("OK", okButtonClick);
                dialog = alert.Create();

                ShowDialog(dialog, buttonTextColor);
            }

            return dialog;
        }

        /// <summary>
        /// Replaces the stored context used by every later call that does not take a context
        /// argument.
        /// </summary>
        public void RefreshContext(Android.Content.Context context)
        {
            this.context = context;
        }

        public void ShowDialog(string title, string message, string positiveButtonText, string negativeButtonText, EventHandler positiveButton, EventHandler negativeButton, System.Drawing.Color? buttonTextColor = null,  bool isSingleton = false)
        {
            // With isSingleton, an earlier dialog that is still visible is cancelled first, so
            // only the new dialog remains on screen.
            if (isSingleton && (dialog != null) && dialog.IsShowing)
            {
                dialog.Cancel();
            }

            // Adapts the plain EventHandler callbacks to the dialog click signature. A null
            // callback is allowed; its button then only closes the dialog.
            EventHandler<Android.Content.DialogClickEventArgs> positiveButtonHandler = new EventHandler<Android.Content.DialogClickEventArgs>((sender, e) => { positiveButton?.Invoke(sender, System.EventArgs.Empty); });
            EventHandler<Android.Content.DialogClickEventArgs> negativeButtonHandler = new EventHandler<Android.Content.DialogClickEventArgs>((sender, e) => { negativeButton?.Invoke(sender, System.EventArgs.Empty); });
            // An AlertDialog needs an Activity window to attach to, so the tracked current
            // activity is preferred and the stored context is used only when no activity is known.
            Android.Content.Context cont = this.context;
            if (this.context is ActivityTrackerApplication)
            {
                var activity = (this.context as ActivityTrackerApplication).CurrentActivity;
                if (activity != null)
                {
                    cont = activity;
                }
            }
            Android.App.AlertDialog.Builder builder = CreateBuilder(cont);
            if (builder != null)
            {
                dialog = builder.SetTitle(title)
                                .SetMessage(message)
                                .SetPositiveButton(positiveButtonText, positiveButtonHandler)
                                .SetNegativeButton(negativeButtonText, negativeButtonHandler)
                            .Create();

                ShowDialog(dialog, buttonTextColor);
            }
        }

        /// <summary>
        /// Awaitable form that returns Yes for the positive button, No for the negative button and
        /// Cancel when the dialog is cancelled, for example by a back press. If no builder can be
        /// made, it returns default(DialogResult) without showing anything.
        /// </summary>
        public async Task<DialogResult> ShowDialog(string title, string message, string positiveButtonText, string negativeButtonText, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false)
        {
            DialogResult result = default(DialogResult);
            if (isSingleton && (dialog != null) && dialog.IsShowing)
            {
                dialog.Cancel();
            }

            TaskCompletionSource<DialogResult> taskComplete = new TaskCompletionSource<DialogResult>();
            EventHandler<Android.Content.DialogClickEventArgs> positiveButton = new EventHandler<Android.Content.DialogClickEventArgs>((sender, e) => { taskComplete.SetResult(DialogResult.Yes); });
            EventHandler<Android.Content.DialogClickEventArgs> negativeButton = new EventHandler<Android.Content.DialogClickEventArgs>((sender, e) => { taskComplete.SetResult(DialogResult.No); });
            EventHandler cancelHandler = new EventHandler((sender, e) => { taskComplete.SetResult(DialogResult.Cancel); });
            Android.Content.Context cont = this.context;
            if (this.context is ActivityTrackerApplication)
            {
                var activity = (this.context as ActivityTrackerApplication).CurrentActivity;
                if (activity != null)
                {
                    cont = activity;
                }
            }
            Android.App.AlertDialog.Builder builder = CreateBuilder(cont);
            if (builder != null)
            {
                dialog = builder.SetTitle(title).SetMessage(message).SetPositiveButton(positiveButtonText, positiveButton).SetNegativeButton(negativeButtonText, negativeButton).Create();
                dialog.CancelEvent += cancelHandler;
                this.ShowDialog(dialog, buttonTextColor);
                result = await taskComplete.Task;
            }

            return result;
        }

        public void ShowDialog(string title, string message, System.Drawing.Color? buttonTextColor = null,  bool isSingleton = false)
        {
            // Information dialog with a do-nothing OK handler, an empty negative label and no
            // negative handler.
            this.ShowDialog(title, message, "OK", string.Empty, (sender, e) => {
                //nothing
            }, null, buttonTextColor, isSingleton);
        }

        public void ShowSendErrorDialog(EventHandler sendButton, EventHandler dontSendButton, string errorDesription)
        {
            // Posting to the main looper lets callers on any thread use this, because dialogs must
            // be built on the UI thread. isSingleton is true, so an error dialog still showing is
            // replaced.
            var h = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            h.Post(() => {
                // For example, errorDesription "Timeout" appends a line break and "Error: Timeout"
                // after the resource message.
                this.ShowDialog(this.context.Resources.GetString(Resource.String.SendErrorDialogTitle), this.context.Resources.GetString(Resource.String.SendErrorDialogMessage) + "\nError: " + errorDesription, this.context.Resources.GetString(Resource.String.SendErrorDialogSendButton),
                    this.context.Resources.GetString(Resource.String.SendErrorDialogDontSendButton), sendButton, dontSendButton, null, true);
            });
        }

        public void ShowErrorDialog(EventHandler okButton, string title, string message, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false)
        {
            this.ShowDialog(title, message, "OK", string.Empty, okButton, null, buttonTextColor, isSingleton);
        }

        public void ShowDialog(string title, string message, EventHandler okButtonClick, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false)
        {
            this.ShowDialog(title, message, "OK", string.Empty, okButtonClick, null, buttonTextColor, isSingleton);
        }

        /// <summary>
        /// Puts an optional message TextView above an EditText in a padded vertical layout and
        /// waits for the user. OK returns the typed text with Confirmed true; Cancel or cancelling
        /// the dialog returns empty text with Confirmed false. If no builder can be made, the
        /// result is null.
        /// </summary>
        public async Task<EntryDialogResult> DisplayDialogWithEntry(string title, string iOSPlaceholder, string message, string cancel, string ok, string defaultText = null, bool outsideCancel = true, KeyboardType keyboard = KeyboardType.Default, System.Drawing.Color? buttonTextColor = null)
        {
            float scale = this.context.Resources.DisplayMetrics.Density;
            // For example, density 2.0 gives 24 × 2.0 = 48 px on each side, and density 0.75 gives
            // 18 px.
            int padding = (int)(PADDING_DP * scale);

            // The Numeric keyboard type gets number input; every other KeyboardType falls back to
            // plain text.
            var type = Android.Text.InputTypes.ClassText;
            if (keyboard == KeyboardType.Numeric)
            {
                type = Android.Text.InputTypes.ClassNumber;
            }

            var input = new Android.Widget.EditText(context) { InputType = type, Text = defaultText } ;

            var rootLinearLayout = new Android.Widget.LinearLayout(context) { Orientation = Android.Widget.Orientation.Vertical };
            rootLinearLayout.SetPadding(padding, padding, padding, padding);

            if (message != null)
            {
                var msg = new Android.Widget.TextView(context) { Text = message };
                rootLinearLayout.AddView(msg);
            }

            rootLinearLayout.AddView(input);

            TaskCompletionSource<EntryDialogResult> taskComplete = new TaskCompletionSource<EntryDialogResult>();
            EventHandler<Android.Content.DialogClickEventArgs> cancelHandler = new EventHandler<Android.Content.DialogClickEventArgs>((sender, e) => { taskComplete.SetResult(new EntryDialogResult() { InputText = string.Empty, Confirmed = false }); });
            EventHandler<Android.Content.DialogClickEventArgs> okHandler = new EventHandler<Android.Content.DialogClickEventArgs>((sender, e) => { taskComplete.SetResult(new EntryDialogResult() { InputText = input.Text, Confirmed = true }); });

            EntryDialogResult result = null;
            // The views above are created with the stored context, while the dialog itself is
            // hosted by the tracked current activity when there is one.
            Android.Content.Context cont = (this.context as ActivityTrackerApplication)?.CurrentActivity ?? this.context;
            var builder = CreateBuilder(cont);
            if (builder != null)
            {
                builder.SetTitle(title);
                builder.SetView(rootLinearLayout);
                builder.SetNegativeButton(cancel, cancelHandler);
                builder.SetPositiveButton(ok, okHandler);

                // This dialog is a local variable, so the static singleton field never refers to
                // it and isSingleton calls cannot cancel it.
                var dialog = builder.Create();
                // With outsideCancel false, a tap outside the dialog does nothing, but a back
                // press still raises CancelEvent.
                dialog.SetCanceledOnTouchOutside(outsideCancel);
                dialog.CancelEvent += (sender, e) => { taskComplete.SetResult(new EntryDialogResult() { InputText = string.Empty, Confirmed = false }); };

                this.ShowDialog(dialog, buttonTextColor);

                result = await taskComplete.Task;
            }

            return result;
        }

        public async Task<EntryDialogResult> DisplayOutsideClickNotCancelableDialogWithEntry(string title, string iOSPlaceholder, string message, string cancel, string ok, string defaultText = null, System.Drawing.Color? buttonTextColor = null)
        {
            return await this.DisplayDialogWithEntry(title, iOSPlaceholder, message, cancel, ok, defaultText, false, KeyboardType.Default, buttonTextColor);
        }

        public async Task<DialogResult> ShowDialog(string title, string message, string positiveButtonText, string negativeButtonText, string cancelButtonText, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false)
        {
            // cancelButtonText is not passed on, so the result is Yes, No or Cancel exactly as in
            // the two-button overload.
            return await this.ShowDialog(title, message, positiveButtonText, negativeButtonText, buttonTextColor, isSingleton);
        }

        public void SetDialogButtonsTextColor(System.Drawing.Color color)
        {
            // Applies to dialogs shown after this call; a per-call color still takes precedence.
            this.globalButtonTextColor = color;
        }

        public void ShowToast(string text, Length len = Length.Long)
        {
            // Cancelling the previous toast first stops rapid calls from queueing toasts one
            // behind another.
            this.displayedToast?.Cancel();

            Android.Widget.ToastLength toastLen;
            switch (len)
            {
                case Length.Short:
                    toastLen = Android.Widget.ToastLength.Short;
                    break;
                
                case Length.Long:
                    toastLen = Android.Widget.ToastLength.Long;
                    break;
                default:
                    // Any Length value other than Short or Long throws here, after the previous
                    // toast has already been cancelled.
                    throw new NotImplementedException(string.Format("Length type {0} is not implemented", len));
            }

            var toast = Android.Widget.Toast.MakeText(this.context, text, toastLen);
            this.displayedToast = toast;
            toast.Show();
        }

        /// <summary>
        /// Lists the actions by their ToString text and returns the tapped action, or null on
        /// cancel or dismissal. TrySetResult lets the first outcome win, so the dismiss that
        /// follows a tap is ignored. The builder is created directly rather than through
        /// CreateBuilder, so a failure throws instead of being logged.
        /// </summary>
        public async Task<T> ShowActionSheet<T>(string title, string cancel, T[] actions) where T : class
        {
            var tcs = new TaskCompletionSource<T>();

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder((this.context as ActivityTrackerApplication)?.CurrentActivity ?? this.context);
            builder.SetTitle(title);

            builder.SetNegativeButton(cancel, (sender, args) => {
                tcs.TrySetResult(null);
            });

            builder.SetItems(GetActionsNames(actions), (sender, e) =>
            {
                // e.Which is the tapped row index; it maps back into actions because
                // GetActionsNames keeps the same order.
                tcs.TrySetResult(actions[e.Which]);
            });

            Android.App.AlertDialog dialog = builder.Create();
            dialog.DismissEvent += (sender, e) => { 
                tcs.TrySetResult(null);
            };
            dialog.Show();
            return await tcs.Task;
        }

        private string[] GetActionsNames<T>(T[] actions)
        {
            var names = new string[actions.Length];
            for (int i = 0; i < actions.Length; i++)
            {
                names[i] = actions[i].ToString();
            }
            return names;
        }

        /// <summary>
        /// Sends the text as a plain-text ACTION_SEND intent wrapped in a chooser titled "Share
        /// with", started from the tracked current activity when there is one.
        /// </summary>
        public void ShareText(string textToShare) {
            Android.Content.Intent sendIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            sendIntent.SetType ("text/plain");
            sendIntent.PutExtra (Android.Content.Intent.ExtraText, textToShare);
            ((this.context as ActivityTrackerApplication)?.CurrentActivity ?? this.context).StartActivity(Android.Content.Intent.CreateChooser (sendIntent, "Share with"));
        }
	}
}
