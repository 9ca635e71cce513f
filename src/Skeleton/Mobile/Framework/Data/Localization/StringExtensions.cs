/*
 * Treats the string itself as a key in the AppResources resx of this assembly, resolved through
 * the shared device's language manager, so Device.Instance must be set first.
 */
using System.Reflection;
using Skeleton.Mobile.Framework.Device;

namespace Skeleton.Mobile.Framework.Data.Localization
{
    public static class StringExtensions
    {
        public static string LocalizeDataResx(this string key)
        {
            return Device.Device.Instance.LanguageManager.LocaliceResx(key, typeof(StringExtensions).GetTypeInfo().Assembly, "Skeleton.Mobile.Framework.Data.Resources.AppResources");
        }
    }
}
