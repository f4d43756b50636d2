/*
 * Hosts the main screen: a fly-out side menu of navigation buttons over a container whose
 * fragments a ScreenManager swaps by URL path. Menu handlers mostly just store a URL in menuTarget
 * and close the menu, and the URL goes to Navigator only when the close animation ends;
 * NavigatorUpdate then shows the matching fragment. OnCreate sets up tracking, crash reporting and
 * exception logging, then loads the layout. OnStart wires views and user-manager events once, then
 * offers to save or delete a run left unsaved. The save outcome comes back through RunManager
 * events, which are detached on each outcome and again in OnDestroy.
 */
using Android.App;
using Android.Net;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Content.PM;
using Cybebex.Screens;
using Cybebex.Screens.Dialogs;
using System.IO;
using Cybebex.Utils;
using Cybebex.BL;
using Cybebex.Tools;
using HockeyApp;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Com.Nostra13.Universalimageloader.Core;
using Cybebex.Screens.MapExplorer;
using Cybebex.Screens.About;
using Cybebex.Screens.Products;
using Cybebex.Screens.CybebexRunning;
using Cybebex.Screens.CommunityRun;
using MobileAppTracking;
using Android.Runtime;
using System.Threading;
using Xamarin;

namespace Cybebex
{
	/// <summary>
	/// SingleTop reuses this instance when it is already at the top of the task instead of stacking
	/// a new copy; the screen is locked to portrait.
	/// </summary>
	[Activity(Label = "Running", LaunchMode = LaunchMode.SingleTop, Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : ACybebexActivity
	{
		/// <summary>
		/// Built in the first OnStart and cleared in OnDestroy; _displaySaveErrorDialog uses its
		/// null state to tell whether the views are still live.
		/// </summary>
		private ScreenManager _screenManager;

		/// <summary>
		/// Its close-animation callback is where queued menu navigation actually runs.
		/// </summary>
		public FlyOutContainer menu;

		/// <summary>
		/// URL queued by a menu click and consumed by MenuAnimationCloseComplete, which then clears
		/// it; null or empty means the menu just closes.
		/// </summary>
		public string menuTarget;

		CybebexAlertDialog _saveErrorDialog;

		CybebexAlertDialog  _saveDialog;

		Button               _addSpotButton;

		CybebexAlertDialog  _savedDialog;

		Button               _selectCityButton;

		Button               _startRunButton;

		Button               _homeButton;

		Button				 _exploreButton;

		Button				 _communityRunButton;

		Button				 _cybebexRunningButton;

		Button				 _productButton;

		Button				 _settingsButton;

		Button				 _aboutButton;

		LinearLayout         _logginButton;

		View                  _menuButton;

		/// <summary>
		/// Language the menu labels were last translated for; _onUserUpdated retranslates only when
		/// the user's language differs from it.
		/// </summary>
		string _currentLanguage = string.Empty;

		public MainActivity ()
		{
		}

		// Launched Activity:

		protected override void OnCreate( Bundle bundle ) {
			base.OnCreate( bundle );

			// The tracker is initialised before the advertising-ID lookup and the session and
			// event measurements below use its Instance.
			MobileAppTracking.MobileAppTracker.Init(
				this.ApplicationContext, 
				"YOUR_ADVERTISER_ID", 
				"YOUR_ADVERTISER_KEY"
			);

			// GetAdvertisingIdInfo blocks and is not allowed on the main thread, so the lookup
			// runs on a thread-pool thread while OnCreate continues.
			System.Threading.ThreadPool.QueueUserWorkItem(o => getIdThread());
			
			MobileAppTracking.MobileAppTracker.Instance.MeasureSession();

			// INSTALL is recorded only on the very first launch; OPEN is recorded on every
			// creation of this activity.
			if (Cybebex.BL.WelvoLorEngine.Instance.IsVeryFirstLaunch)
			{
				MobileAppTracking.MobileAppTracker.Instance.MeasureAction(MATEventsIds.INSTALL);
			}

			MobileAppTracking.MobileAppTracker.Instance.MeasureAction(MATEventsIds.OPEN);

			// The same app ID registers both crash reporting and in-app update checks.
			CrashManager.Register (this, "YOUR_HOCKEYAPP_APP_ID");
			UpdateManager.Register (this, "YOUR_HOCKEYAPP_APP_ID");
			TraceWriter.Initialize();

			// Three hooks cover unhandled Java-side exceptions, managed exceptions on any thread,
			// and faulted tasks whose exceptions were never observed, each written to TraceWriter.
			AndroidEnvironment.UnhandledExceptionRaiser += (sender,args) => { 
				TraceWriter.WriteTrace(args.Exception);
				// Leaving Handled false lets the exception keep propagating, so logging does not
				// stop the app from crashing as it otherwise would.
				args.Handled = false;
			};

			AppDomain.CurrentDomain.UnhandledException += (sender,args) => { 
				TraceWriter.WriteTrace(args.ExceptionObject);
			};

			TaskScheduler.UnobservedTaskException += (sender,args) => { 
				TraceWriter.WriteTrace(args.Exception);
			};


			// Base-class routing fields: this activity answers to the main_activity segment of
			// URLs such as root/main_activity/home, while the ScreenManager below is given level 2
			// for the segment after it.
			_path = "main_activity";
			_level = 1;

			SetContentView ( Resource.Layout.MainActivity );
			
		}

		/// <summary>
		/// Passes the advertising ID and the limit-ad-tracking flag to the tracker; if Play
		/// Services is missing or needs repair, the exception is caught and no ID is set.
		/// </summary>
		public void getIdThread() {
			try
			{
				Android.Gms.Ads.Identifier.AdvertisingIdClient.Info adInfo =
				Android.Gms.Ads.Identifier.AdvertisingIdClient.GetAdvertisingIdInfo(this.ApplicationContext);
				MobileAppTracking.MobileAppTracker.Instance.SetGoogleAdvertisingId(
					adInfo.Id, adInfo.IsLimitAdTrackingEnabled
				);
			}
			catch (Android.Gms.Common.GooglePlayServicesNotAvailableException)
			{
			}
			catch (Android.Gms.Common.GooglePlayServicesRepairableException)
			{
			}
		}

		/// <summary>
		/// A user with no Uid is sent to registration, with SetCapture called first; anyone with a
		/// Uid goes to the profile stats page. Either way, navigation waits for the menu to finish
		/// closing.
		/// </summary>
		private void _onLoginClick( object sender, EventArgs e ) {
			if ( string.IsNullOrEmpty( WelvoLorEngine.Instance.UserManager.User.Uid ) ) {
				Navigator.SetCapture();
				menuTarget = "root/registration/r_home";
			}
			else {
				menuTarget = "root/main_activity/profil/p_stats";
			}
			menu.Close();
			
		}
		private void _onMenuClick( object sender, EventArgs e ) {
			menu.Toggle();
		}
		/// <summary>
		/// Unlike the other menu entries, this navigates immediately through Navigator rather than
		/// through menuTarget, and it does not close the menu.
		/// </summary>
		private void _onSelectCity( object sender, EventArgs e ) {
			Navigator.SetCapture();
			Navigator.SetURL( "*/city_selector/city", false );
		}
		private void _onStartRunButton( object sender, EventArgs e ) {
			// The only menu target under run_activity rather than main_activity.
			menuTarget = "root/run_activity/map_explorer";
			menu.Close();
		}
		private void _onAddSpot( object sender, EventArgs e ) {
			// SetCapture is called before queuing the add-spot path, as the login click does for
			// registration.
			Navigator.SetCapture();
			menuTarget = "root/main_activity/add_poi/choose_type";
			menu.Close();
		}
		private void _onHomeClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/home";
			menu.Close();
		}
		private void _onExploreClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/map_explorer";
			menu.Close();
		}
		private void _onCommunityClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/community_run";
			menu.Close();
		}
		private void _onCybebexRunningClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/cybebex_running";
			menu.Close();
		}
		private void _onSettingsClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/settings/s_home";
			menu.Close();
		}
		private void _onAboutClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/about";
			menu.Close();
		}
		private void _onProductClick( object sender, EventArgs e ) {
			menuTarget = "root/main_activity/citytrail_products";
			menu.Close();
		}

		/// <summary>
		/// Refreshes the login block on every update, but retranslates the nav labels only when the
		/// user's language has changed since the last pass.
		/// </summary>
		private void _onUserUpdated( object sender, EventArgs e ) {
			_setMenuDisplay();

			if ( _currentLanguage != WelvoLorEngine.Instance.UserManager.User.Language ) {

				// User-manager events may arrive off the UI thread, so view changes are posted to
				// it.
				RunOnUiThread ( () => { 

					_addSpotButton.Text    = TranslationManager.GetTranslation( "nav-addspot",      "ADD A SPOT" );

					Button homeButton = FindViewById <Button> ( Resource.Id.main_nav_home_button );

					homeButton.Text               = TranslationManager.GetTranslation( "nav-home",      "Home" );

					Button exploreButton = FindViewById <Button> ( Resource.Id.main_nav_explore_button );

					exploreButton.Text               = TranslationManager.GetTranslation( "nav-explore",      "Explore map" );

					Button communityButton = FindViewById <Button> ( Resource.Id.main_nav_community_button );

					communityButton.Text               = TranslationManager.GetTranslation( "nav-communityruns",      "Community runs" );

					Button cybebexButton = FindViewById <Button> ( Resource.Id.main_nav_cybebex_button );

					cybebexButton.Text               = TranslationManager.GetTranslation( "nav-cybebexrunning",      "Cybebex Running" );

					Button productsButton = FindViewById <Button> ( Resource.Id.main_nav_products_button );

					productsButton.Text               = TranslationManager.GetTranslation( "nav-citytrails-products",      "CITYTRAIL products" );

					Button settingsButton = FindViewById <Button> ( Resource.Id.main_nav_settings_button );

					settingsButton.Text               = TranslationManager.GetTranslation( "nav-settings",      "Settings" );

					Button startrunButton = FindViewById <Button> ( Resource.Id.main_nav_startrun_button );

					startrunButton.Text               = TranslationManager.GetTranslation( "nav-start-run",      "Start a run" );

					Button aboutButton = FindViewById <Button> ( Resource.Id.main_nav_about_button );

					aboutButton.Text               = TranslationManager.GetTranslation( "nav-about",      "About" );



				} );

				// This is stored right after the relabel is posted, not after it has run, so a
				// second update with the same language will not post another relabel.
				_currentLanguage = WelvoLorEngine.Instance.UserManager.User.Language;
			}
		}

		private void _onUserUnLogged( object sender, EventArgs e ) {
			_setMenuDisplay();
		}
		/// <summary>
		/// After the menu refresh and a label check, a logged-in user is identified to Insights by
		/// Uid, with the email attached as an attribute.
		/// </summary>
		private void _onUserLogged( object sender, EventArgs e ) {
			_setMenuDisplay();
			_onUserUpdated(this, EventArgs.Empty);

			if (WelvoLorEngine.Instance.UserManager.IsUserLogged) {
				var attributes = new Dictionary<string, string> { { "email", WelvoLorEngine.Instance.UserManager.User.Email } };
		        Insights.Identify(WelvoLorEngine.Instance.UserManager.User.Uid, attributes);
			}

		}
		
		/// <summary>
		/// Switches the menu header between the logged-in state (name, avatar, settings shown) and
		/// the signed-out prompt (settings hidden). It also shows the add-spot button only for
		/// users whose status is neither Beginner nor UnLogged. It reads _addSpotButton, so OnStart
		/// must have wired the views first.
		/// </summary>
		private void _setMenuDisplay()
		{
			RunOnUiThread(
				() =>
				{                    
					var user = WelvoLorEngine.Instance.UserManager.User;
					bool canAddSpot = user.Status != Cybebex.BL.Constants.UserStatus.Beginner && user.Status != Cybebex.BL.Constants.UserStatus.UnLogged;
					
					if (!string.IsNullOrEmpty(user.Uid)) {
						FindViewById<TextView>(Resource.Id.menu_nav_logged_text).Text = TranslationManager.GetTranslation( "nav-profile",      "Profile, activities, data." );
						FindViewById<TextView>(Resource.Id.menu_nav_logged_title).Text = user.Name;
						// The default avatar is set before the remote image is requested, so the
						// view never keeps the signed-out pictogram or an older picture while the
						// 190x176 image loads.
						FindViewById<ImageView>(Resource.Id.menu_nav_logged_picto).SetImageResource(Resource.Drawable.mainmenu_profile_picto_avatar);
						ImageLoader.Instance.DisplayImage(MediaPath.GetPath(user.Media, 190, 176), FindViewById<ImageView>(Resource.Id.menu_nav_logged_picto));

						FindViewById<Button>(Resource.Id.main_nav_settings_button).Visibility = ViewStates.Visible;
					} else {
				        FindViewById<ImageView>(Resource.Id.menu_nav_logged_picto).SetImageResource(Resource.Drawable.mainmenu_user_picto_unlogged);
						FindViewById<TextView>(Resource.Id.menu_nav_logged_text).Text = TranslationManager.GetTranslation( "nav-tounlock",      "to unlock all the App features" );
						FindViewById<TextView>(Resource.Id.menu_nav_logged_title).Text = TranslationManager.GetTranslation( "nav-signin",      "SIGN IN OR REGISTER" );

						FindViewById<Button>(Resource.Id.main_nav_settings_button).Visibility = ViewStates.Gone;
					}
					
					if ( canAddSpot ) {
						_addSpotButton.Visibility  = ViewStates.Visible;
					}
					else {
						_addSpotButton.Visibility  = ViewStates.Gone;
					}
			});
		}
		
		protected override void
		OnStart()
		{
			base.OnStart();
			
			// _menuButton acts as a first-start flag: on later restarts the views are already
			// found and their handlers attached, so this block is skipped and no handler is added
			// twice.
			if ( _menuButton == null ) {
				MenuBar = FindViewById <MenuBar> ( Resource.Id.main_menubar );
				
				menu = FindViewById<FlyOutContainer>(Resource.Id.fly_out_container);

				// The animation callbacks are attached only when the container is found.
				if ( menu != null ) {
					menu.OnAnimationCloseComplete += MenuAnimationCloseComplete;
					menu.OnAnimationOpenComplete  += MenuAnimationOpenComplete;
				}

				_menuButton                  = FindViewById <View> ( Resource.Id.menu_nav_menutoggle );
				_menuButton.Click     += _onMenuClick;
				
				_logginButton                = FindViewById <LinearLayout> ( Resource.Id.menu_nav_user_block );
				_logginButton.Click   += _onLoginClick;
				
				_selectCityButton            = FindViewById <Button> ( Resource.Id.menu_nav_current_city_button );
				_selectCityButton.Click += _onSelectCity;
				
				_startRunButton              = FindViewById <Button> ( Resource.Id.main_nav_startrun_button );
				_startRunButton.Text 		 = TranslationManager.GetTranslation( "nav-start-run",      "Start a run" );
				_startRunButton.Click 	+= _onStartRunButton;
				
				_addSpotButton               = FindViewById <Button> ( Resource.Id.main_nav_addspots_button );
				_addSpotButton.Click	+= _onAddSpot;

				_homeButton = FindViewById<Button> ( Resource.Id.main_nav_home_button );
				_homeButton.Text = TranslationManager.GetTranslation( "nav-home",      "Home" );
				_homeButton.Click += _onHomeClick;

				_exploreButton = FindViewById<Button> ( Resource.Id.main_nav_explore_button );
				_exploreButton.Text = TranslationManager.GetTranslation( "nav-explore",      "Explore map" );
				_exploreButton.Click += _onExploreClick;

				_communityRunButton = FindViewById<Button> ( Resource.Id.main_nav_community_button );
				_communityRunButton.Text = TranslationManager.GetTranslation( "nav-communityruns",      "Community runs" );
				_communityRunButton.Click += _onCommunityClick;

				_cybebexRunningButton = FindViewById<Button> ( Resource.Id.main_nav_cybebex_button );
				_cybebexRunningButton.Text = TranslationManager.GetTranslation( "nav-cybebexrunning",      "Cybebex Running" );
				_cybebexRunningButton.Click += _onCybebexRunningClick;

				_productButton = FindViewById<Button> ( Resource.Id.main_nav_products_button );
				_productButton.Text = TranslationManager.GetTranslation( "nav-citytrails-products",      "CITYTRAIL products" );
				_productButton.Click += _onProductClick;

				_settingsButton = FindViewById<Button> ( Resource.Id.main_nav_settings_button );
				_settingsButton.Text = TranslationManager.GetTranslation( "nav-settings",      "Settings" );
				_settingsButton.Click += _onSettingsClick;

				_aboutButton = FindViewById<Button> ( Resource.Id.main_nav_about_button );
				_aboutButton.Text = TranslationManager.GetTranslation( "nav-about",      "About" );
				_aboutButton.Click += _onAboutClick;
								
				// The manager puts fragments into screen_container through the support fragment
				// manager, and shares this activity's Navigator, session data and menu bar.
				_screenManager                           = new ScreenManager();
				_screenManager.FragmentManager           = SupportFragmentManager;
				_screenManager.Holder                    = Resource.Id.screen_container;
				_screenManager.Navigator                 = Navigator;
				_screenManager.AppSessionData 			 = AppSessionData;
				_screenManager.MenuBar                   = MenuBar;
				_screenManager.Level                     = 2;               
				
				// Map the supported Screens and get them loaded:
				
				
				_screenManager.MapView( typeof( HomeV2Fragment ), "home" );
				// Each MapView ties a path segment to a fragment type; for example,
				// root/main_activity/about resolves its about segment to AboutFragment.
				_screenManager.MapView( typeof( MapExplorerFragment ), "map_explorer" );
				_screenManager.MapView( typeof( CommunityRunFragment ), "community_run" );
				_screenManager.MapView( typeof( Cybebex.Screens.CitySelector.CitySelectorFragment ), "city_selector" );
				_screenManager.MapView( typeof( ProfilFragment ), "profil" );
				_screenManager.MapView( typeof( CybebexRunningFragment ), "cybebex_running" );
				_screenManager.MapView( typeof( ProductsFragment ), "citytrail_products" );
				_screenManager.MapView( typeof( AboutFragment ), "about" );

				// Both typefaces are loaded from assets into FontManager's shared fields before
				// being applied across the whole menu tree.
				FontManager.interstate = Typeface.CreateFromAsset(Assets, "fonts/InterstateRegular.ttf");
				FontManager.interstateBold = Typeface.CreateFromAsset(Assets, "fonts/InterstateBold.ttf");
				FontManager.applyFonts(menu);

				// Subscribed only after every button is found, because these handlers update
				// _addSpotButton and the nav labels.
				WelvoLorEngine.Instance.UserManager.OnLogged                    += _onUserLogged;
				WelvoLorEngine.Instance.UserManager.OnUnLogged                  += _onUserUnLogged;
				WelvoLorEngine.Instance.UserManager.OnUpdated                   += _onUserUpdated;
			
				// The first paint of the menu does not wait for a user event.
				_setMenuDisplay();
				_onUserUpdated( this, EventArgs.Empty );
			}

			// Runs on every start, not just the first: while an unsaved run id other than -1
			// remains and the host is reachable, the prompt appears again.
			if ( WelvoLorEngine.Instance.RunManager.LastUnsavedRunId != -1 && WelvoLorEngine.Instance.HostReachability.IsReachable ) {
				_openPopupSaveLastRun();
			}
		}
		
		protected override void
		NavigatorUpdate( AppNavigatorData data )
		{
			
			
			// A null update is ignored; otherwise the full path is handed to the ScreenManager to
			// pick and show the mapped fragment.
			if ( data != null ) {
				_screenManager.ShowFragment( data.Path, false, null );
			}
		}
		
		public override bool
		OnKeyDown( [GeneratedEnum] Keycode keyCode, KeyEvent e )
		{
			switch( keyCode ) {
					
				// The hardware Menu key toggles the fly-out and reports the key as handled; every
				// other key goes to the base class.
				case Keycode.Menu:
					
					menu.Toggle();
					return true;
			}
			return base.OnKeyDown( keyCode, e );
		}

		/// <summary>
		/// Navigates to the queued target only after the close animation, then clears it so a plain
		/// close later does not repeat the navigation. The screen container is enabled again.
		/// </summary>
		private void MenuAnimationCloseComplete()
		{

			if (!string.IsNullOrEmpty(menuTarget))
			{
				Navigator.SetURL(menuTarget, false);
			}

			menuTarget = null;

			FrameLayout fm = FindViewById <FrameLayout> ( Resource.Id.screen_container );
			fm.Enabled = true;
		}
		/// <summary>
		/// The screen container is disabled while the menu is open.
		/// </summary>
		private void MenuAnimationOpenComplete()
		{

			FrameLayout fm = FindViewById <FrameLayout> ( Resource.Id.screen_container );
			fm.Enabled = false;
		}

		public override void OnContentChanged()
		{
			FontManager.applyFonts(menu);
		}
		
		/// <summary>
		/// Delete Local Run is wired to the negative button and Save to the positive one; the
		/// dialog is kept in _saveDialog so _killSaveDialog can detach both handlers.
		/// </summary>
		private void
		_openPopupSaveLastRun()
		{
			_saveDialog    = new CybebexAlertDialog();
			_saveDialog.Title = TranslationManager.GetTranslation( "run-saveunsavedrun", "A PREVIOUS RUN WASN'T SAVED ON CYBEBEX DATABASE." );
			_saveDialog.AddButton( new CybebexAlertDialog.AlertDialogButton {
				Label = TranslationManager.GetTranslation( "run-saveunsavedrun-deleteit", "Delete it" ),
				Type  = DialogButtonType.Negative,
				Picto = Resource.Drawable.common_alert_delete_button_picto
			});
			_saveDialog.AddButton( new CybebexAlertDialog.AlertDialogButton {
				Label = TranslationManager.GetTranslation( "run-saveunsavedrun-saveit", "Save it now" ),
				Type  = DialogButtonType.Positive,
				Picto = Resource.Drawable.common_alert_save_button_picto
			});
			_saveDialog.OnPositive += _onSave;
			_saveDialog.OnNegative += _onDelete;
			_saveDialog.Show( SupportFragmentManager, "save_fragment" );
		}
		
		/// <summary>
		/// Does nothing when no save dialog exists; otherwise it detaches both handlers before
		/// dismissing, so a late click cannot start a save or delete.
		/// </summary>
		private void
		_killSaveDialog()
		{
			if  ( _saveDialog != null ) {
				_saveDialog.OnPositive -= _onSave;
				_saveDialog.OnNegative -= _onDelete;
				_saveDialog.Dismiss();
				_saveDialog = null;
			}
		}
		
		/// <summary>
		/// Subscribes all three outcome handlers, then starts saving the run in LastUnsavedRunId.
		/// Each outcome handler detaches all three, so a later Retry resubscribes from a clean
		/// state instead of stacking duplicates.
		/// </summary>
		private void
		_onSave( object sender, EventArgs e )
		{
			WelvoLorEngine.Instance.RunManager.OnLastRunSaved				+= _onLastRunSaved;
			WelvoLorEngine.Instance.RunManager.OnLastRunSavingFailed		+= _onLastSavingError;
			WelvoLorEngine.Instance.RunManager.OnLastRunIOError             += _onLastRunIOError;
			WelvoLorEngine.Instance.RunManager.SaveRun( WelvoLorEngine.Instance.RunManager.LastUnsavedRunId );
		}
		
		/// <summary>
		/// On success the id goes back to -1, so the next OnStart does not prompt again; the
		/// handlers are detached and CancelSaveRun is called.
		/// </summary>
		private void 
		_onLastRunSaved( object sender, RunManager.RunDataManagerEventArgs e )
		{
			WelvoLorEngine.Instance.RunManager.LastUnsavedRunId  = -1;
			WelvoLorEngine.Instance.RunManager.OnLastRunSaved    -= _onLastRunSaved;
			WelvoLorEngine.Instance.RunManager.OnLastRunSavingFailed -= _onLastSavingError;
			WelvoLorEngine.Instance.RunManager.OnLastRunIOError   -= _onLastRunIOError;
			WelvoLorEngine.Instance.RunManager.CancelSaveRun();
		}
		
		/// <summary>
		/// Detaches itself from the saved dialog and clears the field; it does nothing when no such
		/// dialog is set.
		/// </summary>
		private void
		_onSavedDialogClosed( object sender, EventArgs e )
		{
			if ( _savedDialog != null ) {
				_savedDialog.OnClosed -= _onSavedDialogClosed;
				_savedDialog = null;
			}
		}
		
		/// <summary>
		/// After detaching and cancelling, it shows the retry dialog, and any exception raised
		/// while showing it is caught here.
		/// </summary>
		private void 
		_onLastSavingError( object sender, RunManager.RunDataManagerEventArgs e )
		{
			WelvoLorEngine.Instance.RunManager.OnLastRunSaved    -= _onLastRunSaved;
			WelvoLorEngine.Instance.RunManager.OnLastRunSavingFailed -= _onLastSavingError;
			WelvoLorEngine.Instance.RunManager.OnLastRunIOError   -= _onLastRunIOError;
			WelvoLorEngine.Instance.RunManager.CancelSaveRun();

			try {
				_displaySaveErrorDialog();
			}
			catch ( Exception ){

			}
		}
		
		/// <summary>
		/// Same cleanup as the failure case, but the error dialog is shown without the try/catch.
		/// </summary>
		private void 
		_onLastRunIOError( object sender, RunManager.RunDataManagerEventArgs e )
		{
			
			WelvoLorEngine.Instance.RunManager.OnLastRunSaved    -= _onLastRunSaved;
			WelvoLorEngine.Instance.RunManager.OnLastRunSavingFailed -= _onLastSavingError;
			WelvoLorEngine.Instance.RunManager.OnLastRunIOError   -= _onLastRunIOError;
			WelvoLorEngine.Instance.RunManager.CancelSaveRun();
			_displaySaveErrorDialog();

		}
		
		
		/// <summary>
		/// Shown only while _screenManager is set, that is, after the first OnStart and before
		/// OnDestroy. Retry calls _onSave again on the same LastUnsavedRunId; Cancel has no
		/// handler.
		/// </summary>
		private void _displaySaveErrorDialog()
		{
			if ( _screenManager != null ) {
				
				RunOnUiThread( () =>
				{
					// Any earlier error dialog has its Retry handler detached first, so one tap
					// cannot start two saves.
					_killSaveErrorDialog();
					
					_saveErrorDialog    = new CybebexAlertDialog();
					_saveErrorDialog.Title = TranslationManager.GetTranslation( "run-save-error", "Save Error" );
					_saveErrorDialog.TitleIcon = Resource.Drawable.status_alert;
					_saveErrorDialog.AddButton( new CybebexAlertDialog.AlertDialogButton(){
						Label = TranslationManager.GetTranslation( "global-cancel", "Cancel" ),
						Type  = DialogButtonType.Negative,
						Picto = Resource.Drawable.common_alert_delete_button_picto
					});
					_saveErrorDialog.AddButton( new CybebexAlertDialog.AlertDialogButton(){
						Label = TranslationManager.GetTranslation( "global-retry", "Retry" ),
						Type  = DialogButtonType.Positive,
						Picto = Resource.Drawable.common_alert_save_button_picto
					});
					_saveErrorDialog.OnPositive += _onSave;
					_saveErrorDialog.Show( SupportFragmentManager, "save_error_fragment" );
				});
			}
		}
		
		/// <summary>
		/// Only detaches Retry and drops the reference; the caller sets up a replacement right
		/// after.
		/// </summary>
		private void _killSaveErrorDialog()
		{
			if  ( _saveErrorDialog != null ) {
				_saveErrorDialog.OnPositive -= _onSave;
				_saveErrorDialog = null;
			}
		}
		
		/// <summary>
		/// Deletes the local copy of the unsaved run, then resets the id to -1 so the prompt is not
		/// shown again.
		/// </summary>
		private void
		_onDelete( object sender, EventArgs e )
		{
			WelvoLorEngine.Instance.RunManager.DeleteLocalRun( WelvoLorEngine.Instance.RunManager.LastUnsavedRunId );
			WelvoLorEngine.Instance.RunManager.LastUnsavedRunId  = -1;
		}
		
		/// <summary>
		/// When the navigator has nothing left to show, the activity closes itself.
		/// </summary>
		protected override void
		NavigatorEmpty()
		{
			base.NavigatorEmpty();
			this.Finish();
		}
		
		/// <summary>
		/// WelvoLorEngine is reached through a shared Instance, so its events would keep holding
		/// this destroyed activity if these handlers were not removed. Any save still in progress
		/// is cancelled.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			WelvoLorEngine.Instance.RunManager.OnLastRunSaved				-= _onLastRunSaved;
			WelvoLorEngine.Instance.RunManager.OnLastRunSavingFailed		-= _onLastSavingError;
			WelvoLorEngine.Instance.RunManager.OnLastRunIOError             -= _onLastRunIOError;
			WelvoLorEngine.Instance.RunManager.CancelSaveRun();

			// Each view is checked for null, has its handler detached and is disposed, so running
			// this after an OnStart that never wired the views is harmless.
			if ( menu != null ) {
				menu.OnAnimationCloseComplete -= MenuAnimationCloseComplete;
				menu.OnAnimationOpenComplete  -= MenuAnimationOpenComplete;
				menu.Dispose();
				menu = null;
			}
			
			if ( _screenManager != null ) {
				_screenManager.Dispose();
				_screenManager = null;
			}
			
			if ( _menuButton != null ) {
				_menuButton.Click -= _onMenuClick;
				_menuButton.Dispose();
				_menuButton = null;
			}
			
			if ( _logginButton != null ) {
				_logginButton.Click -= _onLoginClick;
				_logginButton.Dispose();
				_logginButton = null;
			}
			
			if ( _selectCityButton != null ) {
				_selectCityButton.Click -= _onSelectCity;
				_selectCityButton.Dispose();
				_selectCityButton = null;
			}
			
			if ( _startRunButton != null ) {
				_startRunButton.Click -= _onStartRunButton;
				_startRunButton.Dispose();
				_startRunButton = null;
			}
			
			if ( _addSpotButton != null ) {
				_addSpotButton.Click -= _onAddSpot;
				_addSpotButton.Dispose();
				_addSpotButton = null;
			}

			if ( _homeButton != null ) {
				_homeButton.Click -= _onHomeClick;
				_homeButton.Dispose();
				_homeButton = null;
			}

			if ( _exploreButton != null ) {
				_exploreButton.Click -= _onExploreClick;
				_exploreButton.Dispose();
				_exploreButton = null;
			}

			if ( _communityRunButton != null ) {
				_communityRunButton.Click -= _onCommunityClick;
				_communityRunButton.Dispose();
				_communityRunButton = null;
			}

			if ( _cybebexRunningButton != null ) {
				_cybebexRunningButton.Click -= _onCybebexRunningClick;
				_cybebexRunningButton.Dispose();
				_cybebexRunningButton = null;
			}

			if ( _productButton != null ) {
				_productButton.Click -= _onProductClick;
				_productButton.Dispose();
				_productButton = null;
			}

			if ( _settingsButton != null ) {
				_settingsButton.Click -= _onSettingsClick;
				_settingsButton.Dispose();
				_settingsButton = null;
			}

			if ( _aboutButton != null ) {
				_aboutButton.Click -= _onAboutClick;
				_aboutButton.Dispose();
				_aboutButton = null;
			}
			
			// These are removed last, after the views they update have been released.
			WelvoLorEngine.Instance.UserManager.OnLogged                    -= _onUserLogged;
			WelvoLorEngine.Instance.UserManager.OnUnLogged                  -= _onUserUnLogged;
			WelvoLorEngine.Instance.UserManager.OnUpdated                   -= _onUserUpdated;

			GC.Collect ();
		}
	}
}
