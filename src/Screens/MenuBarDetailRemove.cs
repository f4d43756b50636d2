/*
 * Implements a top menu bar as a LinearLayout that inflates its own layout and exposes switches
 * for its parts. The left side shows either a menu button or a back button, and the middle either
 * a title or the app logo. The right side shows a city selector, a share button, a settings
 * button, or none of them. Back calls the global navigator while IS_BACK_ACTIVE is true, settings
 * opens the settings home URL, and share raises OnShare for subscribers.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex.Screens
{
	internal class MenuBarDetailRemove : LinearLayout
	{
		/// <summary>
		/// Action names read by LeftAction (menu, back) and RightAction (city, share, settings,
		/// none).
		/// </summary>
		public const string ACTION_MENU 		= "menu";
		public const string ACTION_BACK 		= "back";
		public const string ACTION_CITY 		= "city";
		public const string ACTION_SHARE		= "share";
		public const string ACTION_SETTINGS 	= "settings";
		public const string ACTION_NONE 		= "none";

		private View view;
		private ImageView 	AppLogo;
		private TextView 	PageTitle;
		private ImageButton MenuButton;
		private ImageButton BackButton;
		private Button CitySelector;
		private Button ShareButton;
		private Button SettingsButton;

		public event EventHandler OnShare;
		
		public MenuBarDetailRemove(Context context)
			: base(context)
		{
			// All three constructors run the same Initialize, so the bar is complete whether it is
			// created in code or inflated from XML.
			Initialize(context);
		}
		
		public MenuBarDetailRemove(Context context, Android.Util.IAttributeSet attrs)
			: base(context, attrs) 
		{
			Initialize(context);
		}
		
		public MenuBarDetailRemove(Context context, Android.Util.IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize(context);
		}
	
		private void Initialize(Context context)
		{
			// LayoutInflater
			LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			// Inflating with this as root attaches the layout to the bar, so Show and Hide act on
			// the whole bar.
			view = inflater.Inflate(Resource.Layout.menubar_detail_remove, this);

			// detail
			AppLogo = (ImageView)view.FindViewById(Resource.Id.app_logo);
			PageTitle = (TextView)view.FindViewById(Resource.Id.menu_bar_title);
			MenuButton = (ImageButton)view.FindViewById(Resource.Id.menu_button);
			BackButton = (ImageButton)view.FindViewById(Resource.Id.back_button);
			BackButton.Click += _onBack;

			// space button
			this.CitySelector = (Button)view.FindViewById(Resource.Id.city_selector);
			this.CitySelector.Text = TranslationManager.GetTranslation("global-city", "CITY");

			ShareButton = (Button)view.FindViewById(Resource.Id.share_button);
			ShareButton.Text = TranslationManager.GetTranslation("global-share", "SHARE");
			ShareButton.Click += _onShare;
			SettingsButton = (Button)view.FindViewById(Resource.Id.settings_button);
			SettingsButton.Click += _onSettings;

			// Back starts active; setting IS_BACK_ACTIVE to false makes the back button do
			// nothing.
			IS_BACK_ACTIVE = true;
		}

		private void _onShare(object sender, EventArgs e)
		{
			// Call the event handler
			if(OnShare != null)	OnShare(this, EventArgs.Empty);
		}

		private void _onBack(object sender, EventArgs e)
		{
			if(IS_BACK_ACTIVE) CybebexAndroid.Current.Navigator.Back();
		}

		private void _onSettings(object sender, EventArgs e)
		{
			CybebexAndroid.Current.Navigator.SetURL("root/main_activity/settings/s_home", false);
		}

		public void Show()
		{
			view.Visibility = ViewStates.Visible;
		}

		public void Hide()
		{
			view.Visibility = ViewStates.Gone;
		}

		public void SetPageTitle(string title)
		{
			AppLogo.Visibility 	= ViewStates.Gone;
			PageTitle.Visibility = ViewStates.Visible;
			PageTitle.Text = title;
		}

		public void ShowAppLogo()
		{
			PageTitle.Visibility 	= ViewStates.Gone;
			AppLogo.Visibility 		= ViewStates.Visible;
			// The title text is cleared as well as hidden, so a later SetPageTitle must supply it
			// again.
			PageTitle.Text 			= string.Empty;
		}
		
		public void LeftAction(string Action)
		{
			// Any string other than menu or back leaves both buttons as they were.
			switch(Action)
			{
				case ACTION_MENU:
					this.BackButton.Visibility = ViewStates.Gone;
					this.MenuButton.Visibility = ViewStates.Visible;
					break;
				case ACTION_BACK:
					this.MenuButton.Visibility = ViewStates.Gone;
					this.BackButton.Visibility = ViewStates.Visible;
					break;
			}
		}
			
		public void RightAction(string Action)
		{
			// Each known action shows at most one right-side control and hides the others; an
			// unknown string changes nothing.
			switch(Action)
			{
				case ACTION_CITY:
					this.ShareButton.Visibility 	= ViewStates.Gone;
					this.SettingsButton.Visibility 	= ViewStates.Gone;
					this.CitySelector.Visibility 	= ViewStates.Visible;
					break;
				case ACTION_SHARE:
					this.CitySelector.Visibility 	= ViewStates.Gone;
					this.SettingsButton.Visibility 	= ViewStates.Gone;
					this.ShareButton.Visibility 	= ViewStates.Visible;
					break;
				case ACTION_SETTINGS:
					this.ShareButton.Visibility 	= ViewStates.Gone;
					this.CitySelector.Visibility 	= ViewStates.Gone;
					this.SettingsButton.Visibility 	= ViewStates.Visible;
					break;
				case ACTION_NONE:
					this.ShareButton.Visibility 	= ViewStates.Gone;
					this.CitySelector.Visibility 	= ViewStates.Gone;
					this.SettingsButton.Visibility 	= ViewStates.Gone;
					break;
			}
		}

		public bool IS_BACK_ACTIVE  { get; set; }
			
		protected override void Dispose(bool disposing)
		{
			// When disposing, drops the references to the child views before base disposal.
			if(disposing)
			{
				this.BackButton = null;
				this.SettingsButton = null;
				this.AppLogo = null;
				this.PageTitle = null;
				this.MenuButton = null;
				this.CitySelector = null;
				this.ShareButton = null;
			}
			base.Dispose(disposing);
		}
	}
}
