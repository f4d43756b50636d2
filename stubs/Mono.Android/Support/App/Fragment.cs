// Stand-in for Android.Support.V4.App Fragment, DialogFragment and FragmentActivity: the lifecycle is driven by
// the device's fragment machinery (Android.Device.FragmentEngine) following the host activity.
using System;
using Android.App;
using Android.Content;
using Android.Device;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = global::Android.Views.View;

    public partial class Fragment : IHostedFragment
    {
        readonly FragmentRecord _record = new FragmentRecord();

        public Fragment() { }

        FragmentRecord IHostedFragment.Record { get { return _record; } }

        public FragmentActivity Activity { get { return _record.Activity as FragmentActivity; } }
        public FragmentManager FragmentManager { get { return _record.Engine != null ? (FragmentManager)_record.Engine.Owner : null; } }
        public View View { get { return _record.View; } }
        public string Tag { get { return _record.Tag; } }
        public int Id { get { return _record.ContainerId; } }

        public bool IsAdded { get { return _record.Activity != null && _record.Added; } }
        public bool IsHidden { get { return _record.Hidden; } }
        public bool IsVisible
        {
            get { return IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible; }
        }

        public global::Android.Content.Res.Resources Resources { get { return RequireActivity().Resources; } }

        FragmentActivity RequireActivity()
        {
            if (Activity == null) throw new Java.Lang.Exception("Fragment " + this + " not attached to Activity");
            return Activity;
        }

        public void StartActivity(Intent intent) { RequireActivity().StartActivity(intent); }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Ams.StartActivity(RequireActivity(), intent, requestCode, this);
        }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnLowMemory() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        internal virtual LayoutInflater MakeInflater() { return LayoutInflater.From(Activity); }
        internal virtual void AfterViewCreated(View view) { }
        internal virtual void AfterStart(bool started) { }
        internal virtual void AfterDestroyView() { }

        void IHostedFragment.PerformAttach(global::Android.App.Activity activity) { }
        /// <summary>
        /// The saved state is always null here, so no instance state is ever restored to a
        /// fragment, unlike the support library after a recreation.
        /// </summary>
        void IHostedFragment.PerformCreate() { OnCreate(null); }
        View IHostedFragment.PerformCreateView(ViewGroup container) { return OnCreateView(MakeInflater(), container, null); }
        void IHostedFragment.PerformViewCreated(View view)
        {
            if (view != null) OnViewCreated(view, null);
            AfterViewCreated(view);
        }
        void IHostedFragment.PerformStart() { OnStart(); AfterStart(true); }
        void IHostedFragment.PerformResume() { OnResume(); }
        void IHostedFragment.PerformPause() { OnPause(); }
        void IHostedFragment.PerformStop() { OnStop(); AfterStart(false); }
        void IHostedFragment.PerformDestroyView() { OnDestroyView(); AfterDestroyView(); }
        void IHostedFragment.PerformDestroy() { OnDestroy(); }
        void IHostedFragment.PerformHiddenChanged(bool hidden) { OnHiddenChanged(hidden); }
    }

    public partial class DialogFragment
    {
        readonly DialogHost _host;

        public DialogFragment()
        {
            _host = new DialogHost(this);
            _host.OnDismiss = d => OnDismiss(d);
        }

        public global::Android.App.Dialog Dialog { get { return _host.Dialog; } }

        /// <summary>
        /// Style and theme are ignored, so the dialog keeps its default look; the support library
        /// applies them to the dialog it creates.
        /// </summary>
        public void SetStyle(int style, int theme) { }

        public bool Cancelable
        {
            get { return _host.Cancelable; }
            set
            {
                _host.Cancelable = value;
                if (Dialog != null) Dialog.Cancelable = value;
            }
        }

        public void Show(FragmentManager manager, string tag) { _host.Show(manager.Engine, tag); }

        public int Show(FragmentTransaction transaction, string tag)
        {
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        public void Dismiss() { _host.Dismiss(); }

        public virtual void OnDismiss(IDialogInterface dialog) { _host.DismissedByDialog(); }

        internal override LayoutInflater MakeInflater()
        {
            _host.Made(new global::Android.App.Dialog(Activity));
            return base.MakeInflater();
        }

        internal override void AfterViewCreated(View view) { _host.ViewCreated(view); }
        internal override void AfterStart(bool started) { _host.Started(started); }
        internal override void AfterDestroyView() { _host.ViewDestroyed(); }
    }

    public partial class FragmentActivity
    {
        FragmentManager _fragments;

        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager
        {
            get { return _fragments ?? (_fragments = new FragmentManager(this)); }
        }

        internal override void DispatchFragments(LifeState state)
        {
            base.DispatchFragments(state);
            SupportFragmentManager.Engine.MoveHost(FragmentStateOf(state));
        }

        // A fragment's request carries its index in the upper 16 bits, as in the support library.
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            var f = Ams.TakeFragmentRequest(requestCode);
            if (f != null) f.OnActivityResult(requestCode & 0xffff, (int)resultCode, data);
        }
    }
}
