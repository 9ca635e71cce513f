/*
 * Dialog request: the *Text fields label the buttons, and PositiveButton and NegativeButton are
 * the strings returned on a press.
 */
namespace Skeleton.Mobile.ValtaRix.JSAPI.Models
{
	internal class ShowDialogData
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string PositiveButtonText { get; set; }
		public string NegativeButtonText { get; set; }
		public string PositiveButton { get; set; }
		public string NegativeButton { get; set; }
	}
}
