/*
 * Builds the profile screen: a header with the current user's picture, status stamp, name and
 * points, three tab buttons, and a ViewPager holding the stats, points and activities fragments.
 * The tab buttons never switch pages directly; they set a navigator URL, and NavigatorUpdate maps
 * the resulting path to a page index. Selecting a page recolours the buttons. The UserManager's
 * OnUpdated event refreshes the header on the UI thread until OnDestroy unsubscribes. The menu bar
 * gets its title and settings action on creation, on translation updates and on visibility
 * changes.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Cybebex.Screens;
using Cybebex.SAL.Responses;
using Cybebex.Utils;
using Cybebex.Adapters.Run;
using Cybebex.BL;
using Cybebex.Tools;
using Cybebex.Constants;
using Android.Support.V4.View;
using Android.Support.V4.App;

using System.Collections.Generic;
using Com.Nostra13.Universalimageloader.Core;
using Android.Graphics.Drawables;

namespace Cybebex
{
	public class ProfilFragment : ACybebexScreen, ViewPager.IOnPageChangeListener
	{
		private ViewPager 	_viewPager;
		private ImageButton _upRankButton;
		private Button _statsButton;
		private Button _pointsButton;
		private RankUpdatedDialog _expertDialog;
		private Button _activitiesButton;
		private ImageButton _btnInfos;

		public ProfilFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{			
			var view = inflater.Inflate(Resource.Layout.sal_profil_fragment, container, false);

			// Load user
			User user = WelvoLorEngine.Instance.UserManager.User;

			// Profil image
			ImageLoader.Instance.DisplayImage(MediaPath.GetPath(user.Media, 190, 176), view.FindViewById<ImageView>(Resource.Id.profil_image));

			// Stamp
			view.FindViewById<ImageView>(Resource.Id.profil_status_stamp).SetImageDrawable(Resources.GetDrawable(UserUtils.UserStatusDrawable(user.Status)));
			_btnInfos = view.FindViewById<ImageButton>(Resource.Id.profil_infos_btn);
			_btnInfos.Click += _onInfos;

			// Number of points
			view.FindViewById<TextView>(Resource.Id.profil_number_of_points_txt).Text = TranslationManager.GetTranslation("global-points-many", "pts");

			// Expert button
			_upRankButton = view.FindViewById<ImageButton>(Resource.Id.profil_rank_updated_btn);
			_upRankButton.Click += _onExpertClick;

			// button
			_statsButton = view.FindViewById<Button>(Resource.Id.profil_menu_stats_btn);
			_statsButton.Click += _onStats;
			
			_pointsButton = view.FindViewById<Button>(Resource.Id.profil_menu_points_btn);
			_pointsButton.Click += _onPoints;

			_activitiesButton = view.FindViewById<Button>(Resource.Id.profil_menu_activities_btn);
			_activitiesButton.Click += _onActivities;
			
			// ViewPager
			_viewPager = view.FindViewById<ViewPager>(Resource.Id.profil_view_pager);
			// With three pages, a limit of 3 keeps every page's fragment alive while another page
			// is shown.
			_viewPager.OffscreenPageLimit = 3;
			_viewPager.SetOnPageChangeListener(this);
	
			// setMenuItems does nothing while Menu is null, which is why it is also called from
			// _updateTranslations and OnHiddenChanged.
			this.setMenuItems();
			_initViewPager();
									
			FontManager.applyFonts(view);
			
			// Update when edited
			WelvoLorEngine.Instance.UserManager.OnUpdated += _onUserUpdated;

			return view;
		}
		
		/// <summary>
		/// Reads this.View, so it works only once the view exists. It refreshes the user's name,
		/// status and points as well as the translated labels.
		/// </summary>
		protected override void _updateTranslations()
		{
			User user = WelvoLorEngine.Instance.UserManager.User;
			
			this.View.FindViewById<TextView>(Resource.Id.profil_heading).Text 			= user.Name;
			this.View.FindViewById<TextView>(Resource.Id.profil_status_text).Text 		= UserUtils.UserStatusTrad(user.Status);
			this.View.FindViewById<TextView>(Resource.Id.profil_number_of_points).Text = user.NumPoints.ToString();
			this.View.FindViewById<TextView>(Resource.Id.profil_number_of_points_txt).Text = TranslationManager.GetTranslation("global-points-many", "pts");

			_pointsButton.Text	= TranslationManager.GetTranslation("profile-menu-points", "POINTS");
			_activitiesButton.Text = TranslationManager.GetTranslation("profile-menu-activities", "ACTIVITIES");
			_statsButton.Text	= TranslationManager.GetTranslation("profile-menu-stats", "STATS");
			
			this.setMenuItems();
		}
		
		// Override
		// -----------------------
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// Runs the update handler once directly, so the header is filled as soon as the view
			// exists rather than on the first OnUpdated event.
			_onUserUpdated(this, System.EventArgs.Empty);
		}
		
		// Events Handlers
		// -----------------------
		private void _onUserUpdated(object sender, System.EventArgs e)
		{
			// The refresh is posted with RunOnUiThread, so it runs on the UI thread whichever
			// thread raised OnUpdated.
			this.Activity.RunOnUiThread(new System.Action(delegate {
				var user = WelvoLorEngine.Instance.UserManager.User;
				// Profil image
				this.View.FindViewById<ImageView>(Resource.Id.profil_image).SetImageBitmap(null);
				ImageLoader.Instance.DisplayImage(MediaPath.GetPath(user.Media, 190, 176), this.View.FindViewById<ImageView>(Resource.Id.profil_image));
				this.View.FindViewById<ImageView>(Resource.Id.profil_status_stamp).SetImageDrawable(Resources.GetDrawable(UserUtils.UserStatusDrawable(user.Status)));
				_updateTranslations();

				// Verify if we need to show the expert button
				if(user.CanBeExpert && user.Status.CompareTo(Cybebex.BL.Constants.UserStatus.Beginner) == 0) {
					_upRankButton.Visibility = ViewStates.Visible;
				} else {
					_upRankButton.Visibility = ViewStates.Gone;
				}
			}));
		}
		
		private void _onExpertClick(object sender, System.EventArgs e)
		{
			_expertDialog 		= new RankUpdatedDialog();
			var transaction 	= this.FragmentManager.BeginTransaction();
			_expertDialog.Show(transaction, "expert_fragment");
		}
		
		private void _onInfos(object sender, System.EventArgs e)
		{
			// The slide id is the integer value of EditoSlidesType.Register, appended after
			// editoSlide:.
			this.Navigator.SetURL("root/main_activity/profil/editoSlide:" + (int)EditoSlidesType.Register, false);
		}
			
		private void _onActivities(object sender, System.EventArgs e)
		{
			this.Navigator.SetURL("root/main_activity/profil/p_activities", false);
		}
		
		private void _onStats(object sender, System.EventArgs e)
		{
			this.Navigator.SetURL("root/main_activity/profil/p_stats", false);
		}

		private void _onPoints(object sender, System.EventArgs e)
		{
			this.Navigator.SetURL("root/main_activity/profil/p_points", false);
		}
		
		// Override
		// -----------------------
		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			// Indices follow the page order set in _initViewPager: 0 stats, 1 points, 2
			// activities. Any other path leaves the current page unchanged.
			switch(data.Path)
			{
				case "p_activities":
					_viewPager.SetCurrentItem(2, true);
					break;
				case "p_stats":
					_viewPager.SetCurrentItem(0, true);
					break;
				case "p_points":
					_viewPager.SetCurrentItem(1, true);
					break;
			}
		}
		
		private void _initViewPager()
		{
			// An adapter is built only when the pager has none.
			if(_viewPager.Adapter == null)
			{		
				var pages 	= new List<Type>();
				pages.Add(typeof(ProfilStatsFragment));
				pages.Add(typeof(ProfilPointsFragment));
				pages.Add(typeof(ProfilActivitiesFragment));
				
				// Child pages get level _level + 1 and share this screen's session data, navigator
				// and menu. The list order fixes the indices used by NavigatorUpdate and
				// OnPageSelected.
				_viewPager.Adapter = new RunAdapter(this.FragmentManager, pages, AppSessionData, Navigator, _level + 1, Menu);
			}
		}

		//
		// Interface: ViewPager.IOnPageChangeListener
		//
		public void OnPageScrollStateChanged(int state)
		{}
		
		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}
		
		/// <summary>
		/// The selected tab's button turns white and the other two take c_txt_orange; a position
		/// outside 0 to 2 leaves all three orange.
		/// </summary>
		public void OnPageSelected(int position)
		{
			this._statsButton.SetTextColor(position == 0 ? Android.Graphics.Color.ParseColor("#FFFFFF") : this.Resources.GetColor(Resource.Color.c_txt_orange));
			this._pointsButton.SetTextColor(position == 1 ? Android.Graphics.Color.ParseColor("#FFFFFF") : this.Resources.GetColor(Resource.Color.c_txt_orange));
			this._activitiesButton.SetTextColor(position == 2 ? Android.Graphics.Color.ParseColor("#FFFFFF") : this.Resources.GetColor(Resource.Color.c_txt_orange));
		}

		public override void OnDestroy()
		{
			
			base.OnDestroy();

			if(_viewPager != null)
			{
				_viewPager.Dispose();
				_viewPager = null;
			}

			if(_btnInfos != null)
			{
				_btnInfos.Click -= _onInfos;
				_btnInfos.Dispose();
				_btnInfos = null;
			}
			// Unsubscribing stops the engine-wide UserManager from calling back into this
			// destroyed fragment.
			WelvoLorEngine.Instance.UserManager.OnUpdated -= _onUserUpdated;
		}

		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);
			this.setMenuItems();
		}

		private void setMenuItems()
		{
			// When Menu is null, nothing changes.
			if(this.Menu != null)
			{
				this.Menu.SetPageTitle(TranslationManager.GetTranslation("profile-title", "PROFILE & ACTIVITY"));
				this.Menu.RightAction(MenuBarDetailRemove.ACTION_SETTINGS);
			}
		}
	}
}
