using System;
using System.IO;
using System.Linq;
using Skeleton.Mobile.ValtaRix.Droid;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs the app on the Android stand-in as the start does, with the registration server beside it, and returns the printed lines.</summary>
    public static class Phone
    {
        private const string ServerUrl = "http://localhost:5080";
        private static IDisposable server;

        static Phone() => server = RegistrationServer.Start(ServerUrl);

        public static string[] Run(string events, int sdk = 33) => Capture(() => Host.Run(typeof(MainActivity).Assembly, new StringReader(events)), sdk);

        /// <summary>Starts the app, runs the steps (host events or code on the main thread), then ends the process.</summary>
        public static string[] Session(params object[] steps) => Capture(() =>
        {
            Host.Start(typeof(MainActivity).Assembly);
            foreach (var step in steps)
            {
                if (step is Action action)
                {
                    Host.RunOnMain(action);
                }
                else
                {
                    Host.Send((string)step);
                }
            }
            Host.Stop();
        });

        public static string[] RunWithoutServer(string events)
        {
            server.Dispose();
            try
            {
                return Run(events);
            }
            finally
            {
                server = RegistrationServer.Start(ServerUrl);
            }
        }

        public static string[] Capture(Action action, int sdk = 33)
        {
            Environment.SetEnvironmentVariable("ANDROID_SDK_INT", sdk.ToString());
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        /// <summary>Each expected line starts some printed line, in this order.</summary>
        public static void InOrder(string[] lines, params string[] expected)
        {
            var at = 0;
            foreach (var line in expected)
            {
                var found = Array.FindIndex(lines, at, l => l.StartsWith(line));
                Assert.True(found >= 0, $"missing after line {at}: {line}\n{string.Join("\n", lines)}");
                at = found + 1;
            }
        }
    }
}
