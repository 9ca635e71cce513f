/*
 * Dialog outcomes; PositiveButton and NegativeButton are aliases equal to Yes and No.
 */
namespace Skeleton.Mobile.Framework.Device.Tools
{
    public enum DialogResult
    {
        Yes,
        No,
        Cancel,
        PositiveButton = Yes,
        NegativeButton = No
    }
}
