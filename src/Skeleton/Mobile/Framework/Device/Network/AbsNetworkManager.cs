/*
 * Empty abstract base; the device lazily creates one and exposes it as NetworkManager.
 */
namespace Skeleton.Mobile.Framework.Device.Network
{
    public abstract class AbsNetworkManager
    {
    }
}
