/*
 * Backs a ViewPager of run and profile screens. GetItem creates each fragment by reflection from a
 * type list, hands it the session data, navigator, level and optional menu bar, and sets a short
 * path string looked up by the fragment's type. Created fragments are tracked per position so
 * GetFragment can return the live page until DestroyItem drops it. Shared objects are held through
 * weak references, so the adapter does not keep them alive, and Clear empties every collection,
 * after which Count is 0.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Cybebex.Screens.Fragments;
using System;
using System.Linq;
using Cybebex.SAL.Responses;
using Cybebex.BL.Constants;

namespace Cybebex.Adapters.Run
{
    class RunAdapter : FragmentPagerAdapter
    {
		/// <summary>
		/// If a weak reference's target has been collected, Target is null and new fragments
		/// receive null for that object.
		/// </summary>
		System.WeakReference _appSessionData;
        System.WeakReference _navigator;
        System.WeakReference _menuBar;

        List<System.Type> _listPage;
        int _level;

        System.WeakReference _fragmentManager;

        /// <summary>
        /// Maps position to live fragment; GetItem fills it and DestroyItem prunes it.
        /// </summary>
        Dictionary<int, Android.Support.V4.App.Fragment> _dicoInstances = new Dictionary<int, Android.Support.V4.App.Fragment>();
        /// <summary>
        /// Maps fragment type to path string and is filled once in the constructor.
        /// </summary>
        Dictionary<System.Type, string> _dico = new Dictionary<System.Type, string>();

        public RunAdapter(FragmentManager fm, System.Collections.Generic.List<System.Type> list, AppSessionData sessionData, AppNavigator navigator, int level, Screens.MenuBar menuBar)
            : base(fm)
        {
            _listPage = list;
			_appSessionData =  new WeakReference(sessionData);
            _navigator = new WeakReference(navigator);
            _level = level;
            _fragmentManager = new WeakReference(fm);
            _menuBar = new WeakReference(menuBar);

            // Add throws on a duplicate key, so each type can appear only once.
            _dico.Add(typeof(Screens.MapExplorer.MapExplorerFragment), "map_explorer");
            _dico.Add(typeof(Screens.Run.RunSpotsFragment), "r_spots");
            _dico.Add(typeof(Screens.Run.RunStatsFragment), "r_stats");
            _dico.Add(typeof(Screens.Run.RunTrailsSpotsFragment), "r_trail");
            _dico.Add(typeof(ProfilActivitiesFragment), "p_activities");
            _dico.Add(typeof(ProfilPointsFragment), "p_points");
            _dico.Add(typeof(ProfilStatsFragment), "p_stats");

           
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            Android.Support.V4.App.Fragment fragment;
            fragment = System.Activator.CreateInstance(this._listPage[position]) as Android.Support.V4.App.Fragment; 
            
            (fragment as ACybebexScreen).AppSessionData = this._appSessionData.Target as AppSessionData ;
            (fragment as ACybebexScreen).Navigator = this._navigator.Target as AppNavigator;
            (fragment as ACybebexScreen).Level = this._level;
            // The menu bar is optional; when its target is gone, the fragment's Menu is left
            // unset.
            if (this._menuBar != null && this._menuBar.Target != null)
            {
                (fragment as ACybebexScreen).Menu = this._menuBar.Target as Cybebex.Screens.MenuBar;
            }
            System.Type fType = this._listPage[position];
            string path = string.Empty;
            // RunStatsFragment gets r_stats, while a page type missing from the map leaves path
            // null, so that fragment's Path is null.
            _dico.TryGetValue(fType, out path);

            (fragment as ACybebexScreen).Path = path;
            // Indexer assignment replaces any earlier instance for the same position instead of
            // throwing.
            _dicoInstances[position] = fragment;
            return fragment;
        }

        public override void DestroyItem (View container, int position, Java.Lang.Object @object)
        {
            base.DestroyItem (container, position, @object);
            // Removing the entry keeps GetFragment from returning a fragment the pager has
            // destroyed.
            _dicoInstances.Remove(position);
        }

        public Android.Support.V4.App.Fragment GetFragment(int position)
        {
            // The dictionary is null after Clear, in which case no fragment is returned.
            if (_dicoInstances != null)
            {
                Android.Support.V4.App.Fragment item;
               _dicoInstances.TryGetValue(position, out item);
               if (item != null)
               {
                   return item;
               }
               return null;
            }
            return null;
        }

        public override int Count
        {
            get
            {
                // Guarded because Clear sets the list to null.
                return (_listPage != null) ? _listPage.Count() : 0;
            }
        }
        
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // POSITION_NONE tells the ViewPager to treat every page as gone on
            // NotifyDataSetChanged, so all pages are rebuilt.
            return POSITION_NONE;
        }

        /// <summary>
        /// After this call, GetItem can no longer run, since the list and dictionaries it reads are
        /// null.
        /// </summary>
        public void Clear()
        {
            _appSessionData = null;
            
            if (_listPage != null)
            {
                _listPage.Clear();
                _listPage = null;
            }

            _navigator = null;
            _fragmentManager = null;

            if (_dico != null)
            {
                _dico.Clear();
                _dico = null;
            }

            if (_dicoInstances != null)
            {
                _dicoInstances.Clear();
                _dicoInstances = null;
            }

        }
    }
}
