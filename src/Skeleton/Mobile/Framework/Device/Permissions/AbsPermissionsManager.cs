/*
 * Empty abstract base; the device lazily creates one and exposes it as PermissionsManager.
 */
namespace Skeleton.Mobile.Framework.Device.Permissions
{
    public abstract class AbsPermissionsManager
    {
    }
}
