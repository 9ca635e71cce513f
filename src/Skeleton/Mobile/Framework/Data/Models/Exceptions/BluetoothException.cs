/*
 * AbsManager routes this to BluetoothCommunicationFailed; the message may be null.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class BluetoothException : Exception
    {
        public BluetoothException(string message = null) : base(message)
        {
        }
    }
}
