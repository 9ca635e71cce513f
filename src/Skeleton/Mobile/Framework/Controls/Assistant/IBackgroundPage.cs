/*
 * Page contract the assistant uses for busy state, progress reset, closing and active checks.
 */
namespace Skeleton.Mobile.Framework.Controls.Assistant
{
    public interface IBackgroundPage
    {
        void SetBackgroundWorking(bool isInBackgroundWorking, string loadingText = "");

        void ResetAllProgressReport();

        void ClosePage();

        bool IsActive { get; }

    }
}
