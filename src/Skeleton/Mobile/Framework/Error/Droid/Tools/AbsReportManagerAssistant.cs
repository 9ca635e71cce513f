/*
 * Manager assistant that reports an exception by opening the error report screen T. It stores the
 * Activity it was built with. It also passes that same object to the base as an IBackgroundPage,
 * which is null when the activity doesn't implement it, because the cast uses as. SendReport puts
 * ex.ToString() under ExceptionKey in an Intent for T and starts it from the stored activity.
 */
using System;
using Android.App;
using Android.Content;
using Skeleton.Mobile.Framework.Controls.Assistant;
using Skeleton.Mobile.Framework.Data.Manager;
using Skeleton.Mobile.Framework.Error.Droid.ErrorReport;

namespace Skeleton.Mobile.Framework.Error.Droid.Tools
{
    public abstract class AbsReportManagerAssistant<T> : AbsManagerAssistant where T : ErrorReportToolbarActivity<T>
    {
        protected Activity Activity { get; }

        protected AbsReportManagerAssistant(Activity activity, AbsManager manager, string loadingText, bool startPageBackgroundWorking = true, bool finishAfterError = false, bool showDialogAfterError = true, bool showDialogAfterNetworkError = true)
            : base(activity as IBackgroundPage, manager, loadingText, startPageBackgroundWorking, finishAfterError, showDialogAfterError, showDialogAfterNetworkError)
        {
            this.Activity = activity;
        }

        protected override void SendReport(Exception ex)
        {
            var intent = new Intent(this.Activity, typeof(T));
            intent.PutExtra(ErrorReportToolbarActivity<T>.ExceptionKey, ex.ToString());
            this.Activity.StartActivity(intent);
        }
    }
}
