/*
 * JSON request carrying the key and value to store.
 */
namespace Skeleton.Mobile.ValtaRix.JSAPI.Models
{
	internal class SettingsSetData
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
