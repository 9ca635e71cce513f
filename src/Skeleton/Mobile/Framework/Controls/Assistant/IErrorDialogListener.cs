/*
 * Implemented by a page that needs to know when an assistant's error dialog closes.
 */
namespace Skeleton.Mobile.Framework.Controls.Assistant
{
    public interface IErrorDialogListener
    {
        void OnErrorDialogClosed();
    }
}
