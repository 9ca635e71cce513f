/*
 * Toast duration; ShowToast uses Long unless told otherwise.
 */
namespace Skeleton.Mobile.Framework.Device.Tools
{
    public enum Length
    {
        Short,
        Long
    }
}
