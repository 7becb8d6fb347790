using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JaldaRix.Tests.Support
{
    // The phone's main thread: one thread runs, in order, what the app and the test post to it, as the
    // UI thread of a phone does; the awaited work itself runs on the pool.
    public sealed class MainThread : SynchronizationContext
    {
        public static readonly MainThread Instance = new MainThread();

        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread;

        private MainThread()
        {
            _thread = new Thread(() =>
            {
                // Blocks while the queue is empty; the queue is never completed, so the loop ends
                // only with the process.
                foreach (var work in _queue.GetConsumingEnumerable())
                    Run(work.Callback, work.State);
            }) { IsBackground = true, Name = "main thread" };
            _thread.Start();
        }

        public override void Post(SendOrPostCallback callback, object state) => _queue.Add((callback, state));

        /// <summary>
        /// The same instance, so every captured copy still posts to the one thread.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        // Under this context again each time: code run here (the test runner's too) may have changed it.
        private void Run(SendOrPostCallback callback, object state)
        {
            SetSynchronizationContext(this);
            try
            {
                callback(state);
            }
            catch (Exception e)
            {
                // Caught so one failing handler does not end the loop and stop the thread; locked
                // because tests read the list from other threads.
                lock (Phone.Crashes)
                    Phone.Crashes.Add(e);
            }
        }
    }

    // Awaiting it resumes the awaiting test on the phone's main thread, so that the test, and the app's
    // handlers it starts, run there: await TestApi.StartAsync() does this for each test.
    public readonly struct OnMainThread<T>
    {
        private readonly Task<T> _task;

        public OnMainThread(Task<T> task)
        {
            _task = task;
        }

        public Awaiter GetAwaiter() => new Awaiter(_task);

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly Task<T> _task;

            public Awaiter(Task<T> task)
            {
                _task = task;
            }

            /// <summary>
            /// Always false, so even an already finished task goes through OnCompleted and the test
            /// always resumes on the main thread.
            /// </summary>
            public bool IsCompleted => false;

            public void OnCompleted(Action continuation) =>
                _task.ContinueWith(_ => MainThread.Instance.Post(s => ((Action)s)(), continuation), TaskScheduler.Default);

            public T GetResult() => _task.GetAwaiter().GetResult();
        }
    }
}
