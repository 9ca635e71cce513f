/*
 * Holds extra host names that URL checks accept besides the login page host; the list starts
 * empty.
 */
using System.Collections.Generic;

namespace Skeleton.Mobile.ValtaRix.Configuration
{
	class AllowedUrls
	{
		static List<string> allowedUrlsList = new List<string>()
		{
		};

		public static List<string> AllowedUrlsList => allowedUrlsList;
	}
}
