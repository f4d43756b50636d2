// The fragment machinery shared by the native (Android.App) and Support fragment managers: transactions run on
// the UI thread, each fragment moves step by step to the state its host activity allows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.Device
{
    // What the engine knows of a fragment and calls on it (both fragment classes implement it).
    internal interface IHostedFragment
    {
        FragmentRecord Record { get; }
        void PerformAttach(Activity activity);
        void PerformCreate();
        View PerformCreateView(ViewGroup container);
        void PerformViewCreated(View view);
        void PerformStart();
        void PerformResume();
        void PerformPause();
        void PerformStop();
        void PerformDestroyView();
        void PerformDestroy();
        void PerformHiddenChanged(bool hidden);
    }

    // Support library states: INITIALIZING, CREATED, ACTIVITY_CREATED (view made), STOPPED, STARTED, RESUMED.
    internal sealed class FragmentRecord
    {
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Stopped = 3, Started = 4, Resumed = 5;

        public int State;
        public int ContainerId;
        public bool Added, Detached, Hidden;
        public string Tag;
        public View View;
        public Activity Activity;
        public FragmentEngine Engine;
    }

    internal sealed class FragmentEngine
    {
        readonly Activity _host;
        readonly List<IHostedFragment> _added = new List<IHostedFragment>();
        readonly List<IHostedFragment> _active = new List<IHostedFragment>();
        readonly List<FragmentSteps> _pending = new List<FragmentSteps>();
        int _hostState;

        internal FragmentEngine(Activity host) { _host = host; }

        internal object Owner;                               // the public FragmentManager wrapping this engine

        internal IEnumerable<IHostedFragment> Added { get { return _added; } }

        internal IHostedFragment FindByTag(string tag)
        {
            return _added.LastOrDefault(f => f.Record.Tag == tag) ?? _active.LastOrDefault(f => f.Record.Tag == tag);
        }

        // May be entered again from a step (a pager filled while its fragment's view is attached): the
        // nested transactions then run at once, while their container is on screen.
        internal bool ExecutePending()
        {
            // Unlike Android's FragmentManager, which throws IllegalStateException when it is
            // asked to execute transactions while it is already executing them, this stub lets the
            // call nest.
            Looper.CheckMainThread();
            bool did = false;
            while (true)
            {
                FragmentSteps t;
                lock (_pending)
                {
                    if (_pending.Count == 0) break;
                    t = _pending[0];
                    _pending.RemoveAt(0);
                }
                t.Run();
                did = true;
            }
            return did;
        }

        internal int Enqueue(FragmentSteps t)
        {
            lock (_pending) _pending.Add(t);
            Ams.Post(() => ExecutePending());
            return -1;
        }

        internal void MoveHost(int state)
        {
            _hostState = state;
            foreach (var f in _active.ToArray()) MoveToState(f);
            if (state == FragmentRecord.Initializing) _active.Clear();
        }

        internal void Add(IHostedFragment f, int containerId, string tag)
        {
            var r = f.Record;
            // Android throws IllegalStateException for this case; this stub throws
            // Java.Lang.Exception.
            if (_added.Contains(f)) throw new Java.Lang.Exception("Fragment already added: " + f);
            if (tag != null) r.Tag = tag;
            if (containerId != 0) r.ContainerId = containerId;
            r.Engine = this;
            r.Added = true;
            r.Detached = false;
            _added.Add(f);
            if (!_active.Contains(f)) _active.Add(f);
            MoveToState(f);
        }

        internal void Remove(IHostedFragment f)
        {
            _added.Remove(f);
            f.Record.Added = false;
            f.Record.Detached = false;
            MoveToState(f);
            _active.Remove(f);
        }

        internal void SetHidden(IHostedFragment f, bool hidden)
        {
            var r = f.Record;
            if (r.Hidden == hidden) return;
            r.Hidden = hidden;
            if (r.View != null) r.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.PerformHiddenChanged(hidden);
        }

        internal void Detach(IHostedFragment f)
        {
            var r = f.Record;
            if (r.Detached) return;
            r.Detached = true;
            _added.Remove(f);
            r.Added = false;
            MoveToState(f);
        }

        internal void Attach(IHostedFragment f)
        {
            var r = f.Record;
            if (!r.Detached) return;
            r.Detached = false;
            r.Added = true;
            _added.Add(f);
            MoveToState(f);
        }

        // Up to the host's state when added; CREATED when detached; else gone.
        void MoveToState(IHostedFragment f)
        {
            var r = f.Record;
            int target = r.Added ? _hostState : r.Detached ? Math.Min(_hostState, FragmentRecord.Created) : FragmentRecord.Initializing;
            while (r.State < target)
            {
                switch (r.State)
                {
                    case FragmentRecord.Initializing:
                        r.Activity = _host;
                        f.PerformAttach(_host);
                        f.PerformCreate();
                        break;
                    case FragmentRecord.Created:
                        CreateView(f);
                        break;
                    case FragmentRecord.Stopped:
                        f.PerformStart();
                        break;
                    case FragmentRecord.Started:
                        f.PerformResume();
                        break;
                }
                r.State++;
            }
            while (r.State > target)
            {
                switch (r.State)
                {
                    case FragmentRecord.Resumed:
                        f.PerformPause();
                        break;
                    case FragmentRecord.Started:
                        f.PerformStop();
                        break;
                    case FragmentRecord.ActivityCreated:
                        f.PerformDestroyView();
                        if (r.View != null && r.View.Parent is ViewGroup parent) parent.RemoveView(r.View);
                        r.View = null;
                        break;
                    case FragmentRecord.Created:
                        f.PerformDestroy();
                        r.Activity = null;
                        if (!r.Detached) r.Engine = null;
                        break;
                }
                r.State--;
            }
        }

        void CreateView(IHostedFragment f)
        {
            var r = f.Record;
            ViewGroup container = null;
            if (r.ContainerId != 0)
            {
                container = _host.FindViewById(r.ContainerId) as ViewGroup;
                // A pager inside a fragment's view not yet in the activity's tree.
                foreach (var other in _active)
                    if (container == null && other.Record.View != null) container = other.Record.View.FindViewById(r.ContainerId) as ViewGroup;
                // Android throws IllegalArgumentException for a missing container; this stub
                // throws Java.Lang.Exception. It also looks inside other fragments' views that are
                // not yet attached to the activity, which Android does not do.
                if (container == null)
                    throw new Java.Lang.Exception("No view found for id 0x" + r.ContainerId.ToString("x") + " (" + global::Android.Content.Res.ResourceTable.NameOf(r.ContainerId) + ") for fragment " + f.GetType().Name);
            }
            r.View = f.PerformCreateView(container);
            if (r.View != null)
            {
                if (container != null) container.AddView(r.View);
                if (r.Hidden) r.View.Visibility = ViewStates.Gone;
            }
            f.PerformViewCreated(r.View);
        }
    }

    internal sealed class FragmentSteps
    {
        internal enum Op { Add, Remove, Show, Hide, Attach, Detach }

        sealed class Step
        {
            public Op Op;
            public IHostedFragment Fragment;
            public int ContainerId;
            public string Tag;
        }

        readonly FragmentEngine _engine;
        readonly List<Step> _steps = new List<Step>();
        bool _committed;

        internal FragmentSteps(FragmentEngine engine) { _engine = engine; }

        internal void Do(Op op, IHostedFragment f, int containerId = 0, string tag = null)
        {
            _steps.Add(new Step { Op = op, Fragment = f, ContainerId = containerId, Tag = tag });
            if (op == Op.Add) f.Record.Engine = _engine;   // its manager is known from the add on (a dismiss may come first)
        }

        internal int Commit()
        {
            if (_committed) throw new Java.Lang.Exception("commit already called");
            _committed = true;
            return _engine.Enqueue(this);
        }

        internal void Run()
        {
            foreach (var s in _steps)
            {
                switch (s.Op)
                {
                    case Op.Add: _engine.Add(s.Fragment, s.ContainerId, s.Tag); break;
                    case Op.Remove: _engine.Remove(s.Fragment); break;
                    case Op.Show: _engine.SetHidden(s.Fragment, false); break;
                    case Op.Hide: _engine.SetHidden(s.Fragment, true); break;
                    case Op.Attach: _engine.Attach(s.Fragment); break;
                    case Op.Detach: _engine.Detach(s.Fragment); break;
                }
            }
        }
    }

    // What a DialogFragment (native or Support) does with its Dialog: made before the view, shown while
    // started, dismissed with the view; dismissing the dialog removes the fragment.
    internal sealed class DialogHost
    {
        readonly IHostedFragment _fragment;
        Dialog _dialog;
        bool _dismissed;

        internal DialogHost(IHostedFragment fragment) { _fragment = fragment; }

        internal Dialog Dialog { get { return _dialog; } }

        internal bool Cancelable = true;

        internal Action<Dialog> OnDismiss;                   // the fragment's OnDismiss(IDialogInterface)

        internal void Show(FragmentEngine engine, string tag)
        {
            var steps = new FragmentSteps(engine);
            steps.Do(FragmentSteps.Op.Add, _fragment, 0, tag);
            steps.Commit();
        }

        internal void Made(Dialog dialog)
        {
            _dialog = dialog;
            _dismissed = false;
            _dialog.Cancelable = Cancelable;
            _dialog.Dismissed += _onDialogDismissed;
        }

        void _onDialogDismissed(object sender, EventArgs e) { if (OnDismiss != null) OnDismiss(_dialog); }

        // Any thread may dismiss: the work is posted to the UI thread, as the real dialog does.
        internal void Dismiss()
        {
            if (!Looper.IsMainThread) { Ams.Post(Dismiss); return; }
            if (_dismissed) return;
            _dismissed = true;
            if (_dialog != null) _dialog.Dismiss();
            var engine = _fragment.Record.Engine;
            if (engine != null)
            {
                var steps = new FragmentSteps(engine);
                steps.Do(FragmentSteps.Op.Remove, _fragment);
                steps.Commit();
            }
        }

        internal void DismissedByDialog() { if (!_dismissed) Dismiss(); }

        internal void ViewCreated(View view)
        {
            if (view != null && _dialog != null) _dialog.SetContentView(view);
        }

        internal void Started(bool started)
        {
            if (_dialog == null) return;
            if (started) { _dialog.Show(); return; }
            Quiet(_dialog.DismissNow);
        }

        internal void ViewDestroyed()
        {
            if (_dialog == null) return;
            Quiet(_dialog.DismissNow);
            _dialog.Dismissed -= _onDialogDismissed;
            _dialog = null;
        }

        void Quiet(Action a)
        {
            _dialog.Dismissed -= _onDialogDismissed;
            a();
            _dialog.Dismissed += _onDialogDismissed;
        }
    }
}
