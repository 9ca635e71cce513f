/*
 * Holds a notification URL; UrlKey is the field name "url".
 */
namespace Skeleton.Mobile.ValtaRix.Models
{
	public class PPNotificationData
	{
		public const string UrlKey = "url";
		public string Url { get; set; }
	}
}
