/*
 * Supplies the selectable backend targets and the current one. ApplicationList is a fixed set of
 * three models with Ids 0 to 2. The current application is read from resource strings on each
 * access. Setting it stores the model and saves its Id in device settings.
 */
using Skeleton.Mobile.Framework.Device;
using Skeleton.Mobile.ValtaRix.Models;
using Skeleton.Mobile.ValtaRix.Tools;
using System.Collections.Generic;

namespace Skeleton.Mobile.ValtaRix.Configuration
{
	class ConfigurationFactory
	{
		/// <summary>
		/// Settings key taken from the property name, so it is the literal "CurrentApplication".
		/// </summary>
		const string CurrentApplicationKey = nameof(CurrentApplication);

		/// <summary>
		/// Ids are unique here, so ApplicationManager.SetCurrentApplication matches at most one
		/// entry.
		/// </summary>
		static List<ApplicationModel> applicationList = new List<ApplicationModel>()
		{
			new ApplicationModel(){ Id = 0,
				Name = "Localhost",
				RedirectUrlScheme = "com.valtarix.universal",
				LoginPageUrl = "https://portal.example/qa-demo",
				RestApiUrl = "https://portal.example/qa-demo",
				BrowserBackgroundColor = "#ffffff",
				BrowserTextColor = "#000000"
		},
			new ApplicationModel(){ Id = 1,
				Name = "Test qa-demo",
				RedirectUrlScheme = "com.valtarix.universal",
				LoginPageUrl = "https://test.example/qa-demo",
				RestApiUrl = "https://test.example/qa-demo",
				BrowserBackgroundColor = "#ffffff",
				BrowserTextColor = "#000000"
		},
			new ApplicationModel(){ Id = 2,
				Name = "Test valtarix",
				RedirectUrlScheme = "com.valtarix.universal",
				LoginPageUrl = "https://test.example/main",
				RestApiUrl = "https://test.example/main",
				BrowserBackgroundColor = "#ffffff",
				BrowserTextColor = "#000000"
		}
		};

		public static List<ApplicationModel> ApplicationList => applicationList;

		static ApplicationModel currentApplication;
		public static ApplicationModel CurrentApplication
		{
			// Each read builds a new model with Id 0, whose URLs, scheme and colors come from
			// LocalizeResx lookups.
			get => new ApplicationModel
			{
				Id = 0,
				Name = "ValtaRix",
				RedirectUrlScheme = "redirect_url_scheme".LocalizeResx(),
				LoginPageUrl = "login_page_url".LocalizeResx(),
				RestApiUrl = "rest_api_url".LocalizeResx(),
				BrowserBackgroundColor = "browserBackgroundColor".LocalizeResx(),
				BrowserTextColor = "browserTextColor".LocalizeResx()
			};
			set
			{
				currentApplication = value;
				// Saves the Id as text, such as "2" for the third entry; a null value throws here
				// before anything is saved.
				Device.Instance.Settings.SetVariable(value.Id.ToString(), CurrentApplicationKey);
			}
		}
	}
}
