/*
 * JSON request carrying the token passed to the login and logout events.
 */
namespace Skeleton.Mobile.ValtaRix.JSAPI.Models
{
	internal class TokenData
	{
		public string Token { get; set; }
	}
}
