/*
 * One failed check; its DisplayName becomes one line of ValidationException's message.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class Validation
    {
        public string ResourceName { get; set; }

        public string DisplayName { get; set; }
    }
}
