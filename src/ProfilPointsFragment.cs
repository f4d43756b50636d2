/*
 * Shows the user's point statistics: total points, average points per run, and two horizontal bars
 * sized by the share of points from exploring and from performance. NavigatorUpdate and
 * _updateTranslations both start a request through _loadStats, and each first calls _killParser so
 * that only one parser is live and an older one can no longer raise events here. The parser
 * callbacks hide the loading screen and, on success, fill the views through _setText on the UI
 * thread. An error clears _isLoaded so that the next navigator update tries again.
 */
using System;
using Android.App;
using Android.OS;
using SAL = Cybebex.SAL;
using Cybebex.Screens;
using Cybebex.SAL.Responses;
using Android.Widget;
using Cybebex.BL;
using Android.Views;
using Cybebex.Utils;
using Android.Graphics;

namespace Cybebex
{
	internal class ProfilPointsFragment : ACybebexScreen
	{
		/// <summary>
		/// The request in flight, or null when there is none; created in _loadStats and released
		/// only through _killParser.
		/// </summary>
		private SAL.UserStatsParser _statsParser;
		private LoadingScreen _loadingScreen;
		/// <summary>
		/// Set once a load starts so repeated navigator updates do not fetch again; either error
		/// handler resets it.
		/// </summary>
		private bool _isLoaded = false;

		public ProfilPointsFragment() : base() { }

		public override View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// Set layout
			var layout = inflater.Inflate(Resource.Layout.Profil_Points, container, false);
			_loadingScreen = layout.FindViewById<LoadingScreen>(Resource.Id.profil_pts_loadingscreen);
			// Set loading.
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");

			FontManager.applyFonts (layout);

			return layout;
		}

		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			if(!_isLoaded) {
				// An earlier parser is released first, since _loadStats overwrites the field
				// without detaching its handlers.
				_killParser();
				_loadingScreen.Show();
				_loadStats();
				_isLoaded = true;
			}
		}

		private void _loadStats()
		{
			_statsParser = new SAL.UserStatsParser();
			_statsParser.OnError += _onParserError;
			_statsParser.OnIOError += _onParserIOError;
			_statsParser.OnReady += _onParserReady;
			
			// The request carries the current user's language, which is why a language change
			// triggers a reload.
			_statsParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_statsParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			
			_statsParser.LoadData();
		}

		protected override void _updateTranslations ()
		{
			// _languageChanged is set by the base screen; the stats are requested again with the
			// user's current language value.
			if(_languageChanged) {
				_killParser();
				_loadingScreen.Show();
				_loadStats();
				_languageChanged = false;
			}
		}

		private void _onParserError(object sender, SAL.AParser<SAL.Responses.UserStats>.OnErrorEventArgs e)
		{
			_isLoaded = false;
			_killParser();
			
			// View changes are posted to the UI thread, because Android views may only be touched
			// there.
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
			});
		}

		private void _onParserIOError(object sender, EventArgs e)
		{
			_isLoaded = false;
			_killParser();
			
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
			});
		}
		
		private void _onParserReady(object sender, SAL.AParser<SAL.Responses.UserStats>.OnReadyEventArgs e)
		{
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
				this._setText(e.Data);
			});
			
			// Only the parser that is still current is released; if a newer request has replaced
			// it meanwhile, that one keeps running.
			if (sender == _statsParser)
				_killParser();
		}
		
		public override void OnDestroy()
		{
			_killParser();
			base.OnDestroy();
		}

		/// <summary>
		/// Detaches all three handlers before Cancel and Dispose so a late callback from this
		/// parser cannot reach the fragment, then clears the field; with a null field it does
		/// nothing, so it can be called repeatedly.
		/// </summary>
		private void _killParser()
		{
			if (_statsParser != null) {
				_statsParser.OnError -= _onParserError;
				_statsParser.OnIOError -= _onParserIOError;
				_statsParser.OnReady -= _onParserReady;
				_statsParser.Cancel();
				_statsParser.Dispose();
				_statsParser = null;
			}
		}

		private void _setText(UserStats data){
			View.FindViewById<TextView>(Resource.Id.pts_num_points).Text = data.TotalPoints.ToString();
			View.FindViewById<TextView>(Resource.Id.pts_num_points_points).Text	= TranslationManager.GetTranslation("global-points-many", "pts");
			// N1 keeps one decimal place, so 12.34 is shown as 12.3.
			View.FindViewById<TextView>(Resource.Id.pts_avg_points).Text = data.AvgPointsPerRun.ToString("N1");
			View.FindViewById<TextView>(Resource.Id.pts_avg_points_pts).Text = TranslationManager.GetTranslation("global-points-many", "pts");
			View.FindViewById<TextView>(Resource.Id.pts_avg_point_text).Text = TranslationManager.GetTranslation("profile-stats-avgpointsperrun", "AVG POINTS PER RUN");
			View.FindViewById<TextView>(Resource.Id.pts_num_points_txt).Text = TranslationManager.GetTranslation("profile-stats-totalpoints", "TOTAL POINTS");
			View.FindViewById<TextView>(Resource.Id.pts_num_explor).Text = Math.Round(data.PercentExploring).ToString();
			View.FindViewById<TextView>(Resource.Id.pts_num_explor_sign).Text = "% " + TranslationManager.GetTranslation("profile-stats-exploring", "EXPLORING");
			View.FindViewById<TextView>(Resource.Id.pts_num_perfo).Text = Math.Round(data.PercentPerformance).ToString();
			View.FindViewById<TextView>(Resource.Id.pts_num_perfo_sign).Text = "% " + TranslationManager.GetTranslation("profile-stats-performance", "PERFORMANCE");


			View.FindViewById<TextView>(Resource.Id.pts_percent_title).Text = TranslationManager.GetTranslation("profile-stats-yourpointscomefrom", "YOUR POINTS COME FROM");

			// Space for the bars is the screen width minus 40 pixels; a 1080-pixel-wide screen
			// gives 1040.
			int mWidth = Resources.DisplayMetrics.WidthPixels - 40;

			// Bar width scales with the percentage: 25 on that screen gives 1040 * 0.25 = 260
			// pixels, with a height of 29 dp converted to pixels.
			var lp = new RelativeLayout.LayoutParams((int)(mWidth * (data.PercentExploring/100)), DisplayUtils.DpToPx(Activity, 29));

			// Above 50 the number and its label turn white; otherwise the label container gets a
			// left margin equal to the bar width, 260 pixels in the example.
			if(data.PercentExploring > 50) {
				View.FindViewById<TextView>(Resource.Id.pts_num_explor).SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
				View.FindViewById<TextView>(Resource.Id.pts_num_explor_sign).SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
			} else {
				var lpd = new RelativeLayout.LayoutParams(
					ViewGroup.LayoutParams.WrapContent, 
					ViewGroup.LayoutParams.WrapContent);
				lpd.LeftMargin = (int)(mWidth * (data.PercentExploring/100));
				View.FindViewById<LinearLayout>(Resource.Id.pts_expl_container).LayoutParameters = lpd;
			}
			View.FindViewById<View>(Resource.Id.pts_explor_bg_cir).LayoutParameters = lp;

			// The performance bar repeats the same sizing and placement rules using
			// PercentPerformance.
			lp = new RelativeLayout.LayoutParams( (int)(mWidth * (data.PercentPerformance/100)), DisplayUtils.DpToPx(Activity, 29));

			if(data.PercentPerformance > 50) {
				View.FindViewById<TextView>(Resource.Id.pts_num_perfo).SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
				View.FindViewById<TextView>(Resource.Id.pts_num_perfo_sign).SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
			} else {
				var lpd = new RelativeLayout.LayoutParams(
					ViewGroup.LayoutParams.WrapContent, 
					ViewGroup.LayoutParams.WrapContent);
				lpd.LeftMargin = (int)(mWidth * (data.PercentPerformance/100));
				View.FindViewById<LinearLayout>(Resource.Id.pts_performance_container).LayoutParameters = lpd;
			}
			View.FindViewById<View>(Resource.Id.pts_perfo_bg_cir).LayoutParameters = lp;
		}
	}
}
