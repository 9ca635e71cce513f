/*
 * Holds one compile-time flag, IsUniversal, fixed to false.
 */
namespace Skeleton.Mobile.ValtaRix.Configuration
{
	public class ValtaRixConfiguration
	{
		public const bool IsUniversal = false;
	}
}
