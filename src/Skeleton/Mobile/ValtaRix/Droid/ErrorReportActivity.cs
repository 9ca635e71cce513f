/*
 * Declares the app's concrete error report screen as an Android activity; all behavior comes from
 * ErrorReportToolbarActivity, and OnCreate only defers to the base class.
 */
using Android.App;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Skeleton.Mobile.Framework.Error.Droid.ErrorReport;
using Skeleton.Mobile.ValtaRix;
using Skeleton.Mobile.ValtaRix.Droid;

namespace Skeleton.Mobile.ValtaRix.Droid
{
    [Activity(Label = "ErrorReportActivity")]
    public class ErrorReportActivity : ErrorReportToolbarActivity<ErrorReportActivity>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
