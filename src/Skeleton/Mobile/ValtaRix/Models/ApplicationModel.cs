/*
 * One backend target: login page, REST base URL, redirect scheme, and browser colors as hex text
 * like "#ffffff".
 */
namespace Skeleton.Mobile.ValtaRix.Models
{
	public class ApplicationModel
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string LoginPageUrl { get; set; }
		public string RestApiUrl { get; set; }
		public string RedirectUrlScheme { get; set; }
		public string BrowserBackgroundColor { get; set; }
		public string BrowserTextColor { get; set; }
	}
}
