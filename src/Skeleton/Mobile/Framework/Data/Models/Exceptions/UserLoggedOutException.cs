/*
 * AbsManager routes this to UserLoggedOutError; the message may be null.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class UserLoggedOutException : Exception
    {
        public UserLoggedOutException(string message = null) : base(message)
        {
        }
    }
}
