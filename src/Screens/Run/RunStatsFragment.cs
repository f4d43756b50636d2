/*
 * Shows the run's live figures. SetElapsedTime receives the clock from outside and keeps it in
 * _elapsed, so UpdateStats, run on each navigator update, can redraw the time along with the
 * RunManager's distance, pace or speed, averages and spot count. The user's RunUnitType chooses
 * speed or pace for both the labels and the values.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.Constants;
using Cybebex.Tools;
using Cybebex.Utils;

namespace Cybebex.Screens.Run
{
	/// <summary>r_stats: the live figures of the run (time, distance, pace or speed, spots found).</summary>
	public class RunStatsFragment : ACybebexScreen
	{
		private TimeSpan _elapsed;

		public RunStatsFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.RunStatsLayout, container, false);
			FontManager.applyFonts(view);
			return view;
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			UpdateStats();
		}

		protected override void _updateTranslations()
		{
			bool speed = WelvoLorEngine.Instance.UserManager.User.RunUnitType == RunUnitType.Speed;
			_label(Resource.Id.Run_Stats_Pace_Label, speed ? "run-ring-speed" : "run-ring-pace", speed ? "speed" : "pace");
			_label(Resource.Id.Run_Stats_AvgPace_Label, speed ? "run-avgspeed" : "run-avgpace", speed ? "average speed" : "average pace");
			_label(Resource.Id.Run_Stats_SpotsFound, "run-spotsfound", "spots found");
			_languageChanged = false;
		}

		private void _label(int id, string key, string text)
		{
			// Needs the view to exist; _updateTranslations is its only caller.
			View.FindViewById<TextView>(id).Text = TranslationManager.GetTranslation(key, text);
		}

		public void SetElapsedTime(TimeSpan elapsed)
		{
			_elapsed = elapsed;
			if (View != null)
				View.FindViewById<TextView>(Resource.Id.Run_Stats_ElapsedTime).Text = string.Format("{0:00}:{1:00}:{2:00}", (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
		}

		public void UpdateStats()
		{
			if (View == null)
				return;
			SetElapsedTime(_elapsed);
			var runManager = WelvoLorEngine.Instance.RunManager;
			var stats = runManager.StatsData;
			// With no StatsData, the distance and pace fields keep their earlier text, while the
			// spot count is still refreshed.
			if (stats != null)
			{
				bool speed = WelvoLorEngine.Instance.UserManager.User.RunUnitType == RunUnitType.Speed;
				_value(Resource.Id.Run_Stats_Distance, UUnits.GetValueInLocalSystem((float)stats.Distance, UnitType.Distance, 2));
				_value(Resource.Id.Run_Stats_Pace, speed ? UUnits.GetValueInLocalSystem((float)stats.Speed, UnitType.Speed, 1) : UUnits.GetValueInLocalSystem((float)stats.Pace, UnitType.Pace, 1));
				_value(Resource.Id.Run_Stats_AvgPace, speed ? UUnits.GetValueInLocalSystem((float)stats.AvgSpeed, UnitType.Speed, 1) : UUnits.GetValueInLocalSystem((float)stats.AvgPace, UnitType.Pace, 1));
			}
			View.FindViewById<TextView>(Resource.Id.Run_Stats_SpotsFoundCount).Text = runManager.SpotDiscovered.ToString();
		}

		private void _value(int id, UnitValue value)
		{
			View.FindViewById<TextView>(id).Text = value.Value + " " + value.Unit;
		}
	}
}
