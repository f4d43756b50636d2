/*
 * Shows one stored run: its stats and points, and its route drawn on a map, with a bottom button
 * that either opens the activities list or deletes the run. NavigatorUpdate reads the run id from
 * the navigation parameters, subscribes to the shared RunManager and asks for the run. OnRunLoaded
 * or OnRunLoadError then unsubscribes and updates the views on the UI thread. The route is drawn
 * in _onMapReady once both the run and the map are ready, whichever comes last. Deletion runs from
 * the confirmation dialog to _onDelete, then to RunManager, then to a result message, and
 * OnDestroy detaches the handlers attached to the RunManager, map, button and menu bar.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using cybebex.screens.Map;
using Cybebex.BL;
using Cybebex.Constants;
using Cybebex.SAL.Responses;
using Cybebex.Screens;
using Cybebex.Screens.Dialogs;
using Cybebex.Tools;
using Cybebex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cybebex.Screens.RunFeedBack
{
    [Activity(Label = "RunFeedBackActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class RunFeedBackActivity : ACybebexActivity
    {
        /// <summary>
        /// This map view gets OnCreate, OnResume, OnPause, OnLowMemory and OnDestroy forwarded from
        /// this activity by hand.
        /// </summary>
        private CybebexMapViewTest _map;
        /// <summary>
        /// Null until the run loads. NavigatorUpdate uses null to know a load is still needed, and
        /// _onMapReady and _onShare do nothing while it is null.
        /// </summary>
        private UserRun _runData = null;
        private Button _allActivitiesButton = null;
        private CybebexAlertDialog _deleteDialog = null;
        private LoadingScreen _loadingScreen = null;
        /// <summary>
        /// Set to true when the navigation parameters do not number exactly two, which turns the
        /// bottom button into a delete button.
        /// </summary>
        private bool _deleteAction = false;
        /// <summary>
        /// Fade-in played on the stats scroll view once the load callback runs.
        /// </summary>
        private AlphaAnimation _animator;
        private CybebexAlertDialog _parserMessage = null;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.RunFeedBackMainLayout);
            FontManager.applyFonts(Window.DecorView.RootView);
            _path = "run_feedback";
            MenuBar = FindViewById<MenuBar>(Resource.Id.menuBar);
            MenuBar.SetPageTitle(TranslationManager.GetTranslation("profile-runs-myrun", "MY RUN"));
            // The menu bar starts with no left or right action; setMenuItems adds back and share
            // only when the load callback arrives.
            MenuBar.LeftAction("none");
            MenuBar.RightAction("none");

            _loadingScreen = FindViewById<LoadingScreen>(Resource.Id.loadingScreen);
            _loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");
            _allActivitiesButton = FindViewById<Button>(Resource.Id.text_runfeedback_button);
            _allActivitiesButton.Click += _onAllActivities;

            // Fades from fully transparent to opaque over 250 ms, starting 250 ms after
            // StartAnimation is called.
            _animator = new AlphaAnimation(0.0F, 1.0F);
            _animator.Duration = 250;
            _animator.StartOffset = 250;

            // Kept hidden until OnRunLoaded fills the values, so empty placeholders are not shown
            // while loading.
            FindViewById<ScrollView>(Resource.Id.runfeedback_scroll).Visibility = ViewStates.Invisible;

            // MAP INITIALIZATION
            _map = (CybebexMapViewTest)FindViewById(Resource.Id.mapView);
            // _map can be null when the layout has no mapView, which is why every forwarded
            // lifecycle call checks it.
            if (_map != null)
            {
                _map.FragmentManager = SupportFragmentManager;
                // Interaction is turned off here and again after the route is drawn in
                // _onMapReady; no saved state is given to the map's OnCreate.
                _map.RemoveInteraction();
                _map.OnCreate(null);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_map != null)
            {
                _map.OnResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (_map != null)
            {
                _map.OnPause();
            }
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            if (_map != null)
            {
                _map.OnLowMemory();
            }
        }

        /// <summary>
        /// Loads the run only on the first navigation that carries parameters; once _runData is
        /// set, later updates are ignored. Params[0] must parse as an int, because int.Parse throws
        /// otherwise. With exactly two params, such as ["42", "x"], the button offers all
        /// activities. With one, such as ["42"], or with more than two, it becomes a red delete
        /// button.
        /// </summary>
        protected override void NavigatorUpdate(AppNavigatorData data)
        {
            if (_runData == null && data.Params != null && data.Params.Count() > 0)
            {
                _loadingScreen.Show();
                // The handlers are attached before GetRun, so a result raised during the call
                // itself is still caught.
                WelvoLorEngine.Instance.RunManager.OnRunLoaded += OnRunLoaded;
                WelvoLorEngine.Instance.RunManager.OnRunLoadError += OnRunLoadError;
                int runId = int.Parse(data.Params[0].ToString());
                WelvoLorEngine.Instance.RunManager.GetRun(runId);
                if (data.Params.Count() == 2)
                {
                    _allActivitiesButton.Text = TranslationManager.GetTranslation("runfeedback-viewallactivities", "VIEW ALL MY ACTIVITIES");
                }
                else
                {
                    _deleteAction = true;
                    _allActivitiesButton.SetBackgroundResource(Resource.Drawable.button_red);
                    Drawable pictoUp =  Resources.GetDrawable(Resource.Drawable.trash);
                    // SetCompoundDrawables draws each drawable inside its own bounds, so the trash
                    // icon is first given a 22×26 dp box converted to pixels; without bounds it
                    // would not appear.
                    pictoUp.SetBounds(0, 0, DisplayUtils.DpToPx(this, 22), DisplayUtils.DpToPx(this, 26));
                    _allActivitiesButton.SetCompoundDrawables(pictoUp, null, null, null);
                    _allActivitiesButton.Text = TranslationManager.GetTranslation("profile-runs-deleterun", "DELETE RUN");
                }
            }
        }

        /// <summary>
        /// Handles a successful load. It first cancels the request and removes both load handlers,
        /// so one result is handled only once. It then does all view work inside RunOnUiThread,
        /// because Android views may only be changed on the UI thread.
        /// </summary>
        private void OnRunLoaded(object sender, RunManagerArgs<UserRunData> e)
        {
            WelvoLorEngine.Instance.RunManager.CancelGetRun();
            WelvoLorEngine.Instance.RunManager.OnRunLoaded -= OnRunLoaded;
            WelvoLorEngine.Instance.RunManager.OnRunLoadError -= OnRunLoadError;
            RunOnUiThread(() =>
            {
                if (_loadingScreen != null)
                {
                    _loadingScreen.Hide();
                }

                // Enables back and share as soon as a result arrives, even if the payload turns
                // out to be empty.
                this.setMenuItems();

                // If the payload or its run is null, every stat keeps its layout default, but the
                // map step and the scroll view below still run.
                if (e != null && e.Data != null && e.Data.run != null)
                {
                    _runData = e.Data.run;

                    if (_runData.Date != null)
                    {
                        // Format "m" gives the culture's month-day pattern and "t" its short time,
                        // such as "June 5" and "3:07 PM" under en-US.
                        FindViewById<TextView>(Resource.Id.runfeedback_text_date_day).Text = Convert.ToDateTime(_runData.Date).ToString("m");
                        FindViewById<TextView>(Resource.Id.runfeedback_text_date_hour).Text = Convert.ToDateTime(_runData.Date).ToString("t");
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_title_exploration).Text = TranslationManager.GetTranslation("runfeedback-exploringstats", "EXPLORING STATS");
                    // Stats and Points are each checked before every use. When one is null its
                    // values stay unset, but the translated labels are still written.
                    if (_runData.Stats != null)
                    {
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_exploration_time).Text = _runData.Stats.spotsExplored.ToString();
                    }
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_exploration_time).Text = TranslationManager.GetTranslation("runfeedback-spotsexplored", "SPOTS EXPLORED");

                    if (_runData.Stats != null)
                    {
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_exploration_points).Text = _runData.Stats.newSpots.ToString();
                    }
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_exploration_points).Text = TranslationManager.GetTranslation("runfeedback-newspotsdiscovered", "NEW SPOTS DISCOVERED");

                    if (_runData.Stats != null)
                    {
                        // UUnits converts each measure to the local unit system and returns a
                        // value string and a unit string; a null result leaves both views unset.
                        // The top distance view joins them with a space, so value "5.2" and unit
                        // "km" give "5.2 km".
                        UnitValue distance = UUnits.GetValueInLocalSystem(_runData.Stats.distance, UnitType.Distance, 1);
                        if (distance != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_exploration_distance).Text = distance.Value;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_exploration_distance_unit).Text = distance.Unit;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_exploration_distance_top).Text = distance.Value + " " + distance.Unit;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_title2_exploration).Text = TranslationManager.GetTranslation("runfeedback-distance", "DISTANCE");
                    if (_runData.Stats != null)
                    {
                        // Stats.time is read as seconds and shown in the constant "c" TimeSpan
                        // format: 3725 gives "01:02:05", and 90000, which is over a day, gives
                        // "1.01:00:00".
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_running_time).Text = TimeSpan.FromSeconds(_runData.Stats.time).ToString("c");
                    }
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle1_running_time).Text = TranslationManager.GetTranslation("runfeedback-time", "TIME");

                    if (_runData.Stats != null)
                    {
                        // Pace, speed and max speed are cast to float before conversion; the
                        // distance and height values are passed as they are.
                        UnitValue pace = UUnits.GetValueInLocalSystem((float)_runData.Stats.pace, UnitType.Pace, 2);
                        if (pace != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_running_speed_unit).Text = pace.Unit;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_running_speed).Text = pace.Value;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_running_speed).Text = TranslationManager.GetTranslation("runfeedback-pace", "pace");

                    if (_runData.Stats != null)
                    {
                        UnitValue descent = UUnits.GetValueInLocalSystem(_runData.Stats.descent, UnitType.Height, 2);
                        if (descent != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_running_descent).Text = descent.Value;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_running_descent_unit).Text = descent.Unit;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_running_descent).Text = TranslationManager.GetTranslation("runfeedback-descent", "descent");

                    if (_runData.Stats != null)
                    {
                        UnitValue speed = UUnits.GetValueInLocalSystem((float)_runData.Stats.speed, UnitType.Speed, 2);
                        if (speed != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_speed).Text = speed.Value;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_speed_unit).Text = speed.Unit;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_elevation_speed).Text = TranslationManager.GetTranslation("runfeedback-speed", "speed");

                    if (_runData.Stats != null)
                    {
                        UnitValue ascent = UUnits.GetValueInLocalSystem(_runData.Stats.ascent, UnitType.Height, 1);
                        if (ascent != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_ascent).Text = ascent.Value;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_ascent_unit).Text = ascent.Unit;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_elevation_ascent).Text = TranslationManager.GetTranslation("runfeedback-ascent", "ascent");

                    if (_runData.Stats != null)
                    {
                        UnitValue maxspeed = UUnits.GetValueInLocalSystem((float)_runData.Stats.maxSpeed, UnitType.Speed, 2);
                        if (maxspeed != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_max_ascent).Text = maxspeed.Value;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_max_ascent_unit).Text = maxspeed.Unit;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_elevation_max_ascent).Text = TranslationManager.GetTranslation("runfeedback-maxspeed", "max speed");

                    if (_runData.Stats != null)
                    {
                        UnitValue hightestpoint = UUnits.GetValueInLocalSystem(_runData.Stats.highestPoint, UnitType.Height, 0);
                        if (hightestpoint != null)
                        {
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_point).Text = hightestpoint.Value;
                            FindViewById<TextView>(Resource.Id.textView_runfeedback_value_elevation_point_unit).Text = hightestpoint.Unit;
                        }
                    }

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_elevation_point).Text = TranslationManager.GetTranslation("runfeedback-highestpoint", "highest point");

                    FindViewById<TextView>(Resource.Id.textView_runfeedback_title_points).Text = TranslationManager.GetTranslation("runfeedback-points", "POINTS");
                    if (_runData.Points != null)
                    {
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_points_exploration).Text = _runData.Points.points_earned_spots.ToString();
                    }
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_points_exploration).Text = TranslationManager.GetTranslation("global-points", "POINTS");
                    if (_runData.Stats != null)
                    {
                        // Shows the explored count as a multiplier, so 7 spots gives "x7".
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_exploration_item_x).Text = "x" + _runData.Stats.spotsExplored;
                    }
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_exploration_item_points).Text = TranslationManager.GetTranslation("global-points", "POINTS");
                    if (_runData.Points != null)
                    {
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_running_subtotal_points).Text = _runData.Points.points_earned_distance.ToString();
                    }
                    if (_runData.Points != null)
                    {                        
                        // The total is prefixed with a plus sign, so 120 gives "+120".
                        FindViewById<TextView>(Resource.Id.textView_runfeedback_value_final_points).Text = "+" + _runData.Points.total_points_earned.ToString();
                    }
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_value_final_points_unit).Text = TranslationManager.GetTranslation("global-points", "POINTS");
                    FindViewById<TextView>(Resource.Id.textView_runfeedback_subtitle_final_points).Text = TranslationManager.GetTranslation("runfeedback-yourtotal", "YOUR TOTAL");
                }

                // The route needs both the run and a ready map. If the map is already ready it is
                // drawn now; otherwise _onMapReady waits for the map's event, which OnDestroy
                // unhooks.
                if (_map != null)
                {
                    if (_map.IsReady)
                    {
                        _onMapReady(this, EventArgs.Empty);
                    }
                    else
                    {
                        _map.OnMapReady += _onMapReady;
                    }
                }

                // The scroll view is revealed even after an empty result, then faded in with
                // _animator.
                FindViewById<ScrollView>(Resource.Id.runfeedback_scroll).Visibility = ViewStates.Visible;
                if (_animator != null)
                {
                    FindViewById<ScrollView>(Resource.Id.runfeedback_scroll).StartAnimation(_animator);
                }
            });
        }

        /// <summary>
        /// Draws the run on the map: a start pin at the itinerary's first point, an end pin at its
        /// last, one spot for each crossed spot, then the full itinerary as a line, and finally
        /// Bounds with the route points. It returns at once when there is no run or the itinerary
        /// is empty. A one-point itinerary puts the start and end pins at the same place.
        /// </summary>
        private void _onMapReady(object sender, EventArgs e)
        {
            if (_runData == null || _runData.Itinerary == null || _runData.Itinerary.Count == 0)
            {
                return;
            }

            List<GPSPointData> points = new List<GPSPointData>();

            // Each LatLng is copied into a GPSPointData, the point type that AddItinerary and
            // Bounds take.
            foreach (LatLng point in _runData.Itinerary)
            {
                points.Add(
                    new GPSPointData() { Latitude = point.lat, Longitude = point.lng }
                );
            }


            // The start and end pins share Id -1 and differ only in title, position and drawable.
            SpotData startPoint = new SpotData();
            startPoint.Title = "start";
            startPoint.Id = -1;
            startPoint.Latitude = _runData.Itinerary[0].lat;
            startPoint.Longitude = _runData.Itinerary[0].lng;

            SpotData endPoint = new SpotData();
            endPoint.Title = "end";
            endPoint.Id = -1;
            endPoint.Latitude = _runData.Itinerary.Last().lat;
            endPoint.Longitude = _runData.Itinerary.Last().lng;

            // A failure here is only logged, so the crossed spots and the route below are still
            // drawn. If the start pin throws, the end pin is skipped.
            try
            {
                _map.AddSpot(startPoint, Resource.Drawable.pin_run, null, false);
                _map.AddSpot(endPoint, Resource.Drawable.pin_run_end, null, false);
            }
            catch (Exception e3)
            {
                System.Console.WriteLine("ERROOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOR " + e3.Message);
            }

            foreach (SpotShort spot in _runData.SpotsCrossed)
            {
                SpotData crossSpot = new SpotData();
                crossSpot.Id = spot.Id;
                crossSpot.Type = spot.Type;
                crossSpot.Title = spot.Title;
                crossSpot.Latitude = spot.Lat;
                crossSpot.Longitude = spot.Lng;
                crossSpot.Medias = spot.Medias;
                // Errors are caught per spot, so one spot that fails to add does not stop the
                // rest.
                try
                {
                    _map.AddSpot(crossSpot, -1, null, false);
                }
                catch (Exception e2)
                {
                    System.Console.WriteLine("ERROOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOR " + e2.Message);
                }
            }


            _map.AddItinerary(points, null, false, false);
            _map.Bounds(points);
            // Interaction is removed again after drawing, as was done in OnCreate.
            _map.RemoveInteraction();
        }

        /// <summary>
        /// The bottom button's only click handler branches on the _deleteAction flag set in
        /// NavigatorUpdate. In delete mode it asks for confirmation; otherwise it navigates to the
        /// activities list under the profile.
        /// </summary>
        private void _onAllActivities(object sender, EventArgs e)
        {
            if (_deleteAction)
            {
                _openDeletePopup();
            }
            else
            {
                Navigator.SetURL("root/main_activity/profil/p_activities", false);
            }
        }

        /// <summary>
        /// Builds a NO/YES confirmation in which only the positive button leads to _onDelete;
        /// closing the dialog clears _deleteDialog through _onClosed.
        /// </summary>
        private void _openDeletePopup()
        {
            _deleteDialog = new CybebexAlertDialog();
            _deleteDialog.Title = TranslationManager.GetTranslation("profile-runs-confirmdeleterun", "Are you sure you want to delete this run?");
            _deleteDialog.AddButton(new CybebexAlertDialog.AlertDialogButton() { Label = TranslationManager.GetTranslation("profile-runs-confirmcancel", "NO"), Type = DialogButtonType.Negative, Picto = Resource.Drawable.noBullet });
            _deleteDialog.AddButton(new CybebexAlertDialog.AlertDialogButton() { Label = TranslationManager.GetTranslation("profile-runs-confirmok", "YES"), Type = DialogButtonType.Positive, Picto = Resource.Drawable.bullet });
            _deleteDialog.OnPositive += _onDelete;
            _deleteDialog.OnClosed += _onClosed;
            _deleteDialog.Show(SupportFragmentManager, "delete_fragment");
        }

        /// <summary>
        /// Hooks the delete result handlers before calling DeleteRun with the loaded run's Id.
        /// </summary>
        private void _onDelete(object sender, EventArgs e)
        {
            WelvoLorEngine.Instance.RunManager.OnRunDeleted += _onRunDeleted;
            WelvoLorEngine.Instance.RunManager.OnRunDeletedError += _onRunDeletedError;
            WelvoLorEngine.Instance.RunManager.DeleteRun(_runData.Id);
        }

        /// <summary>
        /// After a successful delete, the auto-closing message's close handler calls
        /// Navigator.Back, which leaves the screen of the deleted run.
        /// </summary>
        private void _onRunDeleted(object sender, EventArgs e)
        {
            WelvoLorEngine.Instance.RunManager.CancelDeleteRunParser();

            _parserMessage = new CybebexAlertDialog();
            _parserMessage.Title = TranslationManager.GetTranslation("profile-runs-deletesuccess", "Run deleted");
            _parserMessage.AutoClose = true;
            _parserMessage.OnClosed += _onMessageClosed;
            _parserMessage.Show(SupportFragmentManager, "parser_fragment");
        }
        private void _onMessageClosed(object sender, EventArgs e)
        {
            Navigator.Back();
        }
        /// <summary>
        /// The error message gets no close handler, so the user stays on this screen after it
        /// closes.
        /// </summary>
        private void _onRunDeletedError(object sender, EventArgs e)
        {
            WelvoLorEngine.Instance.RunManager.CancelDeleteRunParser();

            _parserMessage = new CybebexAlertDialog();
            _parserMessage.Title = TranslationManager.GetTranslation("profile-runs-deleteerror", "Error while deleting your run");
            _parserMessage.AutoClose = true;
            _parserMessage.Show(SupportFragmentManager, "parser_fragment");
        }

        private void _onClosed(object sender, EventArgs e)
        {
            _deleteDialog = null;
        }

        /// <summary>
        /// Closes the activity when the navigator has nothing left to show here.
        /// </summary>
        protected override void NavigatorEmpty()
        {
            base.NavigatorEmpty();
            Finish();
        }

        /// <summary>
        /// Repeats OnRunLoaded's cleanup, then hides the loader and writes a fixed "Loading error"
        /// into the title view. The stats stay hidden because the scroll view is never revealed on
        /// this path.
        /// </summary>
        private void OnRunLoadError(object sender, RunManagerArgs<UserRunData> e)
        {
            WelvoLorEngine.Instance.RunManager.CancelGetRun();
            WelvoLorEngine.Instance.RunManager.OnRunLoaded -= OnRunLoaded;
            WelvoLorEngine.Instance.RunManager.OnRunLoadError -= OnRunLoadError;
            RunOnUiThread(() =>
           {
               _loadingScreen.Hide();
               TextView title = (TextView)this.FindViewById(Resource.Id.runfeedback_textView_title);
               title.Text = "Loading error";
           }
            );
        }

        /// <summary>
        /// The RunManager is reached through the shared WelvoLorEngine.Instance, so its events
        /// would keep references to this destroyed activity unless each handler is removed here.
        /// The map's ready handler and the button's click handler are removed for the same reason.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_map != null)
            {
                _map.OnMapReady -= _onMapReady;
                _map.OnDestroy();
                _map = null;
            }
            _runData = null;
            if (_allActivitiesButton != null)
            {
                _allActivitiesButton.Click -= _onAllActivities;
                _allActivitiesButton.Dispose();
                _allActivitiesButton = null;
            }
            _deleteDialog = null;
            _parserMessage = null;
            if(MenuBar != null)
            {
                this.MenuBar.OnShare -= _onShare;
            }
            WelvoLorEngine.Instance.RunManager.OnRunLoaded -= OnRunLoaded;
            WelvoLorEngine.Instance.RunManager.OnRunLoadError -= OnRunLoadError;
            WelvoLorEngine.Instance.RunManager.OnRunDeleted -= _onRunDeleted;
            WelvoLorEngine.Instance.RunManager.OnRunDeletedError -= _onRunDeletedError;
            // Pending load and delete work is cancelled even if none was started; an exception
            // from CancelDeleteRunParser is only logged.
            WelvoLorEngine.Instance.RunManager.CancelGetRun();
            try
            {
                WelvoLorEngine.Instance.RunManager.CancelDeleteRunParser();
            }
            catch (Exception) { System.Console.WriteLine("error: WelvoLorEngine.Instance.RunManager.CancelDeleteRunParser"); }
        }

        /// <summary>
        /// Sharing does nothing until a run has loaded.
        /// </summary>
        private void _onShare(object sender, EventArgs e)
        {
            if (_runData != null)
            {
                this.DisplayShareFunDialog(ShareContentType.Run, _runData);
            }
        }

        /// <summary>
        /// Called from the load callback to switch the menu bar to back and share and to hook
        /// _onShare, which OnDestroy unhooks.
        /// </summary>
        private void setMenuItems()
        {
            if (this.MenuBar != null)
            {
                this.MenuBar.SetPageTitle(TranslationManager.GetTranslation("profile-runs-myrun", "MY RUN"));
                this.MenuBar.LeftAction("back");
                this.MenuBar.RightAction("share");
                this.MenuBar.OnShare += _onShare;
            }
        }
    }
}
