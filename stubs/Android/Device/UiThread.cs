// Stand-in for Android's main thread and its Looper: one thread runs the app's UI work in the order it was
// posted, each post at its time on the device clock (real time plus whatever a test advanced); it is the
// SynchronizationContext of that thread, so `await` in app code resumes there. Timer tasks (background posts)
// run at their time on a pool thread, as java.util.Timer runs them on its own thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    public sealed partial class UiThread : SynchronizationContext
    {
        private sealed class Item
        {
            public long Due;
            public Action Run;
            public object Token;
            public bool Background;
        }

        private readonly List<Item> items = new List<Item>();
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private readonly Thread thread;
        private long offset;
        private int running;
        private bool stopped;

        public UiThread(Action<Exception> onError)
        {
            OnError = onError;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public Action<Exception> OnError { get; }

        // Milliseconds on the device clock.
        public long Now => watch.ElapsedMilliseconds + Interlocked.Read(ref offset);

        public bool IsCurrent => Thread.CurrentThread == thread;

        public void Advance(TimeSpan time)
        {
            lock (items)
            {
                offset += (long)time.TotalMilliseconds;
                Monitor.PulseAll(items);
            }
        }

        public void Post(Action run, long delay = 0, object token = null, bool background = false)
        {
            lock (items)
            {
                var item = new Item { Due = Now + Math.Max(0, delay), Run = run, Token = token, Background = background };
                int i = items.Count;
                while (i > 0 && items[i - 1].Due > item.Due)
                    i--;
                items.Insert(i, item);
                Monitor.PulseAll(items);
            }
        }

        public void Remove(object token)
        {
            lock (items)
                items.RemoveAll(i => i.Token == token);
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public T Invoke<T>(Func<T> func)
        {
            T result = default(T);
            Invoke(() => { result = func(); });
            return result;
        }

        // True while work runs or is due within `horizon` ms of device time.
        public bool Busy(long horizon)
        {
            lock (items)
            {
                long now = Now;
                return running > 0 || items.Exists(i => i.Due <= now + horizon);
            }
        }

        public void Stop()
        {
            lock (items)
            {
                stopped = true;
                items.Clear();
                Monitor.PulseAll(items);
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Item next;
                lock (items)
                {
                    while (true)
                    {
                        if (stopped)
                            return;
                        long now = Now;
                        if (items.Count > 0 && items[0].Due <= now)
                        {
                            next = items[0];
                            items.RemoveAt(0);
                            running++;
                            break;
                        }
                        Monitor.Wait(items, items.Count > 0 ? (int)Math.Min(items[0].Due - now, 1000) : 1000);
                    }
                }
                if (next.Background)
                    Task.Run(() => Run(next));
                else
                    Run(next);
            }
        }

        /// <summary>
        /// An exception from posted work goes to OnError, and the loop then takes the next item; on
        /// Android, an exception left uncaught on the main thread ends the app's process.
        /// </summary>
        private void Run(Item item)
        {
            try
            {
                item.Run();
            }
            catch (Exception e)
            {
                OnError(e);
            }
            finally
            {
                lock (items)
                    running--;
            }
        }
    }
}
