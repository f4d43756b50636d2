/*
 * Lists the community runs of the session's current city. Each navigator update shows the loading
 * screen and requests that city's runs, and the one-shot response handler fills a
 * CommunityRunAdapter or, on error, shows the empty view. Tapping a row opens the run detail
 * screen by id, while tapping the header or the empty view opens the community-run editorial page.
 * The menu title follows the current city and is refreshed on view creation, after a successful
 * load and when visibility changes.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using Cybebex.communityrun;

using Cybebex.Utils;
using Cybebex.BL;
using Cybebex.BL.Constants;

namespace Cybebex.Screens.CommunityRun
{
    [Activity(Label = "CommunityRunFragment")]
	public class CommunityRunFragment : ACybebexScreen
	{
		// DATA
		private CommunityRunAdapter _adapter;

		// UI
        private ListView _listView;
        private LoadingScreen _loadingScreen;
        private LinearLayout _emptyView;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            // Same segment as the "community_run" part of the navigator URLs built below.
            _path = "community_run";
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View _contentView = inflater.Inflate(Resource.Layout.page_community_run, container, false);

            _listView = _contentView.FindViewById<ListView>(Resource.Id.page_community_run_list);
            _loadingScreen = _contentView.FindViewById<LoadingScreen>(Resource.Id.loadingscreen);
            _loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");

			// The header is attached before any adapter is set, so row positions start at 1.
			View _headerView = inflater.Inflate(Resource.Layout.page_community_run_header, null);
			_listView.AddHeaderView(_headerView);
            _headerView.Click += _onInfo;

			_emptyView = _contentView.FindViewById<LinearLayout>(Resource.Id.page_community_run_empty);
            TextView _textTitle = _emptyView.FindViewById<TextView>(Resource.Id.page_community_run_empty_title);

            _textTitle.Text = TranslationManager.GetTranslation("communityruns-norun", "No run is available in this city.");

			// The ListView shows this view whenever the adapter is empty. It starts hidden so it
			// doesn't flash before the first load.
			_listView.EmptyView = _emptyView;
			_listView.EmptyView.Visibility = ViewStates.Gone;
			_emptyView.Click += _onInfo;

			_listView.DividerHeight = 0;
			_listView.Divider = null;
			_listView.ItemClick += _onItemClick;

            setMenuItems();

            FontManager.applyFonts(_contentView);

			return _contentView;
		}

        /// <summary>
        /// Only the empty-view title is re-translated, and only once after a language change,
        /// because the flag is cleared afterwards.
        /// </summary>
        protected override void _updateTranslations()
        {
            if (_languageChanged == true)
            {
                TextView _textTitle = _emptyView.FindViewById<TextView>(Resource.Id.page_community_run_empty_title);
                _textTitle.Text = TranslationManager.GetTranslation("communityruns-norun", "No run is available in this city.");

                _languageChanged = false;
            }
        }

        private void _onInfo(object sender, EventArgs e)
        {
            // Opens the editorial page, passing the CommunityRun enum value as an integer
            // parameter.
            Navigator.SetURL("root/main_activity/community_run/edito:" + (int)ScreenEditoType.CommunityRun, false);
        }

        protected override void NavigatorUpdate(AppNavigatorData data)
        {
            // Without a current city nothing is loaded, and the loading screen is never shown.
            if (AppSessionData.CURRENT_CITY != null)
            {
                _loadingScreen.Show();
                _loadCommunityRuns(AppSessionData.CURRENT_CITY.Id);

                // Hidden again on every reload so a previous error state doesn't stay visible
                // while loading.
                _listView.EmptyView.Visibility = ViewStates.Gone;
            }
        }

		private void _loadCommunityRuns(int id)
		{
            // The handler is attached before the request so a response raised during the call is
            // still caught.
            AppSessionData.OnCityCommunityRunResponse += _onCityCommunityRunLoaded;
			AppSessionData.LoadCityCommunityRuns(id);
		}

		private void _onCityCommunityRunLoaded(object sender, AppSessionData.AppSessionArgs e)
		{
            // Detaching first makes the handler one-shot, so each navigator update handles exactly
            // one response.
            AppSessionData.OnCityCommunityRunResponse -= _onCityCommunityRunLoaded;

            if (e.Error.CompareTo(ErrorType.NO_ERROR) == 0)
            {
                Activity.RunOnUiThread(() =>
                {
                    _loadingScreen.Hide();

                    _adapter = new CommunityRunAdapter(Activity, e.CityCommunityRuns, true);
                    _listView.Adapter = _adapter;

                    // Refreshes the title in case the current city changed since the view was
                    // created.
                    setMenuItems();
                });
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    _loadingScreen.Hide();
                    _listView.EmptyView.Visibility = ViewStates.Visible;
                });
            }

            // Cancels the city request after either outcome, since its response is already
            // handled.
            AppSessionData.CancelCityCommunityRuns();
		}

		private void _onItemClick(object sender,AdapterView.ItemClickEventArgs e)
		{
			// Subtracts one for the header at position 0. For example, clicking position 2 reads
			// adapter item 1. An id of -1 means there is no run to open.
			int _id = _adapter.ItemData(e.Position - 1);
			if (_id != -1)
			{
                Navigator.SetURL("root/main_activity/community_run/cr_detail:" + _id, false);
			}
		}

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (AppSessionData != null)
            {
                // Detaches the response handler in case the fragment is destroyed before the
                // response arrives.
                AppSessionData.OnCityCommunityRunResponse -= _onCityCommunityRunLoaded;
            }

            if ( _loadingScreen != null)
            {
                _loadingScreen.Dispose();
                _loadingScreen = null;
            }

            if (_listView != null)
            {
                _listView.Dispose();
                _listView = null;
            }
        }

		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);
            setMenuItems();
		}

        /// <summary>
        /// Needs both the session data and the menu. The title falls back to empty when there is no
        /// current city.
        /// </summary>
        private void setMenuItems()
        {
            if (AppSessionData != null && Menu != null)
            {
                if (AppSessionData.CURRENT_CITY != null)
                {
                    Menu.SetPageTitle(AppSessionData.CURRENT_CITY.Name);
                }
                else
                {
                    Menu.SetPageTitle(string.Empty);
                }

                Menu.RightAction("city");
            }
        }
	}
}
