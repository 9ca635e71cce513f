/*
 * Request for a stored value; the reply calls the inherited Callback.
 */
using Skeleton.Mobile.ValtaRix.JSAPI.Models.Abstract;

namespace Skeleton.Mobile.ValtaRix.JSAPI.Models
{
	internal class SettingsGetData : CallbackData
	{
		public string Key { get; set; }
	}
}
