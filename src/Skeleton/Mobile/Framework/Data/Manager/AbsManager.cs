/*
 * Turns a caught exception into an error log record plus one typed event, so UI code can subscribe
 * to each kind of failure separately. Subclasses either await HandleException or call
 * StartHandleException to run it without waiting. Every event is optional: with no subscribers the
 * null-conditional invoke does nothing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Skeleton.Mobile.Framework.Data.Models.Exceptions;
using Skeleton.Mobile.Framework.Error.Log;
using Skeleton.Mobile.Framework.Tools.Nullable;

namespace Skeleton.Mobile.Framework.Data.Manager
{
    public abstract class AbsManager : IManager
    {
        public event Action<Exception> AuthenticationError;

        public event Action<Exception> DatabaseError;

        public event EventHandler NetworkNotAvailable;

        public event EventHandler<Exception> ValidationFailed;

        public event Action<Exception> NetworkError;

        public event Action<Exception> UnknowError;

        public event EventHandler<BluetoothException> BluetoothCommunicationFailed;

        public event EventHandler<BadContentFormatException> ServerError;

        public event EventHandler<ServiceUnavailableException> ServerUnavailableError;

        public event EventHandler<InternalServerErrorException> InternalServerError;

        public event EventHandler<ValidationException> ValidationError;

        public event EventHandler<WarningException> WarningError;

        public event EventHandler<UserLoggedOutException> UserLoggedOutError;

        /// <summary>
        /// Logging is awaited first, so if AddExceptionRecord throws, no event is raised.
        /// </summary>
        protected async Task HandleException(Exception e, bool isCritical)
        {
            await ErrorLog.Instance.AddExceptionRecord(isCritical, e);

            // The first matching case wins and only one event fires. For example, a
            // ServiceUnavailableException raises ServerUnavailableError with this manager as
            // sender, and any type not listed falls through to UnknowError.
            switch (e)
            {
                case BluetoothException ex:
                    this.BluetoothCommunicationFailed?.Invoke(this, ex);
                    break;
                case BadContentFormatException ex:
                    this.ServerError?.Invoke(this, ex);
                    break;
                case ServiceUnavailableException ex:
                    this.ServerUnavailableError?.Invoke(this, ex);
                    break;
                case InternalServerErrorException ex:
                    this.InternalServerError?.Invoke(this, ex);
                    break;
                case ValidationException ex:
                    this.ValidationError?.Invoke(this, ex);
                    break;
                case WarningException ex:
                    this.WarningError?.Invoke(this, ex);
                    break;
                case UserLoggedOutException ex:
                    this.UserLoggedOutError?.Invoke(this, ex);
                    break;
                // Also matches subclasses of HttpRequestException; NetworkError receives only the
                // exception, with no sender.
                case HttpRequestException _:
                    this.NetworkError?.Invoke(e);
                    break;
                default:
                    this.UnknowError?.Invoke(e);
                    break;
            }
        }

        /// <summary>
        /// The task is discarded, so the caller returns at once and any exception from logging or a
        /// handler stays on that task.
        /// </summary>
        protected void StartHandleException(Exception e, bool isCritical)
        {
            _ = this.HandleException(e, isCritical);
        }
    }
}
