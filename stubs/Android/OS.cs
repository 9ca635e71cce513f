// Stand-in for Android.OS and Android.Runtime: the main looper (one thread with its SynchronizationContext), bundles, build info.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using StandIn;

namespace Android.OS
{
    public sealed class Bundle
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    }

    public enum BuildVersionCodes
    {
        M = 23,
        O = 26,
        P = 28,
        Q = 29,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static string Model => "StandIn";

        public static string Device => "standin";

        public static string Product => "standin_x86_64";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Host.SdkInt;

            public static string Release => "API " + Host.SdkInt;
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
    }

    public sealed class Handler
    {
        private readonly Looper looper;

        public Handler(Looper looper) => this.looper = looper;

        public bool Post(Action action)
        {
            looper.Post(action);
            // Always true here, even after Quit; Android's Post returns false when the looper is
            // exiting.
            return true;
        }
    }

    public sealed class Looper
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private volatile bool busy;
        internal int Operations;

        public static Looper MainLooper { get; internal set; }

        internal Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        internal bool IsCurrent => Thread.CurrentThread == thread;

        internal bool Idle => queue.Count == 0 && !busy;

        internal void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // the looper has quit: like a dead process, it takes no more work
            }
        }

        /// <summary>
        /// Queued actions still run after Quit, as with Android's quitSafely, whereas Android's
        /// quit drops them.
        /// </summary>
        internal void Quit() => queue.CompleteAdding();

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                busy = true;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // A throwing action is printed and the loop runs on, whereas on Android an
                    // uncaught exception on the main thread ends the process.
                    Host.Print("[crash] " + e);
                }
                busy = queue.Count > 0;
            }
        }

        private sealed class MainContext : SynchronizationContext
        {
            private readonly Looper looper;

            public MainContext(Looper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrent)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override void OperationStarted() => Interlocked.Increment(ref looper.Operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref looper.Operations);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
