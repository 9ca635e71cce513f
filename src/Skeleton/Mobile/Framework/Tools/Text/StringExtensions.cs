/*
 * Removes every <...> tag with a regex and then decodes entities, so an encoded "&lt;b&gt;"
 * survives as the literal text "<b>".
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Skeleton.Mobile.Framework.Tools.Text
{
    public static class StringExtensions
    {
        public static string StripHtml(this string html)
        {

            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
        }
    }
}
