/*
 * Drives the page-facing JavaScript API with Phone.Run scripts, where each "js <action> <json>"
 * line calls one bridge action, and then checks the printed lines. Phone.InOrder only needs each
 * expected string to start some printed line after the previous match, so other output may fall in
 * between. The login tests answer the permission prompt with allow and supply a push token first,
 * and one test runs with the registration server stopped.
 */
using System;
using Skeleton.Mobile.ValtaRix.JSAPI;
using Xunit;

namespace Tests
{
    /// <summary>The portal's JavaScript API, called through the bridge as the page calls it.</summary>
    public class JsApiTests
    {
        [Fact]
        public void ShowToastShowsTheText()
        {
            Assert.Contains("[toast] Saved (Short)", Phone.Run("js showToast {\"text\":\"Saved\"}"));
        }

        [Fact]
        public void ShowDialogWithoutButtonsShowsOneButtonAndCallsNothing()
        {
            // Callbacks are given without button texts, so the test expects a single OK button and
            // no run line, meaning those callbacks are dropped.
            var lines = Phone.Run("js showDialog {\"title\":\"Hello\",\"message\":\"World\",\"positiveButton\":\"onYes()\",\"negativeButton\":\"onNo()\"}\ndialog OK");
            Phone.InOrder(lines, "[dialog] Hello | World | [OK]");
            Assert.DoesNotContain(lines, l => l.StartsWith("[webview] run"));
        }

        /// <summary>
        /// Pressing either button must run only that button's callback, and Assert.Single makes
        /// sure it runs exactly once.
        /// </summary>
        [Theory]
        [InlineData("Yes", "[webview] run javascript:onYes()")]
        [InlineData("No", "[webview] run javascript:onNo()")]
        public void ShowDialogWithTwoButtonsRunsThePressedButtonsCallback(string button, string expected)
        {
            var lines = Phone.Run("js showDialog {\"title\":\"Q\",\"message\":\"Sure?\",\"positiveButtonText\":\"Yes\",\"negativeButtonText\":\"No\",\"positiveButton\":\"onYes()\",\"negativeButton\":\"onNo()\"}\ndialog " + button);
            Phone.InOrder(lines, "[dialog] Q | Sure? | [Yes] [No]", expected);
            Assert.Single(lines, l => l.StartsWith("[webview] run"));
        }

        [Fact]
        public void SettingsAreKeptAndHandedToTheCallback()
        {
            // The stored value holds an escaped quote. The expected lines check that it is
            // re-escaped as a JavaScript string, that the callback's own argument text is
            // replaced, that customData becomes a second argument and that an unknown key yields
            // an empty string.
            var lines = Phone.Run("js setSettings {\"key\":\"lang\",\"value\":\"c\\\"s\"}\n"
                + "js getSettings {\"key\":\"lang\",\"callback\":\"onLang(x)\"}\n"
                + "js getSettings {\"key\":\"lang\",\"callback\":\"onLang(x)\",\"customData\":{\"id\":7}}\n"
                + "js getSettings {\"key\":\"never\",\"callback\":\"onNever\"}");
            Phone.InOrder(lines, "[webview] run javascript:onLang(\"c\\\"s\")", "[webview] run javascript:onLang(\"c\\\"s\", {\"id\":7})", "[webview] run javascript:onNever(\"\")");
        }

        [Fact]
        public void LoginRegistersTheReceivedTokenAndClearsHistory()
        {
            // History is cleared after login, so a single back leaves the app instead of returning
            // to the login page.
            var lines = Phone.Run("allow\npage http://localhost:5080/login\ntoken T-login\njs loginUser {\"token\":\"jwt-login\"}\nback");
            Phone.InOrder(lines, "[server] register T-login for jwt-login: now [T-login]", "[webview] history cleared", "[app] no activity left");
        }

        [Fact]
        public void LoginWithoutATokenRegistersNothing()
        {
            Assert.DoesNotContain(Phone.Run("allow\njs loginUser {\"token\":\"jwt-none\"}"), l => l.StartsWith("[server]"));
        }

        [Fact]
        public void LogoutUnregistersTheToken()
        {
            var lines = Phone.Run("allow\ntoken T-out\njs loginUser {\"token\":\"jwt-out\"}\njs logoutUser {\"token\":\"jwt-out\"}");
            Phone.InOrder(lines, "[server] register T-out for jwt-out: now [T-out]", "[server] unregister T-out for jwt-out: now []");
        }

        [Fact]
        public void ServerDownIsLoggedAndTheAppGoesOn()
        {
            // With the server stopped, registration throws HttpRequestException, which is only
            // logged; the later toast shows that actions still run.
            var lines = Phone.RunWithoutServer("allow\ntoken T-down\njs loginUser {\"token\":\"jwt-down\"}\njs showToast {\"text\":\"still here\"}");
            Phone.InOrder(lines, "[log] Error ! System.Net.Http.HttpRequestException", "[webview] history cleared", "[toast] still here");
        }

        [Fact]
        public void BadJsonIsLoggedAndNothingShown()
        {
            var lines = Phone.Run("js showToast {\"text\":");
            Phone.InOrder(lines, "[log] Error ! Newtonsoft.Json.");
            Assert.DoesNotContain(lines, l => l.StartsWith("[toast]") || l.StartsWith("[crash]"));
        }

        [Fact]
        public void UnknownActionIsLoggedAndNothingShown()
        {
            // The cast to Action makes Session run the factory call on the main thread instead of
            // sending it as a host event.
            var lines = Phone.Session((Action)(() => JSAPIFactory.JavaScriptAction("dance", "{}")));
            Assert.Contains("[log] Android action: dance | JavaScriptAction - Unknown action", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("[webview] run") || l.StartsWith("[dialog]") || l.StartsWith("[toast]"));
        }
    }
}
