// Stand-in for Android.Support.V4.App FragmentManager / FragmentTransaction over the device's fragment machinery.
using Android.Device;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentEngine Engine;

        internal FragmentManager(FragmentActivity host)
        {
            Engine = new FragmentEngine(host);
            Engine.Owner = this;
        }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(Engine); }

        public Fragment FindFragmentByTag(string tag) { return (Fragment)Engine.FindByTag(tag); }

        // Nothing is ever put on the back stack (the app never calls AddToBackStack).
        public void PopBackStack() { }

        /// <summary>
        /// Internal in this stub, though public in the support library.
        /// </summary>
        internal bool ExecutePendingTransactions() { return Engine.ExecutePending(); }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentSteps _steps;

        internal FragmentTransaction(FragmentEngine engine) { _steps = new FragmentSteps(engine); }

        FragmentTransaction Do(FragmentSteps.Op op, Fragment f, int containerId = 0, string tag = null)
        {
            _steps.Do(op, f, containerId, tag);
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) { return Do(FragmentSteps.Op.Add, fragment, 0, tag); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return Do(FragmentSteps.Op.Add, fragment, containerViewId, tag); }
        public FragmentTransaction Remove(Fragment fragment) { return Do(FragmentSteps.Op.Remove, fragment); }
        public FragmentTransaction Show(Fragment fragment) { return Do(FragmentSteps.Op.Show, fragment); }
        public FragmentTransaction Hide(Fragment fragment) { return Do(FragmentSteps.Op.Hide, fragment); }
        /// <summary>
        /// Attach and Detach are internal in this stub but public in the support library.
        /// </summary>
        internal FragmentTransaction Attach(Fragment fragment) { return Do(FragmentSteps.Op.Attach, fragment); }
        internal FragmentTransaction Detach(Fragment fragment) { return Do(FragmentSteps.Op.Detach, fragment); }

        public FragmentTransaction DisallowAddToBackStack() { return this; }

        public int Commit() { return _steps.Commit(); }

        public int CommitAllowingStateLoss() { return _steps.Commit(); }
    }
}
