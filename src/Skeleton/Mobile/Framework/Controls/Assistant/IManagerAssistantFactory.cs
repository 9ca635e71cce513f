/*
 * Creates assistants for a page and manager, and exposes application-level settings: an
 * application ID, a database name and a connection-cache commit.
 */
using Skeleton.Mobile.Framework.Data.Manager;

namespace Skeleton.Mobile.Framework.Controls.Assistant
{
    public interface IManagerAssistantFactory
    {
        AbsManagerAssistant CreateManagerAssistant(IBackgroundPage page, AbsManager manager, string loadingText, bool startPageBackgroundWorking = true, bool finishAfterError = false, bool showDialogAfterError = true, bool showDialogAfterNetworkError = true);

        string ApplicationID { get; }

        string DatabaseName { get; }

        void CommitConnectionCache();
    }
}
