// Stand-in for Android.Support.V4.App FragmentPagerAdapter / FragmentStatePagerAdapter: pages are fragments
// added to the ViewPager (Support/View/ViewPager.cs calls these through PagerAdapter), executed at once in FinishUpdate.
using System.Collections.Generic;
using Android.Views;

namespace Android.Support.V4.App
{
    // What both adapters share: one transaction per pager update, committed at once in FinishUpdate.
    public abstract class FragmentPagerAdapterBase : global::Android.Support.V4.View.PagerAdapter
    {
        protected readonly FragmentManager _manager;
        FragmentTransaction _transaction;

        protected FragmentPagerAdapterBase(FragmentManager fm) { _manager = fm; }

        public abstract Fragment GetItem(int position);

        protected FragmentTransaction Transaction
        {
            get { return _transaction ?? (_transaction = _manager.BeginTransaction()); }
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

    // Pages stay in the manager when they leave the pager (detached), found again by tag.
    public abstract class FragmentPagerAdapter : FragmentPagerAdapterBase
    {
        protected FragmentPagerAdapter(FragmentManager fm) : base(fm) { }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            string name = "android:switcher:" + container.Id + ":" + position;
            var f = _manager.FindFragmentByTag(name);
            if (f != null) Transaction.Attach(f);
            else
            {
                f = GetItem(position);
                Transaction.Add(container.Id, f, name);
            }
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            Transaction.Detach((Fragment)@object);
        }
    }

    // Pages are removed when they leave the pager and made again by GetItem.
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapterBase
    {
        readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment f;
            if (_fragments.TryGetValue(position, out f) && f != null) return f;
            f = GetItem(position);
            _fragments[position] = f;
            Transaction.Add(container.Id, f, null);
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _fragments.Remove(position);
            Transaction.Remove((Fragment)@object);
        }
    }
}
