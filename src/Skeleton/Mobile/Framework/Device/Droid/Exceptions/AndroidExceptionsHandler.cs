/*
 * Android exceptions handler with no members of its own, returned by the Android device.
 */
using System;
using Skeleton.Mobile.Framework.Device.Exceptions;

namespace Skeleton.Mobile.Framework.Device.Droid.Exceptions
{
    public class AndroidExceptionsHandler : CoreExceptionsHandler
    {
    }
}
