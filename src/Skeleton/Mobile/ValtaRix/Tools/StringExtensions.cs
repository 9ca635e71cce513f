/*
 * Resolves a key against this assembly's AppResources strings through the device language manager,
 * as ConfigurationFactory does for its settings.
 */
using System.Reflection;
using Skeleton.Mobile.Framework.Device;

namespace Skeleton.Mobile.ValtaRix.Tools
{
	public static class StringExtensions
	{
		public static string LocalizeResx(this string key)
		{
			return Device.Instance.LanguageManager.LocaliceResx(key, typeof(StringExtensions).GetTypeInfo().Assembly, typeof(Resources.AppResources).FullName);
		}
	}
}
