/*
 * Shows the about screen as a vertical list of three tappable rows: help, about the app and terms.
 * OnCreateView inflates the container and saves the inflater, which OnViewCreated then uses to add
 * the rows. Each row's click sends the navigator to an about sub-page whose URL ends in ":" and an
 * enum number. The title and menu actions are set on creation and again each time the fragment is
 * shown or hidden.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using Cybebex.Utils;
using Cybebex.Tools;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Constants;

namespace Cybebex.Screens.About
{
	public class AboutFragment : ACybebexScreen
	{
		#region \ private members /
		
		private LayoutInflater _inflater;
		private LinearLayout _v;
		
		
		private TextView _tuto;
		private TextView _about;
		private TextView _terms;

		#endregion
		
		public AboutFragment() : base() {
			
		}

		#region \ overrides /

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			setMenuItems();
			_v = (LinearLayout)inflater.Inflate(Resource.Layout.About, container, false);

			_inflater = inflater;
			return _v;
		}
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
			
			// Inflated with a null root, so the row's own layout_* attributes are dropped and the
			// container gives it default layout parameters.
			View item = _inflater.Inflate(Resource.Layout.AboutItem, null);
			_tuto = item.FindViewById<TextView>(Resource.Id.TextView);
			_v.AddView(item);
			item.Click += _onPressTuto;
			
			item = _inflater.Inflate(Resource.Layout.AboutItem, null);
			_about = item.FindViewById<TextView>(Resource.Id.TextView);
			_v.AddView(item);
			item.Click += _onAbout;

			item = _inflater.Inflate(Resource.Layout.AboutItem, null);
			_terms = item.FindViewById<TextView>(Resource.Id.TextView);
			// Only the third row gets the row_even colour; the first two keep the layout's own
			// background.
			item.SetBackgroundResource(Resource.Color.row_even);

			_v.AddView(item);
			item.Click += _onTerms;
			

			FontManager.applyFonts (_v);
		}


		protected override void _updateTranslations ()
		{
			// Labels are written only when the base class has flagged a language change.
			if (_languageChanged) {
				_tuto.Text = TranslationManager.GetTranslation ("about-help", "HELP");
				_about.Text = TranslationManager.GetTranslation ("about-aboutapp", "ABOUT CITYTRAIL APP");
				_terms.Text = TranslationManager.GetTranslation ("about-usercondition", "USER CONDITION");
				_languageChanged = true;
			}
		}
		
		private void _onPressTuto (object sender, EventArgs e)
		{
			Logger.info(this, "url","root/main_activity/about/editoSlide:" + (int)EditoSlidesType.FirstTime);
			// The enum is cast to int, so the URL carries its number rather than its name.
			this.Navigator.SetURL ("root/main_activity/about/editoSlide:" + (int)EditoSlidesType.FirstTime, false);
		}

		private void _onAbout(object sender, EventArgs e)
		{
			this.Navigator.SetURL("root/main_activity/about/edito:" + (int)ScreenEditoType.AboutCTApp, false);
		}
		
		private void _onTerms(object sender, EventArgs e)
		{
			this.Navigator.SetURL("root/main_activity/about/edito:" + (int)ScreenEditoType.TermsAndConditions, false);
		}

		public override void OnHiddenChanged(bool hidden) {
			base.OnHiddenChanged (hidden);
			
			setMenuItems ();
		}

		private void setMenuItems() {
			// Menu can be null here, and then no title or actions are set.
			if (Menu != null) {
				Menu.SetPageTitle(TranslationManager.GetTranslation ("about-title", "ABOUT"));
				Menu.LeftAction("menu");
				Menu.RightAction("none");
			}
		}
		#endregion
	}
}
