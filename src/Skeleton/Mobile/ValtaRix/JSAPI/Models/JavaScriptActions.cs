/*
 * Action names JavaScript may send; JSAPIFactory keys its handler table with these exact strings,
 * and AllActions builds a new list per read.
 */
using System.Collections.Generic;

namespace Skeleton.Mobile.ValtaRix.JSAPI.Models
{
	public class JavaScriptActions
	{
		public const string ShowDialog = "showDialog";
		public const string ShowToast = "showToast";
		public const string SetSettings = "setSettings";
		public const string GetSettings = "getSettings";
		public const string LoginUser = "loginUser";
		public const string LogoutUser = "logoutUser";
		public static List<string> AllActions => new List<string> { ShowDialog, ShowToast, SetSettings, GetSettings, LoginUser, LogoutUser };
	}
}
