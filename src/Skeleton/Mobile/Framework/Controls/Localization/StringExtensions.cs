/*
 * Older helper that looks up a key in this assembly's control resources. It is marked obsolete
 * with the error flag set, so any call is rejected at build time; the attribute's message names
 * LocalizeDataResx.
 */
using System;
using System.Reflection;
using Skeleton.Mobile.Framework.Device;


namespace Skeleton.Mobile.Framework.Controls.Localization {
	public static class StringExtensions {

        [Obsolete("Místo této metody použít metodu Skeleton.Mobile.Framework.Data.Localization.LocalizeDataResx()", true)]
        public static string LocalizeControlsResx( this string key ) {
            return Device.Device.Instance.LanguageManager.LocaliceResx( key, typeof( StringExtensions ).GetTypeInfo().Assembly, "Skeleton.Mobile.Framework.Controls.Resources.AppResources" );
        }
    }
}
