/*
 * AbsManager routes this to ServerUnavailableError; the message may be null.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class ServiceUnavailableException : Exception
    {
        public ServiceUnavailableException(string message = null) : base(message)
        {
        }
    }
}
