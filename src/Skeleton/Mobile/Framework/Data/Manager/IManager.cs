/*
 * Error events a data manager exposes, one per kind of failure, implemented by AbsManager. The
 * Action events pass only the exception, the EventHandler events also pass the raising manager as
 * sender, and NetworkNotAvailable carries no exception.
 */
using System;
using Skeleton.Mobile.Framework.Data.Models.Exceptions;
using Skeleton.Mobile.Framework.Tools.Nullable;

namespace Skeleton.Mobile.Framework.Data.Manager
{
    public interface IManager
    {
        event Action<Exception> AuthenticationError;

        event Action<Exception> DatabaseError;

        event Action<Exception> NetworkError;

        event Action<Exception> UnknowError;

        event EventHandler NetworkNotAvailable;

        event EventHandler<Exception> ValidationFailed;

        event EventHandler<BluetoothException> BluetoothCommunicationFailed;

        event EventHandler<BadContentFormatException> ServerError;

        event EventHandler<ServiceUnavailableException> ServerUnavailableError;

        event EventHandler<InternalServerErrorException> InternalServerError;

        event EventHandler<ValidationException> ValidationError;

        event EventHandler<WarningException> WarningError;

        event EventHandler<UserLoggedOutException> UserLoggedOutError;
    }
}
