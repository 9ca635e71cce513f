/*
 * AbsManager routes this to InternalServerError; the message may be null.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class InternalServerErrorException : Exception
    {
        public InternalServerErrorException(string message = null) : base(message)
        {
        }
    }
}
