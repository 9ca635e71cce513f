/*
 * Activity base that registers itself as the ActivityTrackerApplication's current activity
 * whenever it resumes.
 */
using Android.App;
using Skeleton.Mobile.Framework.Device.Droid.Applications;

namespace Skeleton.Mobile.Framework.Controls.Droid.Activities
{
    public class SupportTrackedActivity : Activity
    {
        protected override void OnResume()
        {
            base.OnResume();
            if (this.Application is ActivityTrackerApplication tracker)
            {
                tracker.CurrentActivity = this;
            }
        }

        protected override void OnDestroy()
        {
            // Clears the entry only if no other activity has resumed since, so a newer current
            // activity is kept.
            if (this.Application is ActivityTrackerApplication tracker && tracker.CurrentActivity == this)
            {
                tracker.CurrentActivity = null;
            }
            base.OnDestroy();
        }
    }
}
