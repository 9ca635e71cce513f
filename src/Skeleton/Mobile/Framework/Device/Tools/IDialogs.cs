/*
 * Contract for the platform's dialogs, toasts, action sheets and text sharing, so shared code can
 * call them without knowing the platform. ShowDialog overloads either take EventHandler callbacks
 * for their buttons and return nothing, return a Task<DialogResult> for the caller to await, or
 * just show a message. The two entry dialogs return an EntryDialogResult with the typed text and a
 * Confirmed flag. ShowActionSheet is generic over the action type, which must be a class.
 * buttonTextColor is optional on most calls. The error report screen calls ShareText to hand off
 * its finished report.
 */
using System;
using System.Threading.Tasks;

namespace Skeleton.Mobile.Framework.Device.Tools
{
    public interface IDialogs
    {
        void ShowDialog(string title, string message, string positiveButtonText, string negativeButtonText, EventHandler positiveButton, EventHandler negativeButton, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false);

        Task<DialogResult> ShowDialog(string title, string message, string positiveButtonText, string negativeButtonText, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false);

        void ShowDialog(string title, string message, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false);

        void ShowSendErrorDialog(EventHandler sendButton, EventHandler dontSendButton, string errorDesription);

        void ShowErrorDialog(EventHandler okButton, string title, string message, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false);

        void ShowDialog(string title, string message, EventHandler okButtonClick, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false);

        Task<EntryDialogResult> DisplayDialogWithEntry(string title, string iOSPlaceholder, string message, string cancel, string ok, string defaultText = null, bool outsideCancel = true, KeyboardType keyboard = KeyboardType.Default, System.Drawing.Color? buttonTextColor = null);

        Task<EntryDialogResult> DisplayOutsideClickNotCancelableDialogWithEntry(string title, string iOSPlaceholder, string message, string cancel, string ok, string defaultText = null, System.Drawing.Color? buttonTextColor = null);

        Task<DialogResult> ShowDialog(string title, string message, string positiveButtonText, string negativeButtonText, string cancelButtonText, System.Drawing.Color? buttonTextColor = null, bool isSingleton = false);

        void SetDialogButtonsTextColor(System.Drawing.Color color);

        void ShowToast(string text, Length len = Length.Long);

        Task<T> ShowActionSheet<T>(string title, string cancel, T[] actions) where T : class;

        void ShareText(string textToShare);
    }
}
