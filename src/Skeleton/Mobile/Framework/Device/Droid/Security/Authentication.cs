/*
 * Android authentication with no members of its own; created without a context.
 */
using Skeleton.Mobile.Framework.Device.Security;

namespace Skeleton.Mobile.Framework.Device.Droid.Security
{
    public class Authentication : AbsAuthentication
    {
    }
}
