/*
 * Covers push handling through Phone.Run scripts: the start-up notification prompt and channel
 * setup, token registration tied to the logged-in user, push messages shown as notifications, taps
 * on them and deep links. The theories run some scenarios with the app open and again after back
 * has closed it, to show that both entry paths reach the same page load.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Push tokens, push messages, notifications and deep links.</summary>
    public class PushTests
    {
        /// <summary>
        /// The url query parameter is percent-encoded, and the expected load line in
        /// DeepLinkLoadsThePortalUrl is its decoded form.
        /// </summary>
        private const string DeepLink = "open com.valtarix.universal://callback?url=http%3A%2F%2Flocalhost%3A5080%2Fdoc%3Fid%3D5";

        [Fact]
        public void StartAsksForNotificationsCreatesTheChannelAndClearsOldNotifications()
        {
            // The channel and clearing lines come before the denial, so setup does not wait for
            // the answer.
            var lines = Phone.Run("deny\nlaunch");
            Phone.InOrder(lines,
                "[permission] MainActivity asks for android.permission.POST_NOTIFICATIONS",
                "[notification] channel 0 \"Main channel\" (Chat notifications) importance High, lockscreen Public",
                "[notification] all cleared",
                "[permission] denied: android.permission.POST_NOTIFICATIONS");
        }

        [Fact]
        public void TokensAreRegisteredForTheLoggedInUserAndReplaced()
        {
            // A new token first unregisters the old one and then registers itself; the final empty
            // token is only logged, so exactly three server lines appear.
            var lines = Phone.Run("allow\ntoken T1\njs loginUser {\"token\":\"jwt-tok\"}\ntoken T2\ntoken");
            Phone.InOrder(lines,
                "[server] register T1 for jwt-tok: now [T1]",
                "[server] unregister T1 for jwt-tok: now []",
                "[server] register T2 for jwt-tok: now [T2]",
                "[log] Error FCM token is empty");
            Assert.Equal(3, lines.Count(l => l.StartsWith("[server]")));
        }

        [Fact]
        public void PushMessagesAreShownAsNotifications()
        {
            // The second push carries no url, so its text and tag are empty; notification numbers
            // count up from 1.
            var lines = Phone.Run("allow\npush url=http://localhost:5080/news/7\npush");
            Phone.InOrder(lines,
                "[notification] #1 on channel 0: ValtaRix - http://localhost:5080/news/7 (tag http://localhost:5080/news/7, icons ic_stat_icon/ic_launcher, auto-cancel)",
                "[notification] #2 on channel 0: ValtaRix -  (tag , icons ic_stat_icon/ic_launcher, auto-cancel)");
        }

        [Fact]
        public void PushMessagesAreNotShownWithoutPermission()
        {
            var lines = Phone.Run("deny\npush url=http://localhost:5080/news/7");
            Assert.Contains("[log] Info Notification was not displayed, because CanShowNotification return false", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("[notification] #"));
        }

        [Fact]
        public void TappedUrlNotificationOpensTheBrowser()
        {
            var lines = Phone.Run("allow\npush url=http://localhost:5080/news/7\nnotification 1");
            Phone.InOrder(lines, "[notification] #1 tapped", "[browser] http://localhost:5080/news/7");
        }

        [Fact]
        public void TappedAppNotificationOpensThePortalThroughTheLauncher()
        {
            // Back closes the app first, so the tap starts it through AppChooserActivity, and the
            // page is told the URL before it loads.
            var lines = Phone.Run("allow\npush\nback\nnotification 1");
            Phone.InOrder(lines,
                "[app] no activity left",
                "[notification] #1 tapped",
                "[activity] AppChooserActivity OnCreate",
                "[activity] MainActivity OnCreate",
                "[webview] eval native_openNotification('http://localhost:5080')",
                "[webview] load http://localhost:5080");
        }

        [Theory]
        [InlineData("")]
        [InlineData("back\n")]
        public void LaunchFromTrayNotificationAsksThePageThenLoadsTheUrl(string before)
        {
            var lines = Phone.Run("allow\n" + before + "launch url=http://localhost:5080/news/8");
            Phone.InOrder(lines,
                "[webview] eval native_openNotification('http://localhost:5080/news/8')",
                "[webview] load http://localhost:5080/news/8");
        }

        [Theory]
        [InlineData("", "[activity] MainActivity OnNewIntent")]
        [InlineData("back\n", "[activity] MainActivity OnCreate")]
        public void DeepLinkLoadsThePortalUrl(string before, string entry)
        {
            // While the app is running, the link arrives through OnNewIntent; after back, it
            // creates a new MainActivity.
            var lines = Phone.Run("allow\n" + before + DeepLink);
            Phone.InOrder(lines, entry, "[webview] load http://localhost:5080/doc?id=5");
        }
    }
}
