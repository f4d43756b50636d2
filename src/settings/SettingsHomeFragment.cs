/*
 * Builds the settings home screen row by row from the current user held by WelvoLorEngine's
 * UserManager. The user can change the language, unit system, countdown, pace or speed display,
 * and automatic pause. Each choice row opens an AlertDialog filled by SettingsAdapter with
 * label:value strings, and DialogListener passes the value part to a selection handler. That
 * handler copies the user into a new User, changes one field, calls UpdateUser and rewrites the
 * row's subtitle. The logout and profile rows leave the screen by setting a navigator URL.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Runtime;
using Android.Content;
using Android.Support.V4.App;


using Cybebex.BL;
using Cybebex.Screens;
using Cybebex.Utils;
using Cybebex.SAL.Responses;
using Cybebex.Constants;

using Xamarin.Facebook;


namespace Cybebex.settings
{
	public class SettingsHomeFragment : ACybebexScreen
	{		
		

		/// <summary>
		/// Kept from OnCreateView because OnViewCreated inflates every row with it.
		/// </summary>
		LayoutInflater _inflater;


		TextView _profilButton;

		TextView _accountTitle;
	
		TextView _accoutProfil;

		Button _disconnect;


		/// <summary>
		/// Row views are kept in fields so the selection handlers can rewrite their subtitles after
		/// a change.
		/// </summary>
		View _language;
		View _units;
		View _countDown;
		View _defaultUnit;
		View _pauseWhenAddSpot;

		public SettingsHomeFragment()
		{
			
		}
				

		/// <summary>
		/// Only the empty fragment_settings layout is inflated here; the rows are added in
		/// OnViewCreated.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			_inflater = inflater;
			return inflater.Inflate(Resource.Layout.fragment_settings, container, false);
		}

		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			// Every row below is appended to this container in the order it is built, so code
			// order is on-screen order.
			LinearLayout layout = View.FindViewById<LinearLayout>(Resource.Id.settings_container);

			//ACCOUNT

			View accountTitleView = _inflater.Inflate(Resource.Layout.cell_setting_section, null );
			// This section title's text is filled in by _updateTranslations, not here.
			_accountTitle = accountTitleView.FindViewById<TextView>(Resource.Id.cell_setting_section_title);
			layout.AddView(accountTitleView); 

	
			//LOGIN
			View accountView = _inflater.Inflate( Resource.Layout.cell_setting_profil  , null );
			_accoutProfil = accountView.FindViewById<TextView>(Resource.Id.cell_setting_login_title);
			layout.AddView(accountView);
			// This is the same view as _accoutProfil, so the profile text serves as both the label
			// and the click target.
			_profilButton = accountView.FindViewById<TextView>(Resource.Id.cell_setting_login_title);
			_profilButton.Click += _onProfil;



		
			// The user is read once here, and every subtitle below reflects this user's stored
			// settings.
			var user = WelvoLorEngine.Instance.UserManager.User;

			//LANGUAGE
			_language = _inflater.Inflate(Resource.Layout.cell_setting_toggle, null);
			TextView titleLanguage = _language.FindViewById<TextView>(Resource.Id.cell_setting_toggle_title);
			titleLanguage.Text = TranslationManager.GetTranslation("settings-language" , "Language"); 

			var languageList = FormUtils.LanguageList;
			// If no language item's Value matches user.Language, the subtitle keeps its layout
			// text.
			foreach (FormUtils.SpinnerItem item in languageList)
			{
				if (item.Value == user.Language)
				{
					TextView subTitleLanguage = _language.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle);
					subTitleLanguage.Text = item.Label;
					break;
				}				
			}

			// Backgrounds are set by hand so that cell_color and cell_color2 alternate down the
			// list.
			_language.SetBackgroundResource(Resource.Color.cell_color);
			_language.Click += _onLanguage ;
			layout.AddView(_language); 

			//SYSTEM UNITS
			_units = _inflater.Inflate(Resource.Layout.cell_setting_toggle, null);
			TextView titleUnits = _units.FindViewById<TextView>(Resource.Id.cell_setting_toggle_title);
			titleUnits.Text = TranslationManager.GetTranslation("settings-units" , "UNITS"); 
			TextView subTitleUnits = _units.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle);
			// Any unit system other than Metric is displayed as Imperial.
			if (user.DistanceUnit.CompareTo(BL.Constants.UnitSystem.Metric) == 0)
			{
				subTitleUnits.Text = TranslationManager.GetTranslation("settings-metric" , "Metric"); 
			}
			else
			{
				subTitleUnits.Text = TranslationManager.GetTranslation("settings-imperial" , "Imperial"); 
			}
			_units.SetBackgroundResource(Resource.Color.cell_color2);
			_units.Click += _onUnit ;
			layout.AddView(_units); 


			//DURING A RUN SECTION
			View duringaRunSectionView = _inflater.Inflate(Resource.Layout.cell_setting_section, null );
			TextView duringaRunSectionTitle = duringaRunSectionView.FindViewById<TextView>(Resource.Id.cell_setting_section_title);
			duringaRunSectionTitle.Text = TranslationManager.GetTranslation("settings-duringarun" , "DURING A RUN");
			layout.AddView(duringaRunSectionView); 

			//COUNTDOWN
			_countDown = _inflater.Inflate(Resource.Layout.cell_setting_toggle, null);
			TextView titleCountDown = _countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_title);
			titleCountDown.Text = TranslationManager.GetTranslation("settings-countdown" , "COUNTDOWN"); 
			TextView subTitleCountDown = _countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle);
			// A countdown value not listed here displays the three-second text.
			switch (user.CountdownType)
			{
				case CountdownType.ThreeSecs:
				{
					subTitleCountDown.Text = TranslationManager.GetTranslation("settings-countdown-3sec" , "3 secondes"); 
					break;
				}
				case CountdownType.FiveSecs:
				{
					subTitleCountDown.Text = TranslationManager.GetTranslation("settings-countdown-5sec" , "5 secondes"); 
					break;
				}
				case CountdownType.TenSecs:
				{
					subTitleCountDown.Text = TranslationManager.GetTranslation("settings-countdown-10sec" , "10 secondes"); 
					break;
				}
				case CountdownType.Immediately:
				{
					subTitleCountDown.Text = TranslationManager.GetTranslation("settings-countdown-0sec" , "aucun"); 
					break;
				}
				default:
				{
					subTitleCountDown.Text = TranslationManager.GetTranslation("settings-countdown-3sec" , "3 secondes"); 
					break;
				}
			}
			
			_countDown.SetBackgroundResource(Resource.Color.cell_color2);
			_countDown.Click += _onCountDown ;
			layout.AddView(_countDown); 


			//RECORDING
			_defaultUnit= _inflater.Inflate(Resource.Layout.cell_setting_toggle, null);
			TextView titleDefaultUnit = _defaultUnit.FindViewById<TextView>(Resource.Id.cell_setting_toggle_title);
			// The title joins both translated words, for example pace / speed.
			titleDefaultUnit.Text = TranslationManager.GetTranslation("run-ring-pace" , "pace") + " / " + TranslationManager.GetTranslation("run-ring-speed" , "speed"); 
			TextView subTitleDefaultUnit = _defaultUnit.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle);
			// Any value other than Speed displays as pace.
			switch (user.RunUnitType)
			{				
				case RunUnitType.Pace:
				{
					subTitleDefaultUnit.Text = TranslationManager.GetTranslation("run-ring-pace" , "pace"); 
					break;
				}
				case RunUnitType.Speed:
				{
					subTitleDefaultUnit.Text = TranslationManager.GetTranslation("run-ring-speed" , "speed"); 
					break;
				}
				default:
				{
					subTitleDefaultUnit.Text = TranslationManager.GetTranslation("run-ring-pace" , "pace"); 
					break;
				}
			}
			_defaultUnit.SetBackgroundResource(Resource.Color.cell_color);
			_defaultUnit.Click += _onDefaultUnit;
			layout.AddView(_defaultUnit); 

			//PAUSE DURING A RUN
			_pauseWhenAddSpot = _inflater.Inflate(Resource.Layout.cell_setting_switch, null);
			TextView titlePauseWhenAddSpot = _pauseWhenAddSpot.FindViewById<TextView>(Resource.Id.cell_setting_switch_title);
			titlePauseWhenAddSpot.Text = TranslationManager.GetTranslation("settings-automaticpauseaddspot" , "AUTOMATIC PAUSE WHEN ADD A SPOT"); 
			_pauseWhenAddSpot.SetBackgroundResource(Resource.Color.cell_color2);
			var switchPauseWhenAddSpot = _pauseWhenAddSpot.FindViewById<Android.Widget.Switch>(Resource.Id.cell_setting_switch);
			switchPauseWhenAddSpot.CheckedChange += _onPauseDuringRunChange;  
			layout.AddView(_pauseWhenAddSpot);	
			// Checked is set after the handler is attached, so turning it on here raises
			// CheckedChange and passes the stored value through UpdateUser again.
			if(user.AutomaticPauseOnAddSpot)
				switchPauseWhenAddSpot.Checked = true;
			


			//DISCONNECT
			View disconnectView = _inflater.Inflate(Resource.Layout.cell_setting_logout, null );
			_disconnect = disconnectView.FindViewById<Button>(Resource.Id.cell_setting_logout_button);
			_disconnect.Click += _onDisconnect;
			layout.AddView(disconnectView);   

			// Fonts are applied once to the whole container after every row has been added.
			FontManager.applyFonts(layout);


		}

		public override void Back ()
		{
			base.Back ();
		}












		//DEFAULT UNIT
		private void _onDefaultUnit(object sender , EventArgs e)
		{
			
			
			// Each entry is label:value, and the value is the enum name. For example, speed:Speed
			// is shown as speed, and Enum.Parse in _onDefaultUnitSelected turns Speed back into
			// RunUnitType.Speed.
			System.Collections.Generic.List<string> unitList = new System.Collections.Generic.List<string>();

			unitList.Add(TranslationManager.GetTranslation("run-ring-pace" , "pace") + ":" +  RunUnitType.Pace);
			unitList.Add(TranslationManager.GetTranslation("run-ring-speed" , "speed") + ":" + RunUnitType.Speed);
			
			
			// The dialog is built and shown inside a callback posted to the main looper.
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{
					// Each click creates a new adapter and listener. The listener forwards only
					// the part after the colon to _onDefaultUnitSelected.
					SettingsAdapter adapter = new SettingsAdapter(this.Activity, unitList);
					AlertDialog.Builder builder = new AlertDialog.Builder(this.Activity);  
					var dialogListener = new DialogListener();
					dialogListener.OnItemSelected += _onDefaultUnitSelected;	
					builder.SetAdapter(adapter, dialogListener);  
					builder.Show();  
				});	
		}	

		private void _onDefaultUnitSelected(string value)
		{
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{		

			
					// The current user's values are mapped onto a fresh User by
					// ObjectUtils.MapObjectPropertyValues, one field is changed, and the copy goes
					// to UpdateUser. The other selection handlers follow the same steps.
					User user = new User();
					ObjectUtils.MapObjectPropertyValues(user, WelvoLorEngine.Instance.UserManager.User);			
					// Enum.Parse throws if value is not a RunUnitType name. Here the values come
					// only from the list built in _onDefaultUnit.
					user.RunUnitType = (RunUnitType)Enum.Parse(typeof(RunUnitType), value);
					WelvoLorEngine.Instance.UserManager.UpdateUser(user);


					// The subtitle is recomputed from the saved copy using the same mapping as
					// OnViewCreated.
					switch (user.RunUnitType)
					{				
						case RunUnitType.Pace:
						{
							_defaultUnit.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("run-ring-pace" , "pace"); 
							break;
						}
						case RunUnitType.Speed:
						{
							_defaultUnit.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("run-ring-speed" , "speed"); 
							break;
						}
						default:
						{
							_defaultUnit.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("run-ring-pace" , "pace"); 
							break;
						}
					}	
				});		
		}
	



			

		/// <summary>
		/// Builds the four countdown options, lists them in the dialog in the order none, 3, 5 and
		/// 10 seconds, and routes the choice to _onCountDownSelected.
		/// </summary>
		private void _onCountDown(object sender , EventArgs e)
		{
			
			
			System.Collections.Generic.List<string> countDownList = new System.Collections.Generic.List<string>();
			countDownList.Add(TranslationManager.GetTranslation("settings-countdown-0sec" , "aucun")  + ":" + CountdownType.Immediately);
			countDownList.Add(TranslationManager.GetTranslation("settings-countdown-3sec" , "3 secondes") + ":" +  CountdownType.ThreeSecs);
			countDownList.Add(TranslationManager.GetTranslation("settings-countdown-5sec" , "5 secondes") + ":" +  CountdownType.FiveSecs);
			countDownList.Add(TranslationManager.GetTranslation("settings-countdown-10sec" , "10 secondes") + ":" +  CountdownType.TenSecs);				
			
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{
					SettingsAdapter adapter = new SettingsAdapter(this.Activity, countDownList);
					AlertDialog.Builder builder = new AlertDialog.Builder(this.Activity);  

					var dialogListener = new DialogListener();
					dialogListener.OnItemSelected += _onCountDownSelected;	

					builder.SetAdapter(adapter, dialogListener);  
					builder.Show();  
				});
		}
		private void _onCountDownSelected(string value)
		{
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{
					Console.WriteLine("Countdown " + value);
					
					User user = new User();
					ObjectUtils.MapObjectPropertyValues(user, WelvoLorEngine.Instance.UserManager.User);			
					// A value such as ThreeSecs, taken from the text after the colon, parses to
					// CountdownType.ThreeSecs.
					user.CountdownType = (Constants.CountdownType)Enum.Parse(typeof(Constants.CountdownType), value);
					WelvoLorEngine.Instance.UserManager.UpdateUser(user);

					switch (user.CountdownType)
					{
						case CountdownType.ThreeSecs:
						{
							
							_countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-countdown-3sec" , "3 secondes"); 
							break;
						}
						case CountdownType.FiveSecs:
						{
							
							_countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-countdown-5sec" , "5 secondes"); 
							break;
						}
						case CountdownType.TenSecs:
						{
							
							_countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-countdown-10sec" , "10 secondes"); 
							break;
						}
						case CountdownType.Immediately:
						{
							
							_countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-countdown-0sec" , "aucun"); 
							break;
						}
						default:
						{
							
							_countDown.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-countdown-3sec" , "3 secondes"); 
							break;
						}
					}
				});
		}
		
			

		private void _onPauseDuringRunChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
		{			
			// Runs on every switch change and saves e.IsChecked as AutomaticPauseOnAddSpot on a
			// copied user.
			User user = new User();
			ObjectUtils.MapObjectPropertyValues(user, WelvoLorEngine.Instance.UserManager.User);			
			user.AutomaticPauseOnAddSpot = e.IsChecked;
			WelvoLorEngine.Instance.UserManager.UpdateUser(user);	
		}
	

		//LANGUAGE
		private void _onLanguage(object sender , EventArgs e)
		{
						
			
			// The dialog list comes from FormUtils.LanguageListAdapter, while subtitles are looked
			// up in FormUtils.LanguageList by Value.
			var languageList = FormUtils.LanguageListAdapter();
			
			
			// Unlike the other choice handlers, this one builds and shows the dialog directly in
			// the click handler; the Handler is created and disposed without a post.
			using (var h = new Handler(Looper.MainLooper)) 
			{
					SettingsAdapter adapter = new SettingsAdapter(this.Activity, languageList);
					AlertDialog.Builder builder =  new AlertDialog.Builder(this.Activity);   

					var dialogListener = new DialogListener();
					dialogListener.OnItemSelected += _onLanguageSelected;	

					builder.SetAdapter(adapter, dialogListener);  
					builder.Show();  
			}
		}
			
		/// <summary>
		/// Runs after a language is picked. The save and the subtitle refresh happen in a callback
		/// posted to the main looper.
		/// </summary>
		private void _onLanguageSelected(string value)
		{
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{
				
				User user = new User();
				ObjectUtils.MapObjectPropertyValues(user, WelvoLorEngine.Instance.UserManager.User);			
				// The selected value is stored unchanged, so the subtitle updates only when it
				// equals a FormUtils.LanguageList Value.
				user.Language = value;
				WelvoLorEngine.Instance.UserManager.UpdateUser(user);

				var languageList = FormUtils.LanguageList;
				foreach (FormUtils.SpinnerItem item in languageList)
				{
					if (item.Value == user.Language)
					{
						_language.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = item.Label; 
						break;
					}				
				}

			});
				
		}

		//UNITS//
		private void _onUnit(object sender , EventArgs e)
		{
			
			
			System.Collections.Generic.List<string> unitList = new System.Collections.Generic.List<string>();
			// The values are UnitSystem names, which _onUnitSelected parses back with Enum.Parse.
			unitList.Add(TranslationManager.GetTranslation("settings-metric" , "Metric") + ":" + BL.Constants.UnitSystem.Metric);
			unitList.Add(TranslationManager.GetTranslation("settings-imperial" , "Imperial") + ":" + BL.Constants.UnitSystem.Imperial);
			
			
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{
					SettingsAdapter adapter = new SettingsAdapter(this.Activity, unitList);
					AlertDialog.Builder builder = new AlertDialog.Builder(this.Activity);  

					var dialogListener = new DialogListener();
					dialogListener.OnItemSelected += _onUnitSelected;	

					builder.SetAdapter(adapter, dialogListener);  
					builder.Show();  
				});
		}
		
		/// <summary>
		/// Saves the chosen unit system, then shows Metric for Metric and Imperial for anything
		/// else in the units subtitle.
		/// </summary>
		private void _onUnitSelected(string value)
		{
			using (var h = new Handler(Looper.MainLooper)) 
				h.Post(() =>
				{
					Console.WriteLine("Unit " + value);
					
					User user = new User();
					ObjectUtils.MapObjectPropertyValues(user, WelvoLorEngine.Instance.UserManager.User);			
					user.DistanceUnit = (BL.Constants.UnitSystem)Enum.Parse(typeof(BL.Constants.UnitSystem), value);
					WelvoLorEngine.Instance.UserManager.UpdateUser(user);
				
					if (user.DistanceUnit.CompareTo(BL.Constants.UnitSystem.Metric) == 0)
					{
						_units.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-metric" , "Metric"); 
					}
					else
					{
						_units.FindViewById<TextView>(Resource.Id.cell_setting_toggle_subtitle).Text = TranslationManager.GetTranslation("settings-imperial" , "Imperial"); 
					}
				});
		}

	
	



		/// <summary>
		/// Sets the texts of the account section title, the profile row and the logout button, then
		/// clears _languageChanged.
		/// </summary>
		protected override void _updateTranslations ()
		{	

			
			_accountTitle.Text = TranslationManager.GetTranslation("settings-accountsettings" , "ACCOUNT SETTINGS"); 
			
			_accoutProfil.Text = TranslationManager.GetTranslation("settings-profiledetails" , "PROFILE DETAILS"); 


			_disconnect.Text = TranslationManager.GetTranslation("profile-disconnect" , "LOG OUT"); 

			_languageChanged = false;

		}
			
		private void _onDisconnect(object sender , EventArgs e)
		{
			//FACEBOOK
            Session.ActiveSession = null;

			// With the Facebook session already cleared, the user manager logs out and the
			// navigator is sent to root/main_activity/home.
			WelvoLorEngine.Instance.UserManager.LogOut();
			this.Navigator.SetURL("root/main_activity/home", false);

		}
		private void _onProfil (object sender , EventArgs e)
		{
			// This path contains s_profile, so SettingsActivity.NavigatorUpdate turns off the back
			// arrow and shows SettingsProfilFragment.
			this.Navigator.SetURL("root/main_activity/settings/s_profile", false);
		}

		

		//DESTROY
		public override void OnDestroy()
		{
			base.OnDestroy();

			// Only the profile click handler is detached and released here.
			_profilButton.Click -= _onProfil;
			_profilButton = null;
			
		}





		/// <summary>
		/// Turns AlertDialog list clicks into a C# event. It reads the clicked string from the
		/// dialog's list adapter, splits it on colons and raises OnItemSelected with the second
		/// part.
		/// </summary>
		public class DialogListener : Java.Lang.Object, IDialogInterfaceOnClickListener
		{

			public 	delegate void OnItemSelectedEventHandler(string value);
			public  event OnItemSelectedEventHandler OnItemSelected;


			void IDialogInterfaceOnClickListener.OnClick(IDialogInterface dialog, int which)
			{
				var selectedView = ((AlertDialog)dialog).ListView;
				var strObject = (string)selectedView.Adapter.GetItem(which);
				var parts = strObject.Split(new char[1]{':'});
				// Entries without a colon, or clicks with no subscriber, are ignored. For 10
				// secondes:TenSecs the event receives TenSecs.
				if(parts.Length>1 && OnItemSelected!=null)
					OnItemSelected(parts[1]);
			}
		}




	}
}
