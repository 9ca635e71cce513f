/*
 * Gives callers access to the application list and the current application held by
 * ConfigurationFactory. Failures are reported through the AbsManager handlers and give null or
 * false.
 */
using Skeleton.Mobile.Framework.Data.Manager;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Skeleton.Mobile.Framework.Error.Log;
using Skeleton.Mobile.ValtaRix.Configuration;
using Skeleton.Mobile.ValtaRix.Models;

namespace Skeleton.Mobile.ValtaRix.Managers
{
	public class ApplicationManager : AbsManager
	{
		public async Task<List<ApplicationModel>> GetApplicationList()
		{
			try
			{
				return ConfigurationFactory.ApplicationList;
			}
			catch (Exception e)
			{
				await HandleException(e, true);
			}
			return null;
		}

		/// <summary>
		/// Static, so code without a manager instance, such as UserWebRepository, can read the
		/// current target.
		/// </summary>
		public static ApplicationModel GetCurrentApplication
		{
			get => ConfigurationFactory.CurrentApplication;
		}

		/// <summary>
		/// Sets the first model whose Id matches and returns true; an unknown id such as 5 returns
		/// false.
		/// </summary>
		public bool SetCurrentApplication(int id)
		{
			try
			{
				foreach (ApplicationModel model in ConfigurationFactory.ApplicationList)
				{
					if (model.Id == id)
					{
						ConfigurationFactory.CurrentApplication = model;
						return true;
					}
				}
			}
			catch (Exception e)
			{
				StartHandleException(e, true);
			}
			return false;
		}
	}
}
