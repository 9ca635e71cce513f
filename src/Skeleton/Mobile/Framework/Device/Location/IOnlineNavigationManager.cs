/*
 * Empty interface; the device lazily creates an implementation and exposes it as
 * OnlineNavigationManager.
 */
namespace Skeleton.Mobile.Framework.Device.Location
{
    public interface IOnlineNavigationManager
    {
    }
}
