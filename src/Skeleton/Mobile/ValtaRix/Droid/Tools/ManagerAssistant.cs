/*
 * Specialises the framework's report manager assistant with this app's ErrorReportActivity as its
 * type argument. Both constructors only forward to the base. One takes the loading text as a
 * string. The other takes an Android string resource id, which it resolves through the activity's
 * resources.
 */
using System.Text;
using Android.App;
using Skeleton.Mobile.Framework.Controls;
using Skeleton.Mobile.Framework.Controls.Assistant;
using Skeleton.Mobile.Framework.Data.Manager;
using Skeleton.Mobile.ValtaRix;
using Skeleton.Mobile.ValtaRix.Droid;
using Skeleton.Mobile.ValtaRix.Droid.Tools;
using Skeleton.Mobile.Framework.Controls.Droid;
using Skeleton.Mobile.Framework.Data.Models.Exceptions;

namespace Skeleton.Mobile.ValtaRix.Droid.Tools
{
    class ManagerAssistant : global::Skeleton.Mobile.Framework.Error.Droid.Tools.AbsReportManagerAssistant<ErrorReportActivity>
    {
        public ManagerAssistant(Activity activity, AbsManager manager, string loadingText, bool startPageBackgroundWorking = true, bool finishAfterError = false, bool showDialogAfterError = true, bool showDialogAfterNetworkError = true) 
            : base(activity, manager, loadingText, startPageBackgroundWorking, finishAfterError, showDialogAfterError, showDialogAfterNetworkError) { }

        /// <summary>
        /// The resource-id overload resolves the text at construction and does not pass the two
        /// dialog flags, so the base constructor's own defaults apply to them.
        /// </summary>
        public ManagerAssistant(Activity activity, AbsManager manager, int loadingText, bool startPageBackgroundWorking = true, bool finishAfterError = false)
            : base(activity, manager, activity.Resources.GetString(loadingText), startPageBackgroundWorking, finishAfterError) { }

        #region IManagerAssistant Members

        public override IManagerAssistantFactory CreateFactoryInstance()
        {
            return null;
        }

        #endregion

        protected override void HandleLoggedOut(UserLoggedOutException e)
        {
        }
    }
}
