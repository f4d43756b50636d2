// The device loop's idle test: nothing due on the UI thread, no thread-pool work, no HTTP request in flight
// (counted through System.Net.Http's diagnostic events), for a few consecutive checks.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.OS;

namespace Android.Device
{
    internal static class Idle
    {
        static int _http;
        static long _lastHttp;
        static IDisposable _subscription;

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> _next;
            public Observer(Action<T> next) { _next = next; }
            public void OnNext(T value) { _next(value); }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        internal static void Start()
        {
            _baseline = Busy();
            if (_subscription != null) return;
            _subscription = DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name != "HttpHandlerDiagnosticListener") return;
                listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _http);
                    else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    {
                        Interlocked.Decrement(ref _http);
                        Volatile.Write(ref _lastHttp, System.Environment.TickCount64);
                    }
                }));
            }));
        }

        static bool Quiet()
        {
            if (!Looper.MainLooper.IsIdle(100)) return false;
            if (Volatile.Read(ref _http) > 0 || System.Environment.TickCount64 - Volatile.Read(ref _lastHttp) < 100) return false;
            if (ThreadPool.PendingWorkItemCount > 0) return false;
            // Pool threads busy beyond those the host keeps busy (a test runner's), or work that completed
            // since the last check, mean background work is still going on.
            int busy = Busy();
            if (busy < _baseline) _baseline = busy;
            if (busy > _baseline) return false;
            long done = ThreadPool.CompletedWorkItemCount;
            bool calm = done == _lastDone;
            _lastDone = done;
            return calm;
        }

        static long _lastDone;
        static int _baseline = int.MaxValue;

        static int Busy()
        {
            int available, maxWorkers, io;
            ThreadPool.GetAvailableThreads(out available, out io);
            ThreadPool.GetMaxThreads(out maxWorkers, out io);
            return maxWorkers - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        internal static void Wait(int maxMs)
        {
            if (Looper.IsMainThread) return;
            var watch = Stopwatch.StartNew();
            int calm = 0;
            while (watch.ElapsedMilliseconds < maxMs)
            {
                if (!Quiet()) calm = 0;
                else if (++calm >= 4) return;
                Thread.Sleep(10);
            }
        }
    }
}
