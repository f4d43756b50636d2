/*
 * Drives a run from the screen while the run itself lives in a background service reached two
 * ways. StartService and BindService keep it alive and hand back a Messenger that _send uses for
 * status strings: togglePause, lockRun, unlockRun, saveRun. RunReceiver takes its timer, location
 * and status broadcasts and refreshes the header and the pager pages. Page changes go through
 * Navigator URLs, and NavigatorUpdate moves the pager. Finishing opens a dialog whose delete
 * branch cancels the run and stops the service. Its save branch sends saveRun and waits for a
 * RunManager event, then shows the rank dialog, the feedback page or an error. _isRunning,
 * _isPaused, _isLocked and _dialog are the state these paths share.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Cybebex.Adapters.Run;
using Cybebex.BL;
using Cybebex.Constants;
using Cybebex.Screens.Dialogs;
using Cybebex.Screens.MapExplorer;
using Cybebex.Tools;
using Cybebex.Utils;
using cybebex.Services;

namespace Cybebex.Screens.Run
{
	/// <summary>
	/// The run screen (root/run_activity[:trailId]/page): map, stats and spots pages; starts, pauses,
	/// locks and finishes the run kept by CybebexRunningService, then opens its feedback.
	/// </summary>
	[Activity(Label = "Run", LaunchMode = LaunchMode.SingleTop, Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class RunActivity : ACybebexActivity
	{
		/// <summary>
		/// The same action is used to start, bind and stop, so all three reach the one service.
		/// </summary>
		private const string SERVICE_ACTION = "cybebex.services.CybebexRunningService";

		/// <summary>
		/// Path names whose index is the pager position; NavigatorUpdate looks paths up here, and
		/// "r_trail" only exists in the pager when a trail is followed.
		/// </summary>
		private string[] _pages = new string[] { "map_explorer", "r_stats", "r_spots", "r_trail" };
		/// <summary>
		/// Six drawables for levels 0 to 5, the range _updateStats clamps the GPS level to.
		/// </summary>
		private int[] _gpsLevels = new int[] {
			Resource.Drawable.gps_value0, Resource.Drawable.gps_value1, Resource.Drawable.gps_value2,
			Resource.Drawable.gps_value3, Resource.Drawable.gps_value4, Resource.Drawable.gps_value5
		};

		private ViewPager _viewPager;
		private View _beforeRunButtons;
		private View _duringRunButtons;
		private Button _showMapButton;
		private Button _showStatsButton;
		private Button _showSpotsButton;
		private Button _startButton;
		private Button _cancelButton;
		private Button _toggleButton;
		private Button _lockButton;
		private Button _finishButton;
		private Button _addSpotButton;
		private LoadingScreen _loadingScreen;
		/// <summary>
		/// Set by ServiceConnection once bound and cleared on disconnect or _stopService; _send
		/// drops messages while it is null.
		/// </summary>
		private Messenger _service;
		/// <summary>
		/// Non-null exactly while bound, so _startRun never binds twice and unbinding only happens
		/// once.
		/// </summary>
		private ServiceConnection _connection;
		private RunReceiver _receiver;
		/// <summary>
		/// True shows the in-run buttons and makes Back open the finish dialog.
		/// </summary>
		private bool _isRunning;
		/// <summary>
		/// While true, a paused status does not open the pause fragment over the lock screen.
		/// </summary>
		private bool _isLocked;
		/// <summary>
		/// Only ever set from the service's status broadcast, never by the buttons themselves.
		/// </summary>
		private bool _isPaused;
		/// <summary>
		/// Keeps the run id across the rank dialog so the feedback can open after it closes.
		/// </summary>
		private int _savedRunId;
		private PauseFragment _pauseFragment;
		private LockScreenFragment _lockFragment;
		/// <summary>
		/// The one alert tracked here; _killDialog detaches its known handlers before another
		/// replaces it.
		/// </summary>
		private CybebexAlertDialog _dialog;

		public RunActivity()
		{
			// -1 means no trail until OnCreate reads one from the navigation data.
			TrailID = -1;
		}

		/// <summary>The followed trail, -1 when there is none.</summary>
		public int TrailID { get; private set; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			_path = "run_activity";
			_level = 1;

			// The trail id is the first navigation parameter of this level; when missing or not an
			// integer, TrailID stays -1.
			var data = Navigator.DataByLevel(_level);
			int trailId;
			if (data != null && data.Params.Count > 0 && int.TryParse(data.Params[0].ToString(), out trailId))
				TrailID = trailId;

			SetContentView(Resource.Layout.Run);
			MenuBar = FindViewById<MenuBar>(Resource.Id.run_menubar);
			_loadingScreen = FindViewById<LoadingScreen>(Resource.Id.run_loading);
			_beforeRunButtons = FindViewById(Resource.Id.beforeRunButtons);
			_duringRunButtons = FindViewById(Resource.Id.duringRunButtons);

			_showMapButton = FindViewById<Button>(Resource.Id.RunShowMap);
			_showMapButton.Text = TranslationManager.GetTranslation("explore-menu-map", "MAP");
			_showMapButton.Click += _onShowMap;

			_showStatsButton = FindViewById<Button>(Resource.Id.RunShowStats);
			_showStatsButton.Text = TranslationManager.GetTranslation("explore-menu-stats", "STATS");
			_showStatsButton.Click += _onShowStats;

			_showSpotsButton = FindViewById<Button>(Resource.Id.RunShowSpots);
			_showSpotsButton.Text = TranslationManager.GetTranslation("explore-menu-spots", "SPOTS");
			_showSpotsButton.Click += _onShowSpots;

			_startButton = FindViewById<Button>(Resource.Id.RunStartButton);
			_startButton.Text = TranslationManager.GetTranslation("run-start", "START");
			_startButton.Click += _onStart;

			_cancelButton = FindViewById<Button>(Resource.Id.RunCancelButton);
			_cancelButton.Text = TranslationManager.GetTranslation("global-cancel", "CANCEL");
			_cancelButton.Click += _onCancel;

			_toggleButton = FindViewById<Button>(Resource.Id.ToggleRunButton);
			_toggleButton.Text = TranslationManager.GetTranslation("run-pause", "PAUSE");
			_toggleButton.Click += _onToggle;

			_lockButton = FindViewById<Button>(Resource.Id.LockRunButton);
			_lockButton.Text = TranslationManager.GetTranslation("run-lock", "LOCK");
			_lockButton.Click += _onLock;

			_finishButton = FindViewById<Button>(Resource.Id.FinishRunButton);
			_finishButton.Text = TranslationManager.GetTranslation("run-finish", "FINISH");
			_finishButton.Click += _onFinish;

			_addSpotButton = FindViewById<Button>(Resource.Id.RunAddSpotButton);
			_addSpotButton.Text = TranslationManager.GetTranslation("nav-addspot", "ADD A SPOT");
			_addSpotButton.Click += _onAddSpot;

			// Map, stats and spots are always pages 0 to 2, and the trail page is added as a
			// fourth only when a trail is followed.
			var pages = new List<Type>() { typeof(MapExplorerFragment), typeof(RunStatsFragment), typeof(RunSpotsFragment) };
			if (TrailID != -1)
				pages.Add(typeof(RunTrailsSpotsFragment));
			_viewPager = FindViewById<ViewPager>(Resource.Id.RunViewPager);
			// The limit equals the page count, so no page is dropped when swiping away and
			// _updateStats can still reach each one.
			_viewPager.OffscreenPageLimit = pages.Count;
			// the pages get no MenuBar: the map page would set its own items on the run's bar
			_viewPager.Adapter = new RunAdapter(SupportFragmentManager, pages, AppSessionData, Navigator, _level + 1, null);

			// One receiver serves all three actions and dispatches on the intent's action;
			// OnDestroy unregisters it.
			_receiver = new RunReceiver(this);
			RegisterReceiver(_receiver, new IntentFilter(CybebexRunningService.TIMER_UPDATED));
			RegisterReceiver(_receiver, new IntentFilter(CybebexRunningService.LOCATION_UPDATED));
			RegisterReceiver(_receiver, new IntentFilter(CybebexRunningService.STATUS_CHANGED));

			FontManager.applyFonts(FindViewById(Resource.Id.RunLayout));

			// A service already running means a run is under way, so reopening this screen binds
			// to it again and shows the in-run buttons instead of START.
			if (CybebexRunningService.isServiceRunning)
				_startRun();
			else
				_setRunning(false);
		}

		/// <summary>
		/// Re-applied on every navigator update: a fixed title and no left or right action.
		/// </summary>
		private void _setMenu()
		{
			MenuBar.SetPageTitle(TranslationManager.GetTranslation("nav-start-run", "Start a run"));
			MenuBar.LeftAction(MenuBar.ACTION_NONE);
			MenuBar.RightAction(MenuBar.ACTION_NONE);
		}

		/// <summary>
		/// With TrailID 42 and page "r_stats" this gives "root/run_activity:42/r_stats"; without a
		/// trail, "root/run_activity/r_stats".
		/// </summary>
		private string _url(string page)
		{
			return "root/run_activity" + (TrailID != -1 ? ":" + TrailID : string.Empty) + "/" + page;
		}

		/// <summary>
		/// Changes page only by setting the URL; the pager itself is moved in NavigatorUpdate.
		/// </summary>
		private void _showPage(int index)
		{
			Navigator.SetURL(_url(_pages[index]));
		}

		private void _onShowMap(object sender, EventArgs e)
		{
			_showPage(0);
		}

		private void _onShowStats(object sender, EventArgs e)
		{
			_showPage(1);
		}

		private void _onShowSpots(object sender, EventArgs e)
		{
			_showPage(2);
		}

		/// <summary>
		/// Paths not in _pages, or whose index is past the adapter's count (such as "r_trail" with
		/// only three pages), leave the pager where it is.
		/// </summary>
		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			int page = Array.IndexOf(_pages, data.Path);
			if (page >= 0 && page < _viewPager.Adapter.Count)
				_viewPager.SetCurrentItem(page, true);
			_setMenu();
		}

		/// <summary>
		/// With nothing left to show in this navigator, the activity closes.
		/// </summary>
		protected override void NavigatorEmpty()
		{
			base.NavigatorEmpty();
			Finish();
		}

		#region run

		/// <summary>
		/// Swaps the two button groups; _stopService clears _isRunning but leaves the buttons
		/// alone.
		/// </summary>
		private void _setRunning(bool running)
		{
			_isRunning = running;
			_beforeRunButtons.Visibility = running ? ViewStates.Gone : ViewStates.Visible;
			_duringRunButtons.Visibility = running ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// The GPS check comes first, so neither the countdown nor the service starts with GPS off.
		/// </summary>
		private void _onStart(object sender, EventArgs e)
		{
			var locationManager = (LocationManager)GetSystemService(LocationService);
			if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
			{
				_alert(TranslationManager.GetTranslation("run-nogps", "YOUR GPS IS OFF. PLEASE TURN IT ON TO START A RUN."), null, null);
				return;
			}
			// With the Immediately countdown preference the run starts at once; any other value
			// goes through CountDownDialog first.
			if (WelvoLorEngine.Instance.UserManager.User.CountdownType == CountdownType.Immediately)
			{
				_startRun();
				return;
			}
			var countDown = new CountDownDialog();
			countDown.OnRunValidatStart += _onCountDownEnd;
			countDown.Show(FragmentManager, "countdown_fragment");
		}

		/// <summary>
		/// _startRun touches views, so the countdown's end is moved onto the UI thread.
		/// </summary>
		private void _onCountDownEnd(object sender, EventArgs e)
		{
			RunOnUiThread(_startRun);
		}

		/// <summary>
		/// Started as well as bound, so the service outlives this activity's binding; _updateStats
		/// shows whatever stats already exist.
		/// </summary>
		private void _startRun()
		{
			var intent = new Intent(SERVICE_ACTION);
			StartService(intent);
			// Skips binding when already bound, as when a run rejoined in OnCreate is started
			// again.
			if (_connection == null)
			{
				_connection = new ServiceConnection(this);
				BindService(intent, _connection, Bind.AutoCreate);
			}
			_setRunning(true);
			_updateStats();
		}

		/// <summary>
		/// Unbinds before stopping and forgets the Messenger, so later _send calls are dropped.
		/// </summary>
		private void _stopService()
		{
			if (_connection != null)
			{
				UnbindService(_connection);
				_connection = null;
			}
			_service = null;
			StopService(new Intent(SERVICE_ACTION));
			_isRunning = false;
		}

		/// <summary>
		/// Each command is a string under "RunActivityStatus"; before OnServiceConnected it is
		/// silently dropped, so a tap then does nothing.
		/// </summary>
		private void _send(string status)
		{
			if (_service == null)
				return;
			Message message = Message.Obtain();
			message.Data.PutString("RunActivityStatus", status);
			_service.Send(message);
		}

		/// <summary>
		/// Pause state is not flipped here; the service answers with STATUS_CHANGED and
		/// _onStatusChanged updates the label and _isPaused.
		/// </summary>
		private void _onToggle(object sender, EventArgs e)
		{
			_send("togglePause");
		}

		/// <summary>
		/// Before a run starts, cancelling goes to the capture URL.
		/// </summary>
		private void _onCancel(object sender, EventArgs e)
		{
			Navigator.SetURL(Navigator.CAPTURE);
		}

		/// <summary>
		/// _isLocked is set before lockRun is sent, so a pause broadcast arriving meanwhile opens
		/// no pause fragment over the lock screen.
		/// </summary>
		private void _onLock(object sender, EventArgs e)
		{
			_isLocked = true;
			_send("lockRun");
			_lockFragment = new LockScreenFragment();
			_lockFragment.OnUnlock += _onUnlock;
			_lockFragment.Show(SupportFragmentManager, "lock_fragment");
		}

		/// <summary>
		/// Unhooks and forgets the lock fragment before telling the service to unlock.
		/// </summary>
		private void _onUnlock(object sender, EventArgs e)
		{
			_lockFragment.OnUnlock -= _onUnlock;
			_lockFragment = null;
			_isLocked = false;
			_send("unlockRun");
		}

		/// <summary>
		/// Sends togglePause only while the last broadcast still said paused; if the run had
		/// already resumed, the toggle would pause it again.
		/// </summary>
		private void _onUnpause(object sender, EventArgs e)
		{
			_pauseFragment.OnUnpause -= _onUnpause;
			_pauseFragment = null;
			if (_isPaused)
				_send("togglePause");
		}

		/// <summary>
		/// Pauses only when the user's preference asks for it and the run is not already paused,
		/// since togglePause on a paused run would resume it.
		/// </summary>
		private void _onAddSpot(object sender, EventArgs e)
		{
			if (WelvoLorEngine.Instance.UserManager.User.AutomaticPauseOnAddSpot && !_isPaused)
				_send("togglePause");
			// The capture is set before leaving, and the add-spot URL keeps the trail, e.g.
			// "root/run_activity:42/add_poi/choose_type".
			Navigator.SetCapture();
			Navigator.SetURL(_url("add_poi/choose_type"));
		}

		private void _onFinish(object sender, EventArgs e)
		{
			// Old handlers are detached first so the previous dialog cannot also fire save or
			// delete.
			_killDialog();
			_dialog = new CybebexAlertDialog();
			_dialog.Title = TranslationManager.GetTranslation("run-finish-title", "DO YOU WANT TO FINISH YOUR RUN?");
			_dialog.AddButton(new CybebexAlertDialog.AlertDialogButton() {
				Label = TranslationManager.GetTranslation("run-finish-delete", "DELETE THIS RUN"),
				Type = DialogButtonType.Negative,
				Picto = Resource.Drawable.common_alert_delete_button_picto
			});
			_dialog.AddButton(new CybebexAlertDialog.AlertDialogButton() {
				Label = TranslationManager.GetTranslation("run-finish-save", "SAVE MY RUN"),
				Type = DialogButtonType.Positive,
				Picto = Resource.Drawable.common_alert_save_button_picto
			});
			_dialog.OnPositive += _onSaveConfirmed;
			_dialog.OnNegative += _onDeleteConfirmed;
			_dialog.Show(SupportFragmentManager, "finish_fragment");
		}

		/// <summary>
		/// The run is cancelled in RunManager before the service stops; the back stack is cleared
		/// before going to the capture URL.
		/// </summary>
		private void _onDeleteConfirmed(object sender, EventArgs e)
		{
			_killDialog();
			WelvoLorEngine.Instance.RunManager.CancelRun();
			_stopService();
			Navigator.ClearBack();
			Navigator.SetURL(Navigator.CAPTURE);
		}

		/// <summary>
		/// A run with no recorded location is treated as deleted rather than uploaded.
		/// </summary>
		private void _onSaveConfirmed(object sender, EventArgs e)
		{
			_killDialog();
			if (WelvoLorEngine.Instance.RunManager.TempRunData.Count == 0)
			{
				// no location was recorded: there is nothing to save
				_onDeleteConfirmed(sender, e);
				return;
			}
			_loadingScreen.Show();
			// All three events are subscribed before saveRun is sent, so no answer is missed; both
			// failure events share _onRunSavingError.
			var runManager = WelvoLorEngine.Instance.RunManager;
			runManager.OnLastRunSaved += _onRunSaved;
			runManager.OnLastRunSavingFailed += _onRunSavingError;
			runManager.OnLastRunIOError += _onRunSavingError;
			_send("saveRun");
		}

		/// <summary>
		/// Used by each outcome and by OnDestroy; removing a handler that was never added does
		/// nothing.
		/// </summary>
		private void _stopListeningSave()
		{
			var runManager = WelvoLorEngine.Instance.RunManager;
			runManager.OnLastRunSaved -= _onRunSaved;
			runManager.OnLastRunSavingFailed -= _onRunSavingError;
			runManager.OnLastRunIOError -= _onRunSavingError;
		}

		/// <summary>
		/// Handlers come off first on the calling thread, so a second event from the same save is
		/// not handled.
		/// </summary>
		private void _onRunSaved(object sender, RunManager.RunDataManagerEventArgs e)
		{
			_stopListeningSave();
			RunOnUiThread(() => {
				_stopService();
				// The user's status, points and discovered spots are updated before the choice
				// between feedback and the rank dialog.
				WelvoLorEngine.Instance.UserManager.UpdateUserAfterRun(e.UserStatus, e.NumPoints, e.DiscoveredSpots);
				if (!e.CanBeExpert)
				{
					_showFeedback(e.IdRun);
					return;
				}
				// the user can become expert: the rank dialog first, then the feedback
				_loadingScreen.Hide();
				_savedRunId = e.IdRun;
				var rank = new RankUpdatedDialog();
				rank.OnClosed += _onRankClosed;
				rank.Show(SupportFragmentManager, "expert_fragment");
			});
		}

		/// <summary>
		/// Moved to the UI thread because navigation follows the dialog's close.
		/// </summary>
		private void _onRankClosed(object sender, EventArgs e)
		{
			RunOnUiThread(() => _showFeedback(_savedRunId));
		}

		/// <summary>
		/// Back stack cleared so Back cannot return to the finished run; run 57 opens
		/// "root/run_feedback:57:1".
		/// </summary>
		private void _showFeedback(int idRun)
		{
			Navigator.ClearBack();
			Navigator.SetURL("root/run_feedback:" + idRun + ":1");
		}

		/// <summary>
		/// Both failure events arrive here with the same handling.
		/// </summary>
		private void _onRunSavingError(object sender, RunManager.RunDataManagerEventArgs e)
		{
			_stopListeningSave();
			// the run stays on the phone: MainActivity offers it again at its next start
			WelvoLorEngine.Instance.RunManager.Init();
			RunOnUiThread(() => {
				_stopService();
				_loadingScreen.Hide();
				_alert(TranslationManager.GetTranslation("run-save-error", "YOUR RUN COULD NOT BE SAVED NOW. IT WILL BE SAVED LATER."),
					TranslationManager.GetTranslation("global-OK", "OK"), _onSaveErrorClosed);
			});
		}

		/// <summary>
		/// After the error alert, the user lands on home with the back stack cleared.
		/// </summary>
		private void _onSaveErrorClosed(object sender, EventArgs e)
		{
			_killDialog();
			Navigator.ClearBack();
			Navigator.SetURL("root/main_activity/home");
		}

		/// <summary>
		/// A null button adds no button and a null onClosed adds no handler; otherwise onClosed is
		/// wired to both the button and the dismissal.
		/// </summary>
		private void _alert(string title, string button, EventHandler onClosed)
		{
			_killDialog();
			_dialog = new CybebexAlertDialog();
			_dialog.Title = title;
			_dialog.TitleIcon = Resource.Drawable.status_alert;
			if (button != null)
				_dialog.AddButton(new CybebexAlertDialog.AlertDialogButton() { Label = button, Type = DialogButtonType.Positive });
			if (onClosed != null)
			{
				_dialog.OnPositive += onClosed;
				_dialog.OnClosed += onClosed;
			}
			_dialog.Show(SupportFragmentManager, "run_alert_fragment");
		}

		/// <summary>
		/// Only detaches the four known handlers and forgets the reference; the dialog itself is
		/// not dismissed here.
		/// </summary>
		private void _killDialog()
		{
			if (_dialog != null)
			{
				_dialog.OnPositive -= _onSaveConfirmed;
				_dialog.OnNegative -= _onDeleteConfirmed;
				_dialog.OnPositive -= _onSaveErrorClosed;
				_dialog.OnClosed -= _onSaveErrorClosed;
				_dialog = null;
			}
		}

		#endregion

		#region service broadcasts

		/// <summary>
		/// Each location broadcast refreshes distance, pace, GPS level and the three pages.
		/// </summary>
		private void _onLocationUpdated(Intent intent)
		{
			_updateStats();
		}

		/// <summary>
		/// The "time" extra is in ticks; 37,250,000,000 ticks are 3,725 s and show "01", "02",
		/// "05".
		/// </summary>
		private void _onTimerUpdated(Intent intent)
		{
			var time = TimeSpan.FromTicks(intent.GetLongExtra("time", 0));
			// TotalHours, not Hours, so 25 hours show "25" instead of wrapping to "01".
			FindViewById<TextView>(Resource.Id.RunStatsHours).Text = ((int)time.TotalHours).ToString("00");
			FindViewById<TextView>(Resource.Id.RunStatsMinutes).Text = time.Minutes.ToString("00");
			FindViewById<TextView>(Resource.Id.RunStatsSeconds).Text = time.Seconds.ToString("00");
			// The stats page, index 1, also gets the time when it exists.
			if (_viewPager.Adapter is RunAdapter)
			{
				var stats = ((RunAdapter)_viewPager.Adapter).GetFragment(1) as RunStatsFragment;
				if (stats != null)
					stats.SetElapsedTime(time);
			}
		}

		/// <summary>
		/// A missing "paused" extra reads as not paused.
		/// </summary>
		private void _onStatusChanged(Intent intent)
		{
			_isPaused = intent.GetBooleanExtra("paused", false);
			_toggleButton.Text = _isPaused ? TranslationManager.GetTranslation("run-resume", "RESUME") : TranslationManager.GetTranslation("run-pause", "PAUSE");
			// Opened only when paused, unlocked and none is already shown, so repeated broadcasts
			// do not stack pause fragments.
			if (_isPaused && !_isLocked && _pauseFragment == null)
			{
				_pauseFragment = new PauseFragment();
				_pauseFragment.OnUnpause += _onUnpause;
				_pauseFragment.Show(SupportFragmentManager, "pause_fragment");
			}
		}

		/// <summary>
		/// StatsData may be null, as before any location arrives; then only the GPS indicator and
		/// the pages are refreshed.
		/// </summary>
		private void _updateStats()
		{
			var stats = WelvoLorEngine.Instance.RunManager.StatsData;
			if (stats != null)
			{
				// Distance is shown with two decimals; the two pace fields show speed or pace with
				// one decimal, following the user's RunUnitType.
				_setValue(Resource.Id.RunDistanceValue, Resource.Id.RunDistanceUnit, UUnits.GetValueInLocalSystem((float)stats.Distance, UnitType.Distance, 2));
				bool speed = WelvoLorEngine.Instance.UserManager.User.RunUnitType == RunUnitType.Speed;
				_setValue(Resource.Id.RunPaceValue, Resource.Id.RunPaceUnit, speed
					? UUnits.GetValueInLocalSystem((float)stats.Speed, UnitType.Speed, 1)
					: UUnits.GetValueInLocalSystem((float)stats.Pace, UnitType.Pace, 1));
				_setValue(Resource.Id.RunAvgPaceValue, Resource.Id.RunAvgPaceUnit, speed
					? UUnits.GetValueInLocalSystem((float)stats.AvgSpeed, UnitType.Speed, 1)
					: UUnits.GetValueInLocalSystem((float)stats.AvgPace, UnitType.Pace, 1));
			}

			// GPS accuracy: 5 bars under 10 m, none over 60 m
			float accuracy = CybebexLocationManager.Instance.GPSAccuracy;
			// Accuracy 8 gives ceil(0.8)=1 and level 5; 25 gives ceil(2.5)=3 and level 3; 75 gives
			// 6-8=-2, clamped to 0; zero or negative accuracy gives 0.
			int level = accuracy <= 0 ? 0 : Math.Max(0, Math.Min(5, 6 - (int)Math.Ceiling(accuracy / 10f)));
			FindViewById<ImageView>(Resource.Id.Run_GPSAccuracy).SetImageResource(_gpsLevels[level]);
			FindViewById<TextView>(Resource.Id.Run_GPSText).Text = TranslationManager.GetTranslation("run-gps", "GPS");

			// Pages are reached by index (1 stats, 0 map, 2 spots) and each one is refreshed only
			// if the adapter returns it with the expected type.
			if (_viewPager.Adapter is RunAdapter)
			{
				var page = ((RunAdapter)_viewPager.Adapter).GetFragment(1) as RunStatsFragment;
				if (page != null)
					page.UpdateStats();
				var map = ((RunAdapter)_viewPager.Adapter).GetFragment(0) as MapExplorerFragment;
				if (map != null)
					map.OnRunUpdated();
				var spots = ((RunAdapter)_viewPager.Adapter).GetFragment(2) as RunSpotsFragment;
				if (spots != null)
					spots.UpdateSpots();
			}
		}

		/// <summary>
		/// Writes a converted value and its unit into the given pair of text views.
		/// </summary>
		private void _setValue(int valueId, int unitId, UnitValue value)
		{
			FindViewById<TextView>(valueId).Text = value.Value;
			FindViewById<TextView>(unitId).Text = value.Unit;
		}

		#endregion

		/// <summary>
		/// During a run Back opens the finish dialog instead of leaving the screen.
		/// </summary>
		public override void OnBackPressed()
		{
			if (_isRunning)
				_onFinish(this, EventArgs.Empty);
			else
				base.OnBackPressed();
		}

		/// <summary>
		/// Save handlers and the receiver are released so no late event reaches this destroyed
		/// activity.
		/// </summary>
		protected override void OnDestroy()
		{
			_stopListeningSave();
			if (_receiver != null)
			{
				UnregisterReceiver(_receiver);
				_receiver = null;
			}
			// The buttons are all found together in OnCreate, so checking one covers the case
			// where OnCreate stopped before finding them.
			if (_showMapButton != null)
			{
				_showMapButton.Click -= _onShowMap;
				_showStatsButton.Click -= _onShowStats;
				_showSpotsButton.Click -= _onShowSpots;
				_startButton.Click -= _onStart;
				_cancelButton.Click -= _onCancel;
				_toggleButton.Click -= _onToggle;
				_lockButton.Click -= _onLock;
				_finishButton.Click -= _onFinish;
				_addSpotButton.Click -= _onAddSpot;
			}
			// Only unbinds: the service is not stopped here, so a run continues without this
			// screen and OnCreate rejoins it.
			if (_connection != null)
			{
				UnbindService(_connection);
				_connection = null;
			}
			_killDialog();
			base.OnDestroy();
		}

		/// <summary>
		/// Forwards each service broadcast to the activity by action; any other action is ignored.
		/// </summary>
		private class RunReceiver : BroadcastReceiver
		{
			private RunActivity _activity;

			public RunReceiver(RunActivity activity)
			{
				_activity = activity;
			}

			public override void OnReceive(Context context, Intent intent)
			{
				switch (intent.Action)
				{
					case CybebexRunningService.TIMER_UPDATED:
						_activity._onTimerUpdated(intent);
						break;
					case CybebexRunningService.LOCATION_UPDATED:
						_activity._onLocationUpdated(intent);
						break;
					case CybebexRunningService.STATUS_CHANGED:
						_activity._onStatusChanged(intent);
						break;
				}
			}
		}

		/// <summary>
		/// Keeps the activity's Messenger in step with the binding: set on connect, cleared on
		/// disconnect.
		/// </summary>
		private class ServiceConnection : Java.Lang.Object, IServiceConnection
		{
			private RunActivity _activity;

			public ServiceConnection(RunActivity activity)
			{
				_activity = activity;
			}

			public void OnServiceConnected(ComponentName name, IBinder service)
			{
				_activity._service = new Messenger(service);
			}

			public void OnServiceDisconnected(ComponentName name)
			{
				_activity._service = null;
			}
		}
	}
}
