/*
 * Lets the user pick which application entry the app runs against, or skips the choice when one is
 * already stored. OnCreate loads the list through ApplicationManager, and if a current application
 * exists it forwards straight to MainActivity. The list names then fill a spinner. The confirm
 * button is wired only while the activity is resumed; it stores the chosen Id as current and opens
 * MainActivity, passing along this activity's intent extras.
 */
using Android.App;
using Android.OS;
using Skeleton.Mobile.ValtaRix;
using System.Collections.Generic;
using Xamarin.Essentials;
using Skeleton.Mobile.ValtaRix.Models;
using Android.Widget;
using Skeleton.Mobile.ValtaRix.Droid.Tools;
using Skeleton.Mobile.ValtaRix.Managers;
using System.Runtime;
using Android.Content;

namespace Skeleton.Mobile.ValtaRix.Droid
{
    /// <summary>
    /// MainLauncher makes this the entry activity, so every cold start goes through the application
    /// check before MainActivity.
    /// </summary>
    [Activity(Label = "AppChooserActivity", MainLauncher = true)]
    public class AppChooserActivity : Android.App.Activity
    {
        /// <summary>
        /// Loaded once in OnCreate. Spinner positions index into it directly, so its order must
        /// match the adapter items.
        /// </summary>
        List<ApplicationModel> ApplicationsList;
        Spinner AppSpinner;
        Button ConfirmButton;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var appManager = new ApplicationManager();
             
            using (new ManagerAssistant(this, appManager, "", true, false, true, true))
            {
                ApplicationsList = await appManager.GetApplicationList();
                // A non-null current application means a choice was already stored, so the picker
                // is skipped by forwarding to MainActivity.
                ApplicationModel currentApplication = ApplicationManager.GetCurrentApplication;
                if (currentApplication != null)
                {
                    CreateMainActivity();
                }
            }

            // OnCreate is async void, so this layout is only set after GetApplicationList
            // completes.
            SetContentView(Resource.Layout.App_chooser_layout);
            AppSpinner = FindViewById<Spinner>(Resource.Id.AppSpinner);
            // Spinner position i shows ApplicationsList[i].Name, which lets the click handler map
            // SelectedItemPosition back to an entry.
            string[] items = new string[ApplicationsList.Count];
             
            for (int i = 0; i < ApplicationsList.Count; i++)
            {
                items[i] = ApplicationsList[i].Name;
            }

            ArrayAdapter adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, items); 
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            AppSpinner.Adapter = adapter;

            ConfirmButton = FindViewById<Button>(Resource.Id.ConfirmButton);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribed here and removed in OnPause, so the handler is attached at most once even
            // after repeated pause and resume cycles.
            ConfirmButton.Click += ConfirmButtonClick_Execute;
        }

        void ConfirmButtonClick_Execute(object obj, System.EventArgs args)
        {
            // Each entry whose Id equals the selected entry's Id is stored as current and opens
            // MainActivity, so matching is by Id rather than by position.
            for (int i = 0; i < ApplicationsList.Count; i++)
            {
                if (ApplicationsList[i].Id == ApplicationsList[AppSpinner.SelectedItemPosition].Id)
                {
                    ApplicationManager applicationManager = new ApplicationManager();

                    using (new ManagerAssistant(this, applicationManager, "", true, false, true, true))
                    {
                        applicationManager.SetCurrentApplication(ApplicationsList[i].Id);
                        CreateMainActivity();
                    }
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            ConfirmButton.Click -= ConfirmButtonClick_Execute;
        }

        /// <summary>
        /// Copying the extras keeps values such as a notification url available to MainActivity,
        /// and Finish drops the chooser from the back stack so back from MainActivity does not
        /// return here.
        /// </summary>
        private void CreateMainActivity() {
            var newIntent = new Intent(this, typeof(MainActivity));
            newIntent.PutExtras(Intent);
            StartActivity(newIntent);
            Finish();
        }
    }
}
