/*
 * Abstract sink that takes debug messages one at a time.
 */
namespace Skeleton.Mobile.Framework.Device.Tools
{
    public abstract class AbsDebugLog
    {
        public abstract void AddMessage(string message);
    }
}
