/*
 * Empty abstract base; the device lazily creates one and exposes it as InAppFileManager.
 */
namespace Skeleton.Mobile.Framework.Device.Files
{
    public abstract class AbsInAppFileManager
    {
    }
}
