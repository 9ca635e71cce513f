/*
 * JSON request whose Text is shown in a short toast.
 */
namespace Skeleton.Mobile.ValtaRix.JSAPI.Models
{
	internal class ToastData
	{
		public string Text { get; set; }
	}
}
