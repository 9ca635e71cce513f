/*
 * Checks the cold start, from process start through the launcher activity, which hands over to
 * MainActivity and is destroyed while the portal page loads, on to the page-finished hook and the
 * bar being hidden; then a back ends the app.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOneMainScreenOnThePortalPageAndBackLeaves()
        {
            var lines = Phone.Run("back");
            Phone.InOrder(lines,
                "[app] com.valtarix.universal 1.0: process started, MTApplication",
                "[activity] AppChooserActivity OnCreate",
                "[activity] MainActivity OnCreate",
                "[screen] MainActivity activity_main: webview, noConnectionLayout (gone), textView1, loadingProgressBar",
                "[permission] MainActivity asks for android.permission.POST_NOTIFICATIONS",
                "[webview] load http://localhost:5080",
                "[activity] AppChooserActivity OnDestroy",
                "[webview] eval javascript: function native_loginUser(data) { skeletonJSBridge.loginUser(data); }",
                "[webview] eval javascript:onPageFinished()",
                "[view] loadingProgressBar gone",
                "[activity] MainActivity OnDestroy",
                "[app] no activity left");
            // Start must create exactly one MainActivity, not a second one from the launcher
            // hand-off.
            Assert.Single(lines, l => l == "[activity] MainActivity OnCreate");
        }
    }
}
