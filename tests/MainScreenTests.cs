/*
 * Checks the main screen through Phone.Run event scripts: page loads and the JavaScript glue
 * injected after each one, routing of links to other hosts, connectivity changes, the back key,
 * recreation after rotation, file chooser results and downloads. Each script starts with allow to
 * answer the notification permission prompt raised at start.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The main screen's web view, connectivity, back, recreation, file input and downloads.</summary>
    public class MainScreenTests
    {
        [Fact]
        public void EachPageShowsLoadingThenDefinesTheJavaScriptFunctions()
        {
            // After each load the progress bar appears, six native_ wrappers forwarding to
            // skeletonJSBridge are defined, the page's onPageFinished is called, and only then is
            // the bar hidden.
            var lines = Phone.Run("allow\npage http://localhost:5080/inbox");
            Phone.InOrder(lines,
                "[webview] load http://localhost:5080/inbox",
                "[view] loadingProgressBar visible",
                "[webview] eval javascript: function native_showDialog(data) { skeletonJSBridge.showDialog(data); }",
                "[webview] eval javascript: function native_showToast(data) { skeletonJSBridge.showToast(data); }",
                "[webview] eval javascript: function native_setSettings(data) { skeletonJSBridge.setSettings(data); }",
                "[webview] eval javascript: function native_getSettings(data) { skeletonJSBridge.getSettings(data); }",
                "[webview] eval javascript: function native_loginUser(data) { skeletonJSBridge.loginUser(data); }",
                "[webview] eval javascript: function native_logoutUser(data) { skeletonJSBridge.logoutUser(data); }",
                "[webview] eval javascript:onPageFinished()",
                "[view] loadingProgressBar gone");
        }

        [Fact]
        public void LinksToOtherHostsOpenTheInAppBrowserAndMailTheMailApp()
        {
            // A page on another host must never load in the web view but opens in the in-app
            // browser with the listed colours and title option, while a mailto link goes to the
            // mail app.
            var lines = Phone.Run("allow\npage https://other.example/x\npage mailto:help@example.com");
            Phone.InOrder(lines,
                "[browser] https://other.example/x (in-app, toolbar #ffffffff, controls #ff000000, title Hide)",
                "[mail] mailto:help@example.com");
            Assert.DoesNotContain(lines, l => l.StartsWith("[webview] load https://other.example"));
        }

        [Fact]
        public void LostConnectionShowsThePanelAndItsReturnReloadsTheLastUrl()
        {
            // Turning the network on again reloads the last loaded URL before the panel is hidden.
            var lines = Phone.Run("allow\npage http://localhost:5080/a\nnetwork off\nnetwork on");
            Phone.InOrder(lines,
                "[webview] load http://localhost:5080/a",
                "[view] noConnectionLayout visible No internet connection",
                "[webview] load http://localhost:5080/a",
                "[view] noConnectionLayout gone");
        }

        [Fact]
        public void BackGoesThroughHistoryThenLeaves()
        {
            // The first back steps the web view back to the portal root; with no history left, the
            // second destroys the activity and ends the app.
            var lines = Phone.Run("allow\npage http://localhost:5080/a\nback\nback");
            Phone.InOrder(lines, "[webview] back http://localhost:5080", "[activity] MainActivity OnDestroy", "[app] no activity left");
        }

        [Fact]
        public void BackWithTheNoConnectionPanelLeavesAtOnce()
        {
            // While the no-connection panel is visible, back skips the web view history.
            var lines = Phone.Run("allow\npage http://localhost:5080/a\nnetwork off\nback");
            Assert.DoesNotContain(lines, l => l.StartsWith("[webview] back"));
            Phone.InOrder(lines, "[view] noConnectionLayout visible", "[app] no activity left");
        }

        [Fact]
        public void RecreatedScreenRestoresTheHistory()
        {
            // Saved state carries the web view history across recreation, so a back afterwards
            // still steps to the root instead of leaving.
            var lines = Phone.Run("allow\npage http://localhost:5080/a\nrotate\nback");
            Phone.InOrder(lines,
                "[activity] MainActivity OnSaveInstanceState",
                "[activity] MainActivity OnDestroy",
                "[activity] MainActivity OnCreate",
                "[webview] restore http://localhost:5080/a",
                "[webview] back http://localhost:5080");
        }

        [Fact]
        public void FileInputHandsTheChosenFilesToThePage()
        {
            // Accept types are mapped to MIME types, with the unknown extension dropped and
            // multiple flagged; choosing nothing hands null to the page.
            var lines = Phone.Run("allow\nupload .pdf,.csv,.nosuchtype multiple\nchoose content://a content://b\nupload image/png\nchoose content://c\nupload .pdf\nchoose");
            Phone.InOrder(lines,
                "[chooser] File Chooser: application/pdf text/csv (multiple)",
                "[webview] files: content://a content://b",
                "[chooser] File Chooser: image/png",
                "[webview] files: content://c",
                "[chooser] File Chooser: application/pdf",
                "[webview] files: null");
        }

        [Fact]
        public void DownloadIsRequestedWithNameTypeAndCookies()
        {
            // The named file takes its name from the Content-Disposition filename, gets the host's
            // cookie attached and requests a completion notification; at the default API level no
            // storage permission is asked.
            var lines = Phone.Run("allow\ncookie http://localhost:5080 sid=42\ndownload blob:http://localhost:5080/b application/pdf attachment\ndownload http://localhost:5080/files/r application/pdf attachment; filename=\"report.pdf\"");
            Phone.InOrder(lines,
                "[download] http://localhost:5080/files/r -> Download/report.pdf (application/pdf) notify VisibleNotifyCompleted, cookie: sid=42",
                "[toast] Downloading file (Long)");
            Assert.DoesNotContain(lines, l => l.Contains("WRITE_EXTERNAL_STORAGE") || l.StartsWith("[crash]"));
        }

        [Theory]
        [InlineData("allow", 1)]
        [InlineData("deny", 0)]
        public void DownloadOnApi28AsksForStorageFirst(string answer, int downloads)
        {
            // On API 28 the storage answer decides the download: allow gives one download line,
            // deny none. Without Content-Disposition the name comes from the URL path.
            var lines = Phone.Run("allow\ndownload http://localhost:5080/files/r.csv text/csv\n" + answer, sdk: 28);
            Phone.InOrder(lines, "[permission] MainActivity asks for android.permission.WRITE_EXTERNAL_STORAGE");
            Assert.Equal(downloads, lines.Count(l => l.StartsWith("[download] http://localhost:5080/files/r.csv -> Download/r.csv (text/csv)")));
        }
    }
}
