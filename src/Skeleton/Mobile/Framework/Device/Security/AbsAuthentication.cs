/*
 * Empty abstract base; the device lazily creates one and exposes it as Authentication.
 */
namespace Skeleton.Mobile.Framework.Device.Security
{
    public abstract class AbsAuthentication
    {
    }
}
