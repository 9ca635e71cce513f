/*
 * Turns error events raised by a manager into dialogs for one page, and drives that page's busy
 * indicator. The constructor stores the page and manager, loads localized default texts,
 * subscribes to the manager's error events and can switch the page into background-working mode.
 * Dispose unsubscribes and switches the indicator off again, so an instance is meant to wrap one
 * piece of work. Most handlers clear the page's progress reports, then show a dialog only when
 * dialogs are enabled and the page is null or active. Dismissing or declining a dialog goes
 * through NotSendError, which may close the page and then notifies the page and ErrorMessageClosed
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Skeleton.Mobile.Framework.Controls.Dialogs;
using Skeleton.Mobile.Framework.Controls.Resources;
using Skeleton.Mobile.Framework.Data.Localization;
using Skeleton.Mobile.Framework.Data.Manager;
using Skeleton.Mobile.Framework.Data.Models.Exceptions;
using Skeleton.Mobile.Framework.Device;
using Skeleton.Mobile.Framework.Tools.Text;
using static Skeleton.Mobile.Framework.Controls.Resources.AppResources;

namespace Skeleton.Mobile.Framework.Controls.Assistant
{
    public abstract class AbsManagerAssistant : IDisposable
    {
        /// <summary>
        /// Raised after an error dialog is dismissed through NotSendError, once the page listener
        /// (if any) has been told; it is not raised when the user picks the send button of a
        /// send-error dialog.
        /// </summary>
        public event EventHandler ErrorMessageClosed;

        /// <summary>
        /// Localized once, when the type is initialized, so a later language change does not update
        /// these two static texts.
        /// </summary>
        public static readonly string LoginFailedMessage = nameof(AppResources.Assistant_BadLoginErrorMessage).LocalizeDataResx();
        public static readonly string LoginFailedTitle = nameof(AppResources.Assistant_BadLoginInfoTitle).LocalizeDataResx();

        private string unknownErrorMessage;
        private string networkErrorTitle;
        private string networkErrorMessage;
        private string databaseErrorMessage;
        private string networkNotAvailableTitle;
        private string networkNotAvailableMessage;
        private string authenticationErrorTitle;
        private string authenticationErrorMessage;
        private string validationErrorTitle;

        /// <summary>
        /// Every text below starts from SetDefaultTexts and can be replaced after construction;
        /// handlers read the current value at the moment a dialog is shown.
        /// </summary>
        public string NetworkErrorTitle { get => networkErrorTitle; set => networkErrorTitle = value; }
        public string UnknownErrorMessage { get => unknownErrorMessage; set => unknownErrorMessage = value; }
        public string NetworkErrorMessage { get => networkErrorMessage; set => networkErrorMessage = value; }
        public string DatabaseErrorMessage { get => databaseErrorMessage; set => databaseErrorMessage = value; }
        public string NetworkNotAvailableTitle { get => networkNotAvailableTitle; set => networkNotAvailableTitle = value; }
        public string NetworkNotAvailableMessage { get => networkNotAvailableMessage; set => networkNotAvailableMessage = value; }
        public string AuthenticationErrorTitle { get => authenticationErrorTitle; set => authenticationErrorTitle = value; }
        public string AuthenticationErrorMessage { get => authenticationErrorMessage; set => authenticationErrorMessage = value; }
        public string ValidationErrorTitle { get => validationErrorTitle; set => validationErrorTitle = value; }
        public string BluetoothErrorTitle { get; set; }
        public string BluetoothErrorMessage { get; set; }
        public string ServerErrorMessage { get; set; }
        public string ServerUnavailableTitle { get; set; }
        public string InternalServerErrorTitle { get; set; }
        public string InternalServerErrorMessage { get; set; }

        /// <summary>
        /// Gives subclasses the manager currently subscribed to; it changes when SetManager is
        /// called.
        /// </summary>
        protected IManager Manager => manager;

        private IManager manager;
        /// <summary>
        /// May be null: busy and progress calls are then skipped, and dialogs are shown without the
        /// IsActive check.
        /// </summary>
        private IBackgroundPage page;
        private bool finishAfterError;
        /// <summary>
        /// Records whether the constructor turned the busy indicator on, so Dispose only turns off
        /// what this instance started.
        /// </summary>
        private bool backgroundWorkingStarted;
        private bool showDialogAfterError;
        /// <summary>
        /// Network dialogs need both this flag and showDialogAfterError.
        /// </summary>
        private bool showDialogAfterNetworkError;
        public abstract IManagerAssistantFactory CreateFactoryInstance();

        /// <summary>
        /// Called only from the send button of a send-error dialog, with the exception that
        /// produced that dialog.
        /// </summary>
        protected abstract void SendReport(Exception ex);

        /// <summary>
        /// Receives every logged-out event directly, whatever the dialog flags are, and without a
        /// progress reset.
        /// </summary>
        protected abstract void HandleLoggedOut(UserLoggedOutException e);

        /// <summary>
        /// Texts are set before events are registered, so they exist by the time any handler runs,
        /// and the busy flag is recorded before the indicator is shown. SetDefaultTexts and
        /// RegisterEvents are virtual, so overrides run before the derived constructor's body.
        /// </summary>
        public AbsManagerAssistant(IBackgroundPage page, IManager manager, string loadingText, bool startPageBackgroundWorking = true, bool finishAfterError = false, bool showDialogAfterError = true, bool showDialogAfterNetworkError = true)
        {
            this.manager = manager;
            this.finishAfterError = finishAfterError;
            this.showDialogAfterError = showDialogAfterError;
            this.showDialogAfterNetworkError = showDialogAfterNetworkError;
            this.page = page;
            SetDefaultTexts();
            RegisterEvents();
            this.backgroundWorkingStarted = startPageBackgroundWorking;
            if (startPageBackgroundWorking)
            {

                this.page?.SetBackgroundWorking(true, loadingText);
            }
        }

        /// <summary>
        /// Fills every title and message from the data resources; an override can call this base
        /// version and then replace selected texts.
        /// </summary>
        protected virtual void SetDefaultTexts()
        {
            AuthenticationErrorMessage = nameof(Assistant_AuthenticationErrorMessage).LocalizeDataResx();
            AuthenticationErrorTitle = nameof(Assistant_AuthenticationErrorTitle).LocalizeDataResx();
            BluetoothErrorMessage = nameof(Assistant_BluetoothErrorMessage).LocalizeDataResx();
            BluetoothErrorTitle = nameof(Assistant_BluetoothErrorTitle).LocalizeDataResx();
            DatabaseErrorMessage = nameof(Assistant_DatabaseErrorMessage).LocalizeDataResx();
            NetworkErrorTitle = nameof(Assistant_NetworkNotAvailableTitle).LocalizeDataResx();
            NetworkErrorMessage = nameof(Assistant_NetworkErrorMessage).LocalizeDataResx();
            NetworkNotAvailableMessage = nameof(Assistant_NetworkNotAvailableMessage).LocalizeDataResx();
            NetworkNotAvailableTitle = nameof(Assistant_NetworkNotAvailableTitle).LocalizeDataResx();
            UnknownErrorMessage = nameof(Assistant_UnknownErrorMessage).LocalizeDataResx();
            ValidationErrorTitle = nameof(Assistant_ValidationErrorTitle).LocalizeDataResx();
            ServerErrorMessage = "Assistant_ServerErrorMessage".LocalizeDataResx();
            ServerUnavailableTitle = "Assistant_ServerUnavailableMessage".LocalizeDataResx();
            InternalServerErrorMessage = "Assistant_InternalServerErrorMessage".LocalizeDataResx();
            InternalServerErrorTitle = "Assistant_InternalServerErrorTitle".LocalizeDataResx();
        }

        /// <summary>
        /// Unsubscribes first, so the manager stops reaching this instance's handlers. It then
        /// clears the busy indicator with an empty text, but only if the constructor set it.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterEvents();
            if (backgroundWorkingStarted)
            {
                page?.SetBackgroundWorking(false, "");
            }
        }

        /// <summary>
        /// Does nothing for a null manager. Each handler added here must also be removed in
        /// UnregisterEvents, or the manager keeps a reference to this instance and calls it after
        /// disposal.
        /// </summary>
        protected virtual void RegisterEvents()
        {
            if (manager != null)
            {
                manager.AuthenticationError += Manager_AuthenticationError;
                manager.BluetoothCommunicationFailed += Manager_BluetoothCommunicationFailed;
                manager.DatabaseError += Manager_DatabaseError;
                manager.NetworkError += Manager_NetworkError;
                manager.NetworkNotAvailable += Manager_NetworkNotAvailable;
                manager.UnknowError += Manager_UnknowError;
                manager.ValidationFailed += Manager_ValidationFailed;
                manager.ServerError += Manager_ServerError;
                manager.ServerUnavailableError += Manager_ServerUnavailableError;
                manager.InternalServerError += Manager_InternalServerError;
                manager.ValidationError += Manager_ValidationError;
                manager.WarningError += Manager_WarningError;
                manager.UserLoggedOutError += Manager_UserLoggedOutError;
            }
        }

        protected virtual void UnregisterEvents()
        {
            if (manager != null)
            {
                manager.AuthenticationError -= Manager_AuthenticationError;
                manager.BluetoothCommunicationFailed -= Manager_BluetoothCommunicationFailed;
                manager.DatabaseError -= Manager_DatabaseError;
                manager.NetworkError -= Manager_NetworkError;
                manager.NetworkNotAvailable -= Manager_NetworkNotAvailable;
                manager.UnknowError -= Manager_UnknowError;
                manager.ValidationFailed -= Manager_ValidationFailed;
                manager.ServerError -= Manager_ServerError;
                manager.ServerUnavailableError -= Manager_ServerUnavailableError;
                manager.InternalServerError -= Manager_InternalServerError;
                manager.ValidationError -= Manager_ValidationError;
                manager.WarningError -= Manager_WarningError;
                manager.UserLoggedOutError -= Manager_UserLoggedOutError;
            }
        }

        /// <summary>
        /// The base version shows the exception message unchanged in the ValidationFailed dialog.
        /// </summary>
        protected virtual string CreateValidationMessage(Exception e)
        {
            return e.Message;
        }

        protected virtual void ParseServiceUnavailable(string response, out string title, out string message)
        {
            // Singleline lets the dot cross newlines, and IgnoreCase also accepts <BODY>; the
            // greedy group runs to the last </body>. Without a match, the whole response is kept.
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            var reBody = new Regex("<body>(?<theBody>.*)</body>", options);
            Match m = reBody.Match(response);

            if (m.Success)
            {
                response = m.Groups["theBody"].Value;
            }
            response = response.StripHtml();
            // Splitting on '\n' alone leaves '\r' at line ends, which Trim then removes along with
            // spaces; blank lines are dropped.
            string[] linesTemp = response.Split('\n');
            List<string> lines = new List<string>(linesTemp.Length);
            for (int i = 0; i < linesTemp.Length; ++i)
            {
                string line = linesTemp[i].Trim();
                if (!string.IsNullOrWhiteSpace(line))
                {
                    lines.Add(line);
                }
            }

            // Example: stripped lines 'Maintenance', '' and ' Back soon ' become ['Maintenance',
            // 'Back soon'], giving the title 'Maintenance' and the message 'Back soon'. A single
            // line becomes the message under ServerUnavailableTitle, and no lines at all give an
            // empty message.
            int start = 0;
            if (lines.Count > 1)
            {
                title = lines[start++];
            }
            else
            {
                title = ServerUnavailableTitle;
            }

            // Joins the lines that follow the title, from index start onward, with CRLF.
            message = string.Join("\r\n", lines.ToArray(), start, lines.Count - start);
        }

        /// <summary>
        /// Builds one text per validation. A localized text counts as found only when
        /// LocalizeValidation returns something other than its key, which the base version never
        /// does. Example: key 'Err_Name' mapped to 'Name is required' adds that text; if it is
        /// unmapped and DisplayName is 'Name', 'Name' is added; if it is unmapped and has no
        /// DisplayName, 'Err_Name' is added. Without a key, DisplayName is added as it is, even
        /// when empty.
        /// </summary>
        protected virtual List<string> LocalizeValidationException(ValidationException e)
        {
            List<string> messages = new List<string>();
            foreach (var validate in e.Validations)
            {
                if (!string.IsNullOrEmpty(validate.ResourceName))
                {
                    string validationText = LocalizeValidation(validate.ResourceName);
                    if (validationText != validate.ResourceName)
                    {
                        messages.Add(validationText);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(validate.DisplayName))
                        {
                            messages.Add(validationText);
                        }
                        else
                        {
                            messages.Add(validate.DisplayName);
                        }
                    }
                }
                else
                {
                    messages.Add(validate.DisplayName);
                }
            }
            return messages;
        }

        /// <summary>
        /// Hook for subclasses; returning the key unchanged tells LocalizeValidationException that
        /// no translation was found.
        /// </summary>
        protected virtual string LocalizeValidation(string resourceKey)
        {
            return resourceKey;
        }

        /// <summary>
        /// Used for warning titles when TitleResource is set; like the message hook below, the base
        /// version returns the key itself.
        /// </summary>
        protected virtual string LocalizeWarningTitle(string resourceKey)
        {
            return resourceKey;
        }

        protected virtual string LocalizeWarningMessage(string resourceKey)
        {
            return resourceKey;
        }

        /// <summary>
        /// Unregisters from the old manager before the swap, so its events no longer reach this
        /// instance; the null checks in both methods allow null on either side.
        /// </summary>
        public void SetManager(IManager manager)
        {
            UnregisterEvents();
            this.manager = manager;
            RegisterEvents();
        }

        /// <summary>
        /// Shows the network-not-available dialog on demand; the handler ignores its null sender
        /// and arguments.
        /// </summary>
        public void ShowNetworkError()
        {
            Manager_NetworkNotAvailable(null, null);
        }

        /// <summary>
        /// Shows the send-error dialog for ex; ex must not be null, because its Message is read.
        /// </summary>
        public void ShowUnknownError(Exception ex)
        {
            Manager_UnknowError(ex);
        }

        /// <summary>
        /// Runs when any dialog is dismissed and when a send-error dialog is declined. With
        /// finishAfterError set it closes the page first, then notifies listeners.
        /// </summary>
        private void NotSendError(object sender, EventArgs e)
        {
            if (finishAfterError)
            {
                ClosePageAfterErrorDialog();
            }
            OnErrorMessageClosed();
        }

        /// <summary>
        /// The page is told before the external ErrorMessageClosed subscribers.
        /// </summary>
        private void OnErrorMessageClosed()
        {
            if (page is IErrorDialogListener listener)
            {
                listener.OnErrorDialogClosed();
            }

            ErrorMessageClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Overridable, so a subclass can leave the page differently; the base version does nothing
        /// when page is null.
        /// </summary>
        protected virtual void ClosePageAfterErrorDialog()
        {
            page?.ClosePage();
        }

        /// <summary>
        /// Example: startMessage 'Database error' with ex.Message 'disk full' gives 'Database error
        /// (disk full)'; an empty message gives just 'Database error'.
        /// </summary>
        private string GetErrorMessage(Exception ex, string startMessage)
        {
            if (string.IsNullOrEmpty(ex.Message))
            {
                return startMessage;
            }
            return $"{startMessage} ({ex.Message})";
        }

        private void ResetAllProgressReports()
        {
            page?.ResetAllProgressReport();
        }

        /// <summary>
        /// Shared handler pattern: reset progress, then show a dialog only if dialogs are enabled
        /// and the page is null or active. Otherwise the error produces no dialog.
        /// </summary>
        private void Manager_ValidationFailed(object sender, Exception e)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, ValidationErrorTitle, CreateValidationMessage(e));
                }
            }
        }

        private void Manager_AuthenticationError(Exception ex)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, AuthenticationErrorTitle, AuthenticationErrorMessage);
                }
            }
        }

        /// <summary>
        /// Needs both showDialogAfterError and showDialogAfterNetworkError.
        /// </summary>
        private void Manager_NetworkNotAvailable(object sender, EventArgs e)
        {
            ResetAllProgressReports();
            if (showDialogAfterError && showDialogAfterNetworkError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, NetworkNotAvailableTitle, NetworkNotAvailableMessage);
                }
            }
        }

        /// <summary>
        /// Virtual, unlike the other handlers, so subclasses can change how Bluetooth failures are
        /// handled.
        /// </summary>
        protected virtual void Manager_BluetoothCommunicationFailed(object sender, BluetoothException e)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, BluetoothErrorTitle, BluetoothErrorMessage);
                }
            }
        }


        /// <summary>
        /// Send-error dialog: the send button only calls SendReport with the captured exception, so
        /// on that path the page is not closed and ErrorMessageClosed is not raised.
        /// </summary>
        private void Manager_UnknowError(Exception ex)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Controls.Dialogs.StandardDialogs.ShowSendErrorDialog((sender, e) => SendReport(ex), NotSendError, GetErrorMessage(ex, UnknownErrorMessage), true);
                }
            }
        }

        /// <summary>
        /// Same as the unknown-error case, but suppressed when network dialogs are disabled.
        /// </summary>
        private void Manager_NetworkError(Exception ex)
        {
            ResetAllProgressReports();
            if (showDialogAfterError && showDialogAfterNetworkError)
            {
                if (page == null || page.IsActive)
                {
                    Controls.Dialogs.StandardDialogs.ShowSendErrorDialog((sender, e) => SendReport(ex), NotSendError, GetErrorMessage(ex, NetworkErrorMessage), true);
                }
            }
        }

        private void Manager_DatabaseError(Exception ex)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Controls.Dialogs.StandardDialogs.ShowSendErrorDialog((sender, e) => SendReport(ex), NotSendError, GetErrorMessage(ex, DatabaseErrorMessage), true);
                }
            }
        }

        /// <summary>
        /// Appends the exception's Content after ServerErrorMessage: text 'X' with content 'Y'
        /// gives 'X : Y'.
        /// </summary>
        private void Manager_ServerError(object sender, Tools.Nullable.BadContentFormatException ex)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Controls.Dialogs.StandardDialogs.ShowSendErrorDialog((s, e) => SendReport(ex), NotSendError, $"{ServerErrorMessage} : {ex.Content}", true);
                }
            }
        }

        private void Manager_ServerUnavailableError(object sender, ServiceUnavailableException e)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    // The title falls back to ServerUnavailableTitle when the parse yields an
                    // empty one, which an overriding parser can do.
                    ParseServiceUnavailable(e.Message, out var title, out var message);
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, string.IsNullOrEmpty(title) ? ServerUnavailableTitle : title, message);
                }
            }
        }

        private void Manager_InternalServerError(object sender, InternalServerErrorException e)
        {
            ResetAllProgressReports();
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, InternalServerErrorTitle, InternalServerErrorMessage);
                }
            }
        }

        /// <summary>
        /// The texts are built before the flag checks, so LocalizeValidationException runs even
        /// when no dialog is shown; they are joined one per line.
        /// </summary>
        private void Manager_ValidationError(object sender, ValidationException e)
        {
            List<string> messages = LocalizeValidationException(e);
            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, ValidationErrorTitle, string.Join("\n", messages));
                }
            }
        }

        /// <summary>
        /// Resource names take precedence over plain texts: a non-empty DisplayNameResource or
        /// TitleResource goes through the localize hooks, otherwise DisplayName or Title is used as
        /// it is.
        /// </summary>
        private void Manager_WarningError(object sender, WarningException e)
        {
            string message = null;
            if (!string.IsNullOrEmpty(e.Warning.DisplayNameResource))
            {
                message = LocalizeWarningMessage(e.Warning.DisplayNameResource);
            }
            else
            {
                message = e.Warning.DisplayName;
            }

            string title = null;
            if (!string.IsNullOrEmpty(e.Warning.TitleResource))
            {
                title = LocalizeWarningTitle(e.Warning.TitleResource);
            }
            else
            {
                title = e.Warning.Title;
            }

            if (showDialogAfterError)
            {
                if (page == null || page.IsActive)
                {
                    Device.Device.Instance.Dialogs.ShowErrorDialog(NotSendError, title, message);
                }
            }
        }

        /// <summary>
        /// Handed straight to the subclass.
        /// </summary>
        private void Manager_UserLoggedOutError(object sender, UserLoggedOutException e)
        {
            HandleLoggedOut(e);
        }
    }
}
