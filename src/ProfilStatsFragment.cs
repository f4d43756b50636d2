/*
 * Shows the user's exploration, performance, running-time and community statistics once a stats
 * request returns. NavigatorUpdate loads once until an error clears _isLoaded, and
 * _updateTranslations reloads after a language change. Each start first releases the previous
 * parser through _killParser, and the callbacks hide the loading screen on the UI thread. _setText
 * then fills every label: it picks how many favourite spot icons to show from the size of
 * TopTypeSpots and converts distance, speed and pace into the local unit system.
 */
using System;
using Android.App;
using Android.OS;
using SAL = Cybebex.SAL;
using Cybebex.Screens;
using Cybebex.SAL.Responses;
using System.Linq;
using Android.Widget;
using Cybebex.BL;
using Android.Graphics;
using Android.Views;
using Cybebex.Utils;
using Cybebex.Tools;
using Cybebex.Constants;
using Android.Graphics.Drawables;
using Cybebex.BL.Constants;

namespace Cybebex
{
	public class ProfilStatsFragment : ACybebexScreen
	{
		/// <summary>
		/// The request in flight, or null; created in _loadStats and released only by _killParser.
		/// </summary>
		private SAL.UserStatsParser _statsParser;
		private LoadingScreen _loadingScreen;
		/// <summary>
		/// Prevents a fetch on every navigator update; the error handlers set it back to false so a
		/// later update retries.
		/// </summary>
		private bool _isLoaded = false;

		public ProfilStatsFragment() : base() { }
		
		public override View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{			
			// Set layout
			var layout = inflater.Inflate(Resource.Layout.Profil_Stats, container, false);
			_loadingScreen = layout.FindViewById<LoadingScreen>(Resource.Id.profil_stats_loadingscreen);
			// Set loading.
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");

			FontManager.applyFonts (layout);
			
			return layout;
		}
		
		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			if(!_isLoaded) {
				// Release any earlier parser first, since _loadStats replaces the field without
				// detaching its handlers.
				_killParser();
				_loadingScreen.Show();
				_loadStats();
				_isLoaded = true;
			}
		}

		protected override void _updateTranslations ()
		{
			// _languageChanged is set by the base screen; the request is redone because it carries
			// the user's language.
			if(_languageChanged) {
				_killParser();
				_loadingScreen.Show();
				_loadStats();
				_languageChanged = false;
			}
		}

		private void _loadStats()
		{
			// Handlers are attached before LoadData is called so that a completion event has a
			// receiver.
			_statsParser = new SAL.UserStatsParser();
			_statsParser.OnError += _onParserError;
			_statsParser.OnIOError += _onParserIOError;
			_statsParser.OnReady += _onParserReady;
			
			_statsParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_statsParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			
			_statsParser.LoadData();
		}
		
		private void _onParserError(object sender, SAL.AParser<SAL.Responses.UserStats>.OnErrorEventArgs e)
		{
			// A failure leaves any values already shown in place and only hides the loading
			// screen.
			_isLoaded = false;
			_killParser();
			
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
			// Views are updated through RunOnUiThread, because Android allows view changes only on
			// the UI thread.
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
				this._setText(e.Data);
			});
			
			// If a newer parser has replaced this one meanwhile, the newer one is left running.
			if (sender == _statsParser)
				_killParser();
		}
		
		public override void OnDestroy()
		{
			_killParser();
			base.OnDestroy();
		}

		/// <summary>
		/// Unhooks the three handlers before Cancel and Dispose so nothing from this parser reaches
		/// the fragment afterwards; with a null field it does nothing, so callers need no check.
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

		private void _setText (UserStats data)
		{
			View.FindViewById<TextView>(Resource.Id.stats_section1).Text = TranslationManager.GetTranslation("profile-stats-exploration", "EXPLORATION");
			View.FindViewById<TextView>(Resource.Id.stat_num_spotdiscovered).Text = data.SpotsDiscovered.ToString();
			View.FindViewById<TextView>(Resource.Id.stat_num_spotdiscovered_txt).Text = TranslationManager.GetTranslation("profile-stats-spotsdiscovered", "SPOTS DISCOVERED");
			View.FindViewById<TextView>(Resource.Id.stat_num_spotexplored).Text = data.SpotsExplored.ToString(); 
			View.FindViewById<TextView>(Resource.Id.stat_num_spotexplored_txt).Text = TranslationManager.GetTranslation("profile-stats-spotsexplored", "SPOTS EXPLORED");
			View.FindViewById<TextView>(Resource.Id.stat_avg_spotexplored).Text = data.AvgSpotsPerRun.ToString();
			View.FindViewById<TextView>(Resource.Id.stat_avg_spotexplored_txt).Text = TranslationManager.GetTranslation("profile-stats-avgspotsperrun", "AVG SPOTS / RUN");

			// With no favourite types the whole icon row is hidden.
			if(data.TopTypeSpots.Count() == 0) {
				View.FindViewById<FrameLayout>(Resource.Id.stat_top3_fav_container).Visibility = ViewStates.Gone;
			}

			// The count decides how many icon slots get a drawable: with 2 entries, icons 1 and 2
			// are filled from entries 0 and 1 and the third container is hidden. Every icon is
			// drawn with the approved status.
			switch(data.TopTypeSpots.Count()) {
			case 0:
				View.FindViewById<FrameLayout>(Resource.Id.stat_top3_fav_container).Visibility = ViewStates.Gone;
				break;
			case 1:
				View.FindViewById<ImageView>(Resource.Id.stats_icon_1).SetImageDrawable(Resources.GetDrawable(SpotUtils.SpotDrawable(data.TopTypeSpots[0],SpotStatus.Approved,Resources)));
				View.FindViewById<FrameLayout>(Resource.Id.stat_top3_fav_container_2).Visibility = ViewStates.Gone;
				View.FindViewById<FrameLayout>(Resource.Id.stat_top3_fav_container_3).Visibility = ViewStates.Gone;
				break;
			case 2:
				View.FindViewById<ImageView>(Resource.Id.stats_icon_1).SetImageDrawable(Resources.GetDrawable(SpotUtils.SpotDrawable(data.TopTypeSpots[0],SpotStatus.Approved,Resources)));
				View.FindViewById<ImageView>(Resource.Id.stats_icon_2).SetImageDrawable(Resources.GetDrawable(SpotUtils.SpotDrawable(data.TopTypeSpots[1],SpotStatus.Approved,Resources)));
				View.FindViewById<FrameLayout>(Resource.Id.stat_top3_fav_container_3).Visibility = ViewStates.Gone;
				break;
			case 3:
				View.FindViewById<ImageView>(Resource.Id.stats_icon_1).SetImageDrawable(Resources.GetDrawable(SpotUtils.SpotDrawable(data.TopTypeSpots[0],SpotStatus.Approved,Resources)));
				View.FindViewById<ImageView>(Resource.Id.stats_icon_2).SetImageDrawable(Resources.GetDrawable(SpotUtils.SpotDrawable(data.TopTypeSpots[1],SpotStatus.Approved,Resources)));
				View.FindViewById<ImageView>(Resource.Id.stats_icon_3).SetImageDrawable(Resources.GetDrawable(SpotUtils.SpotDrawable(data.TopTypeSpots[2],SpotStatus.Approved,Resources)));
				break;
			}

			View.FindViewById<TextView>(Resource.Id.stat_fav_title).Text =  TranslationManager.GetTranslation("profile-stats-top3spots", "TOP 3 FAVORITE SPOTS");
			View.FindViewById<TextView>(Resource.Id.stats_section2).Text = TranslationManager.GetTranslation("profile-stats-performance", "PERFORMANCE");
			View.FindViewById<TextView>(Resource.Id.stat_num_total_run).Text = data.NumRuns.ToString();
			View.FindViewById<TextView>(Resource.Id.stat_num_total_run_txt).Text = TranslationManager.GetTranslation("profile-perfo-totalofruns", "TOTAL OF RUNS");
			
			// The third argument is 0 for the total distance and 1 for the three averages below;
			// the returned value and unit go to separate labels.
			UnitValue distanceValue = UUnits.GetValueInLocalSystem(data.TotalDistance, UnitType.Distance, 0);
			View.FindViewById<TextView> (Resource.Id.stat_num_total_dist).Text = distanceValue.Value;
			View.FindViewById<TextView> (Resource.Id.stat_num_total_dist_sign).Text = distanceValue.Unit;
			View.FindViewById<TextView> (Resource.Id.stat_num_total_dist_txt).Text = TranslationManager.GetTranslation ("profile-perfo-totaldistance", "TOTAL DISTANCE");

			UnitValue speedValue = UUnits.GetValueInLocalSystem(data.AvgSpeed, UnitType.Speed, 1);
			View.FindViewById<TextView>(Resource.Id.stat_avg_speed).Text = speedValue.Value;
			View.FindViewById<TextView>(Resource.Id.stat_avg_speed_sign).Text = speedValue.Unit;
			View.FindViewById<TextView>(Resource.Id.stat_avg_speed_txt).Text = TranslationManager.GetTranslation("profile-perfo-avgspeed", "AVG SPEED");

			UnitValue distanceRunValue = UUnits.GetValueInLocalSystem(data.AvgDistancePerRun, UnitType.Distance, 1);
			View.FindViewById<TextView>(Resource.Id.stat_num_avg_dist).Text = distanceRunValue.Value;
			View.FindViewById<TextView>(Resource.Id.stat_num_avg_dist_sign).Text = distanceRunValue.Unit;
			View.FindViewById<TextView>(Resource.Id.stat_avg_dist_txt).Text = TranslationManager.GetTranslation("profile-perfo-avgdistancerun", "AVG DISTANCE/RUN");

			UnitValue paceValue = UUnits.GetValueInLocalSystem(data.AvgPace, UnitType.Pace, 1);
			View.FindViewById<TextView>(Resource.Id.stat_pace_avg).Text = paceValue.Value;
			View.FindViewById<TextView>(Resource.Id.stat_pace_avg_sign).Text = paceValue.Unit;
			View.FindViewById<TextView>(Resource.Id.stat_pace_avg_txt).Text = TranslationManager.GetTranslation("profile-perfo-avgpace", "AVG PACE");



			// TimeSpentRunning is turned into text and parsed as a number of seconds; if parsing
			// fails the value stays 0 and the time reads 0 h 0 min 0 s.
			double checkRepresentationInNumbers = 0; 
			Double.TryParse (data.TimeSpentRunning + "", out checkRepresentationInNumbers);
			TimeSpan api_time = TimeSpan.FromSeconds (checkRepresentationInNumbers);

			// Hours come from TotalHours cut to an integer, so they are not capped at a day: 3725
			// seconds gives 1 h 2 min 5 s, and 90000 seconds gives 25 h 0 min 0 s.
			View.FindViewById<TextView>(Resource.Id.stat_time_hours).Text = ((int)api_time.TotalHours).ToString();
			View.FindViewById<TextView>(Resource.Id.stat_time_hours_txt).Text = TranslationManager.GetTranslation("global-hour-short", "h");
			View.FindViewById<TextView>(Resource.Id.stat_time_mins).Text = api_time.Minutes.ToString();
			View.FindViewById<TextView>(Resource.Id.stat_time_mins_txt).Text = TranslationManager.GetTranslation("global-minute-short", "min");
			View.FindViewById<TextView>(Resource.Id.stat_time_secs).Text = api_time.Seconds.ToString();
			View.FindViewById<TextView>(Resource.Id.stat_time_secs_txt).Text = TranslationManager.GetTranslation("global-seconde-short", "sec");
			View.FindViewById<TextView>(Resource.Id.stat_section3).Text = TranslationManager.GetTranslation("profile-perfo-timespent", "TIME SPENT TO RUN"); 


			// The community section shows the count of community runs with its label.
			View.FindViewById<TextView>(Resource.Id.stat_section4).Text = TranslationManager.GetTranslation("profile-stats-community", "COMMUNITY");
			View.FindViewById<TextView>(Resource.Id.stat_num_commu_run).Text = data.NumCommunityRuns.ToString();
			View.FindViewById<TextView>(Resource.Id.stat_num_commu_run_txt ).Text = TranslationManager.GetTranslation("profile-communityruns", "COMMUNITY RUNS");
		}
	}
}
