// Stand-in of Android.OS and Android.Net: the build version, bundles, binders, URIs, and the main
// thread's looper, which runs posted work one item at a time like Android's main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => Emulator.SdkInt;
        }
    }

    public interface IParcelable
    {
    }

    public interface IBinder
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }
    }

    /// <summary>
    /// The main thread's message loop. The first looper asked for starts the main thread; work
    /// posted to it runs there in order, and awaits on it come back to it.
    /// </summary>
    public sealed class Looper
    {
        private static readonly object sync = new object();
        private static Looper mainLooper;
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int busy;

        private Looper()
        {
        }

        public Thread Thread { get; private set; }

        public static Looper MainLooper
        {
            get
            {
                lock (sync)
                {
                    if (mainLooper == null)
                    {
                        var looper = new Looper();
                        looper.Thread = new Thread(looper.Loop) { IsBackground = true, Name = "main" };
                        looper.Thread.Start();
                        mainLooper = looper;
                    }
                    return mainLooper;
                }
            }
        }

        public bool IsCurrentThread => Thread.CurrentThread == Thread;

        /// <summary>
        /// True when nothing is queued or running.
        /// </summary>
        public bool IsIdle => queue.Count == 0 && Volatile.Read(ref busy) == 0;

        internal void Post(Action action)
        {
            if (!queue.IsAddingCompleted)
            {
                try
                {
                    queue.Add(action);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// Ends the loop: what is queued or posted later is dropped, as when the process ends.
        /// </summary>
        public void Quit()
        {
            // Android refuses to quit the main looper and throws; this stub stops it and drops all
            // queued work.
            queue.CompleteAdding();
            while (queue.TryTake(out _))
            {
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref busy, 1);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception is only printed and the loop goes on, where on Android an
                    // uncaught exception on the main thread ends the process.
                    Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
                }
                finally
                {
                    Interlocked.Exchange(ref busy, 0);
                }
            }
        }

        private class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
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

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public class Handler
    {
        private readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action);
            // True is returned even after Quit, when the work is dropped; Android's Post returns
            // false once its looper is quitting.
            return true;
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        public string LastPathSegment
        {
            get
            {
                var text = ToString().TrimEnd('/');
                return text.Substring(text.LastIndexOf('/') + 1);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        private sealed class StringUri : Uri
        {
            private readonly string text;

            public StringUri(string text)
            {
                this.text = text;
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
