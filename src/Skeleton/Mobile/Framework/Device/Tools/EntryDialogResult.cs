/*
 * Outcome of a text-entry dialog: the typed text and whether it was confirmed.
 */
namespace Skeleton.Mobile.Framework.Device.Tools
{
    public class EntryDialogResult
    {
        public string InputText { get; set; }

        public bool Confirmed { get; set; }
    }
}
