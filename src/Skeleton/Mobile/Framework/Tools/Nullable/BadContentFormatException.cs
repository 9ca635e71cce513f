/*
 * Exception for content in a bad format; it keeps the raw content and repeats it in Message.
 */
using System;

namespace Skeleton.Mobile.Framework.Tools.Nullable
{
    public class BadContentFormatException : Exception
    {
        public BadContentFormatException(string content) : base("Bad content format: " + content)
        {
            this.Content = content;
        }

        public string Content { get; }
    }
}
