/*
 * Title and display text of a warning, each with a companion resource property; WarningException
 * uses DisplayName.
 */
using System;

namespace Skeleton.Mobile.Framework.Data.Models.Exceptions
{
    public class Warning
    {
        public string Title { get; set; }

        public string TitleResource { get; set; }

        public string DisplayName { get; set; }

        public string DisplayNameResource { get; set; }
    }
}
