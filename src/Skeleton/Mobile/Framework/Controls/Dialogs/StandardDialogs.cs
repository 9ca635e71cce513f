/*
 * Shows the standard send-error dialog with a localized title and buttons. Its body is a localized
 * lead text, then the given error description on a new line. The two handlers are wired to the
 * send and don't-send buttons, and isSingleton is passed through to the device dialog service.
 */
using System;
using Skeleton.Mobile.Framework.Controls.Resources;
using Skeleton.Mobile.Framework.Data.Localization;
using Skeleton.Mobile.Framework.Device;

namespace Skeleton.Mobile.Framework.Controls.Dialogs {
	public static class StandardDialogs {
        public static void ShowSendErrorDialog( EventHandler sendButton, EventHandler dontSendButton, string errorDesription, bool isSingleton ) {
            Device.Device.Instance.Dialogs.ShowDialog( AppResources.SendErrorDialog_Title.LocalizeDataResx(), AppResources.SendErrorDialog_Message.LocalizeDataResx() + " \n " + errorDesription, AppResources.SendErrorDialog_Send.LocalizeDataResx(), AppResources.SendErrorDialog_DontSend.LocalizeDataResx(), sendButton, dontSendButton, isSingleton: isSingleton );
        }
    }
}
