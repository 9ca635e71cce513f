/*
 * The message is the warning's DisplayName; a null warning gives a null message instead of
 * throwing.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class WarningException : Exception
    {
        public WarningException(Warning warning) : base(warning?.DisplayName)
        {
            this.Warning = warning;
        }

        public Warning Warning { get; }
    }
}
