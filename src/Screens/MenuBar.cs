/*
 * Header bar view that inflates the menu_bar layout into itself and manages a logo or page title
 * on the left side, a menu or back button, and one of three right-hand buttons. LeftAction and
 * RightAction take the ACTION_ string constants and switch which buttons are visible. Clicks go to
 * the app Navigator, to the MainActivity side menu, or to the OnShare event. Dispose detaches most
 * click handlers and drops the view references.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;
using Cybebex.BL;

namespace Cybebex.Screens
{
    public class MenuBar: RelativeLayout
    {

        View view;
        ImageView AppLogo;
        TextView PageTitle;
        ImageButton MenuButton;
        ImageButton BackButton;
        Button CitySelector;
        Button ShareButton;
        Button SettingsButton;

        /// <summary>
        /// When false, the back button stays visible but its clicks do nothing; Initialize sets it
        /// to true.
        /// </summary>
        public bool IS_BACK_ACTIVE
        {
            get;
            set;
        }


        /// <summary>
        /// Values accepted by LeftAction (menu, back, none) and RightAction (city, share, settings,
        /// none); any other string leaves visibility unchanged.
        /// </summary>
        public const string ACTION_MENU = "menu";
        public const string ACTION_BACK = "back";

        public const string ACTION_CITY = "city";
        public const string ACTION_SHARE = "share";
        public const string ACTION_SETTINGS = "settings";

        public const string ACTION_NONE = "none";
       
        public MenuBar(Context context): base(context) 
        {
            this.Initialize(context);
        }

        public MenuBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Initialize(context);
        }

        public MenuBar(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
        {
            this.Initialize(context);
        }

        /// <summary>
        /// Raised with this MenuBar as sender when the share button is clicked; share has no
        /// navigation of its own.
        /// </summary>
        public event EventHandler OnShare;

        /// <summary>
        /// All three constructors end up here; inflating with this as root attaches the layout, so
        /// the child lookups search the bar's own views.
        /// </summary>
        private void Initialize(Context context)
        {
            LayoutInflater li = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            this.view = li.Inflate(Resource.Layout.menu_bar, this);

            this.AppLogo = view.FindViewById<ImageView>(Resource.Id.app_logo);
            this.PageTitle = view.FindViewById<TextView>(Resource.Id.page_title);
            this.MenuButton = view.FindViewById<ImageButton>(Resource.Id.menu_button);
            this.MenuButton.Click += this._onMenu;
            this.BackButton = view.FindViewById<ImageButton>(Resource.Id.back_button);
            this.BackButton.Click += this._onBack;

            this.CitySelector = view.FindViewById<Button>(Resource.Id.bt_city_selector);
            this.CitySelector.Click += this._onCity;
            this.ShareButton = view.FindViewById<Button>(Resource.Id.bt_share);
            this.ShareButton.Click += this._onShare;

            this.SettingsButton = view.FindViewById<Button>(Resource.Id.bt_settings);
            this.SettingsButton.Click += this._onSettings;

            this.IS_BACK_ACTIVE = true;
            this.SetTranslation();
        }

        public void SetTranslation()
        {
            this.CitySelector.Text = TranslationManager.GetTranslation("global-city", "CITY");
            // The share button carries no text; it is set empty here.
            this.ShareButton.Text = string.Empty;
        }

        private void _onSettings(object sender, EventArgs e)
        {
            CybebexAndroid.Current.Navigator.SetURL("root/main_activity/settings/s_home", false);
        }

        /// <summary>
        /// Works only when the bar is hosted by a MainActivity whose menu exists; otherwise the
        /// click is ignored.
        /// </summary>
        private void _onMenu(object sender, EventArgs e)
        {
            var activity = this.Context as MainActivity;
            if (activity != null && activity.menu != null)
                activity.menu.Toggle();
        }

        private void _onCity(object sender, EventArgs e)
        {
            // SetCapture is called on the Navigator before opening the city selector URL.
            CybebexAndroid.Current.Navigator.SetCapture();
            CybebexAndroid.Current.Navigator.SetURL("*/city_selector/city", false);
        }

        private void _onShare(object sender, EventArgs e)
        {
            if (this.OnShare != null)
            {
                this.OnShare(this, EventArgs.Empty);
            }
        }

        private void _onBack(object sender, EventArgs e)
        {
            if (this.IS_BACK_ACTIVE)
                CybebexAndroid.Current.Navigator.Back();
        }

        public void Show()
        {
            this.view.Visibility = ViewStates.Visible;
        }

        public void Hide()
        {
            this.view.Visibility = ViewStates.Gone;
        }

        public void SetPageTitle(string title)
        {
            this.AppLogo.Visibility = ViewStates.Gone;
            this.PageTitle.Visibility = ViewStates.Visible;
            this.PageTitle.Text = title;
        }

        /// <summary>
        /// Clears the title as well as hiding it, so a later SetPageTitle starts fresh.
        /// </summary>
        public void ShowAppLogo()
        {
            this.PageTitle.Visibility = ViewStates.Gone;
            this.AppLogo.Visibility = ViewStates.Visible;
            this.PageTitle.Text = string.Empty;
        }

        public void LeftAction(string Action)
        {
            switch (Action)
            {
                case MenuBar.ACTION_MENU:
                    this.BackButton.Visibility = ViewStates.Gone;
                    this.MenuButton.Visibility = ViewStates.Visible;                   
                    break;
                case MenuBar.ACTION_BACK:
                    this.MenuButton.Visibility = ViewStates.Gone;
                    this.BackButton.Visibility = ViewStates.Visible;                    
                    break;
                case MenuBar.ACTION_NONE:
                    this.MenuButton.Visibility = ViewStates.Gone;
                    this.BackButton.Visibility = ViewStates.Gone;
                    break;
            }
        }

        public void RightAction(string Action)
        {
            switch (Action)
            {
                case MenuBar.ACTION_CITY:
                    this.ShareButton.Visibility = ViewStates.Gone;
                    this.SettingsButton.Visibility = ViewStates.Gone;
                    this.CitySelector.Visibility = ViewStates.Visible;
                    break;
                case MenuBar.ACTION_SHARE:
                    this.CitySelector.Visibility = ViewStates.Gone;
                    this.SettingsButton.Visibility = ViewStates.Gone;
                    this.ShareButton.Visibility = ViewStates.Visible;                  
                   
                    break;
                case MenuBar.ACTION_SETTINGS:
                    this.ShareButton.Visibility = ViewStates.Gone;
                    this.CitySelector.Visibility = ViewStates.Gone;
                    this.SettingsButton.Visibility = ViewStates.Visible;              
                    break;
                case MenuBar.ACTION_NONE:
                    this.ShareButton.Visibility = ViewStates.Gone;
                    this.CitySelector.Visibility = ViewStates.Gone;
                    this.SettingsButton.Visibility = ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Handlers are detached only on managed disposal, after the base dispose; the menu and
        /// city buttons keep their handlers. OnShare is nulled so that subscribers are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {

                if (this.SettingsButton != null)
                {
                    this.SettingsButton.Click -= this._onSettings;
                    this.SettingsButton = null;
                }

                if (this.ShareButton != null)
                {
                    this.ShareButton.Click -= this._onShare;
                    this.ShareButton = null;
                }

                if (this.BackButton != null)
                {
                    this.BackButton.Click -= this._onBack;
                    this.BackButton = null;
                }

                AppLogo = null;
                PageTitle = null;
                view = null;
                OnShare = null;
            }
        }
        
    }
}
