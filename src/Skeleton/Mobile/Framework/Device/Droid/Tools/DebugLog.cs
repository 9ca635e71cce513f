/*
 * Android implementation of AbsDebugLog that discards every message.
 */
using Skeleton.Mobile.Framework.Device.Tools;

namespace Skeleton.Mobile.Framework.Device.Droid.Tools
{
    public class DebugLog : AbsDebugLog
    {
        public override void AddMessage(string message)
        {
        }
    }
}
