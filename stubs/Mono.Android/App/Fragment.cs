// Stand-in for the native fragments (Android.App Fragment, DialogFragment, FragmentManager): the members the app
// uses, over the device's fragment machinery shared with the Support library.
using System;
using Android.Device;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class Fragment : IHostedFragment
    {
        readonly FragmentRecord _record = new FragmentRecord();

        public Fragment() { }

        FragmentRecord IHostedFragment.Record { get { return _record; } }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnResume() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }

        internal virtual LayoutInflater MakeInflater() { return LayoutInflater.From(_record.Activity); }
        internal virtual void AfterViewCreated(View view) { }
        internal virtual void AfterStart(bool started) { }
        internal virtual void AfterDestroyView() { }

        void IHostedFragment.PerformAttach(Activity activity) { }
        void IHostedFragment.PerformCreate() { }
        View IHostedFragment.PerformCreateView(ViewGroup container) { return OnCreateView(MakeInflater(), container, null); }
        void IHostedFragment.PerformViewCreated(View view) { AfterViewCreated(view); }
        void IHostedFragment.PerformStart() { AfterStart(true); }
        void IHostedFragment.PerformResume() { OnResume(); }
        void IHostedFragment.PerformPause() { }
        void IHostedFragment.PerformStop() { OnStop(); AfterStart(false); }
        void IHostedFragment.PerformDestroyView() { AfterDestroyView(); }
        void IHostedFragment.PerformDestroy() { OnDestroy(); }
        void IHostedFragment.PerformHiddenChanged(bool hidden) { }
    }

    public class DialogFragment : Fragment
    {
        readonly DialogHost _host;

        public DialogFragment()
        {
            _host = new DialogHost(this);
            _host.OnDismiss = d => _host.DismissedByDialog();
        }

        public Dialog Dialog { get { return _host.Dialog; } }

        public void Show(FragmentManager manager, string tag) { _host.Show(manager.Engine, tag); }

        public void Dismiss() { _host.Dismiss(); }

        internal override LayoutInflater MakeInflater()
        {
            // A plain Dialog on the host activity is made each time the view is created; Android's
            // DialogFragment gets its dialog from OnCreateDialog, which subclasses can override.
            _host.Made(new Dialog(((IHostedFragment)this).Record.Activity));
            return base.MakeInflater();
        }

        internal override void AfterViewCreated(View view) { _host.ViewCreated(view); }
        internal override void AfterStart(bool started) { _host.Started(started); }
        internal override void AfterDestroyView() { _host.ViewDestroyed(); }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentEngine Engine;

        internal FragmentManager(Activity host)
        {
            Engine = new FragmentEngine(host);
            Engine.Owner = this;
        }
    }
}
