/*
 * Empty abstract base for the handler the device exposes as ExceptionsHandler.
 */
using System;

namespace Skeleton.Mobile.Framework.Device.Exceptions
{
    public abstract class CoreExceptionsHandler
    {
    }
}
