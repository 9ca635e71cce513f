/*
 * Keyboard choice for DisplayDialogWithEntry, which defaults to Default.
 */
namespace Skeleton.Mobile.Framework.Device.Tools
{
    public enum KeyboardType
    {
        Default,
        Numeric
    }
}
