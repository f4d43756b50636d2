// Stand-in for Android.OS Looper/Handler/Message/Messenger/IBinder: one UI thread (the device loop's) runs
// every posted action in due-time order.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        sealed class Item
        {
            public long Due, Seq;
            public Action Run;
        }

        static readonly Looper _main = new Looper();
        readonly object _lock = new object();
        readonly List<Item> _items = new List<Item>();
        long _seq;
        Thread _thread;
        bool _busy, _quit;

        public static Looper MainLooper { get { return _main; } }

        public static bool IsMainThread { get { return _main._thread == Thread.CurrentThread; } }

        public static void CheckMainThread()
        {
            if (!IsMainThread)
                throw new global::Android.Util.AndroidRuntimeException("Only the original thread that created a view hierarchy can touch its views.");
        }

        static long Now { get { return global::System.Environment.TickCount64; } }

        internal void Enqueue(Action action, long delayMs)
        {
            lock (_lock)
            {
                _items.Add(new Item { Due = Now + Math.Max(0, delayMs), Seq = _seq++, Run = action });
                Monitor.PulseAll(_lock);
            }
        }

        // Device loop: runs the queue on the calling thread until Quit; errors go to onError.
        internal void Loop(Action<Exception> onError)
        {
            _thread = Thread.CurrentThread;
            // As in Xamarin.Android: awaits begun on the UI thread go on there.
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            while (true)
            {
                Item next = null;
                lock (_lock)
                {
                    while (next == null)
                    {
                        if (_quit) return;
                        long now = Now, wait = -1;
                        foreach (var i in _items)
                            if (next == null || i.Due < next.Due || (i.Due == next.Due && i.Seq < next.Seq)) next = i;
                        if (next != null && next.Due > now) { wait = next.Due - now; next = null; }
                        if (next == null) Monitor.Wait(_lock, wait < 0 ? Timeout.Infinite : (int)Math.Min(wait, int.MaxValue));
                    }
                    _items.Remove(next);
                    _busy = true;
                }
                try { next.Run(); }
                catch (Exception e) { onError(e); }
                finally { lock (_lock) { _busy = false; Monitor.PulseAll(_lock); } }
            }
        }

        internal void Quit()
        {
            lock (_lock) { _quit = true; Monitor.PulseAll(_lock); }
        }

        // A new boot of the device: an empty queue.
        internal void Reset()
        {
            lock (_lock) { _items.Clear(); _quit = false; _busy = false; }
        }

        // Device loop: true when nothing runs and nothing is due within horizonMs.
        internal bool IsIdle(long horizonMs)
        {
            lock (_lock)
            {
                if (_busy) return false;
                long limit = Now + horizonMs;
                foreach (var i in _items) if (i.Due <= limit) return false;
                return true;
            }
        }
    }

    sealed class LooperContext : SynchronizationContext
    {
        readonly Looper _looper;

        public LooperContext(Looper looper) { _looper = looper; }

        public override void Post(SendOrPostCallback d, object state) { _looper.Enqueue(() => d(state), 0); }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.IsMainThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() { return this; }
    }

    public partial class Handler
    {
        readonly Looper _looper;

        /// <summary>
        /// Always binds to the main looper, whatever thread calls it; Android's parameterless
        /// Handler takes the calling thread's looper and throws on a thread without one.
        /// </summary>
        public Handler() : this(Looper.MainLooper) { }
        /// <summary>
        /// A null looper falls back to the main looper here, where Android's Handler fails on null.
        /// </summary>
        public Handler(Looper looper) { _looper = looper ?? Looper.MainLooper; }

        /// <summary>
        /// Always returns true and queues the action even after Quit, where Android's Handler.post
        /// returns false once its looper is quitting.
        /// </summary>
        public bool Post(Action action)
        {
            _looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.Enqueue(action, delayMillis);
            return true;
        }

        internal bool SendMessage(Message msg)
        {
            msg.Target = this;
            return Post(() => HandleMessage(msg));
        }

        public virtual void HandleMessage(Message msg) { }
    }

    public sealed class Message : Java.Lang.Object
    {
        Bundle _data;

        public int What;

        internal Handler Target { get; set; }

        public Bundle Data
        {
            get { return _data ?? (_data = new Bundle()); }
            set { _data = value; }
        }

        public static Message Obtain() { return new Message(); }
    }

    public interface IBinder : global::Android.Runtime.IJavaObject { }

    public class Binder : Java.Lang.Object, IBinder { }

    sealed class MessengerBinder : Binder
    {
        public Handler Handler;
    }

    public sealed class Messenger : Java.Lang.Object
    {
        readonly MessengerBinder _binder;

        public Messenger(Handler target) { _binder = new MessengerBinder { Handler = target }; }
        public Messenger(IBinder target) { _binder = (MessengerBinder)target; }

        public IBinder Binder { get { return _binder; } }

        public void Send(Message message) { _binder.Handler.SendMessage(message); }
    }
}
