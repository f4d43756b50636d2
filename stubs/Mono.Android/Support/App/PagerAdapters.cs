// Stand-in for Android.Support.V4.App FragmentPagerAdapter / FragmentStatePagerAdapter: pages are fragments
// added to the ViewPager (H2's PagerAdapter calls these), executed at once in FinishUpdate.
using System.Collections.Generic;
using Android.Views;

namespace Android.Support.V4.App
{
    // Pages stay in the manager when they leave the pager (detached), found again by tag.
    public abstract class FragmentPagerAdapter : global::Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager _manager;
        FragmentTransaction _transaction;

        protected FragmentPagerAdapter(FragmentManager fm) { _manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (_transaction == null) _transaction = _manager.BeginTransaction();
            string name = "android:switcher:" + container.Id + ":" + position;
            var f = _manager.FindFragmentByTag(name);
            if (f != null) _transaction.Attach(f);
            else
            {
                f = GetItem(position);
                _transaction.Add(container.Id, f, name);
            }
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (_transaction == null) _transaction = _manager.BeginTransaction();
            _transaction.Detach((Fragment)@object);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_transaction == null) return;
            _transaction.CommitAllowingStateLoss();
            _transaction = null;
            _manager.ExecutePendingTransactions();
        }

        public override bool IsViewFromObject(global::Android.Views.View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }
    }

    // Pages are removed when they leave the pager and made again by GetItem.
    public abstract class FragmentStatePagerAdapter : global::Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager _manager;
        readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();
        FragmentTransaction _transaction;

        protected FragmentStatePagerAdapter(FragmentManager fm) { _manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment f;
            if (_fragments.TryGetValue(position, out f) && f != null) return f;
            if (_transaction == null) _transaction = _manager.BeginTransaction();
            f = GetItem(position);
            _fragments[position] = f;
            _transaction.Add(container.Id, f, null);
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (_transaction == null) _transaction = _manager.BeginTransaction();
            _fragments.Remove(position);
            _transaction.Remove((Fragment)@object);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_transaction == null) return;
            _transaction.CommitAllowingStateLoss();
            _transaction = null;
            _manager.ExecutePendingTransactions();
        }

        public override bool IsViewFromObject(global::Android.Views.View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }
    }
}
