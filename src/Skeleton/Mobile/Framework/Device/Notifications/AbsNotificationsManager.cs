/*
 * Empty abstract base; the device lazily creates one and exposes it as NotificationsManager.
 */
namespace Skeleton.Mobile.Framework.Device.Notifications
{
    public abstract class AbsNotificationsManager
    {
    }
}
