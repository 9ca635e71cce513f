/*
 * Keeps the failed checks and joins their display names with line breaks, so entries Name and
 * Email give Name, a break, then Email.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class ValidationException : Exception
    {
        public ValidationException(List<Validation> validations) : base(string.Join("\n", validations.Select(v => v.DisplayName)))
        {
            this.Validations = validations;
        }

        public List<Validation> Validations { get; }
    }
}
