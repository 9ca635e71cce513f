using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Skeleton.Mobile.Framework.Tools.Text
{
    public static class StringExtensions
    {
        public static string StripHtml(this string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
        }
    }
}
