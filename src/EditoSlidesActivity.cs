/*
 * Full-screen activity showing a list of edito slides as horizontally paged screens. OnCreate
 * reads the slide type from the navigator's parameters and starts the base-class load.
 * _buildContent then fills the pager bullets, one EditoSlidesLayout per item and the background
 * image, and keeps bullets and background in step with the visible screen. Closing goes back in
 * the navigator and finishes the activity, and a load failure offers retry or cancel.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Exception = Java.Lang.Exception;

using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Constants;
using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex
{
	[Activity(Label = "EditoSlidesActivity", Theme="@android:style/Theme.NoTitleBar",ScreenOrientation=ScreenOrientation.Portrait)]
	public class EditoSlidesActivity : AEditoSlidesParserActivity
	{
		List<EditoSlidesItem> _items;
		EditoSlidesPager _pager;
		PagedHorizontalScrollView _scrollView;
		EditoSlideBackgroundImage _background;

		public EditoSlidesActivity() : base()
		{
		}

		#region lifecycle

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.EditoSlides);


			var path = _navigator.DataByLevel (_level);
			if (path.Params.Count > 0) 
			{
				// The first parameter must be an EditoSlidesType name; with no parameter no load
				// starts and _buildContent is never called.
				_type=(EditoSlidesType)Enum.Parse(typeof(EditoSlidesType),path.Params[0].ToString());
				_loadData();
			}
		}
		#endregion

		protected override void _buildContent (List<EditoSlidesItem> items)
		{
			_items = items;


			var progress = FindViewById<ProgressBar> (Resource.Id.editoProgress);
			progress.Visibility = ViewStates.Gone;

			_pager = FindViewById<EditoSlidesPager> (Resource.Id.editoPager);
			_pager.SetNumItems (items.Count);
			if (items.Count > 0)
				_pager.SetSelectedItem (0);

			_scrollView = FindViewById<PagedHorizontalScrollView> (Resource.Id.editoScrollView);
			_scrollView.ScreenChanged += _onScreenChanged;

			EditoSlidesLayout layout;
			for (int i = 0, len = items.Count; i < len; ++i)
			{
				// create layout presentation
				layout = new EditoSlidesLayout (this);
				layout.SetData (items[i]);
				// Each slide is sized to the scroll view's current width and height so one slide
				// fills one page.
				var lp=new LinearLayout.LayoutParams (_scrollView.Width, _scrollView.Height);
				layout.LayoutParameters = lp;
				_scrollView.AddScreen (layout);
			}

			_background = FindViewById<EditoSlideBackgroundImage> (Resource.Id.editoBackground);
			if (_items.Count > 0)
				_background.SetImage (_items [0].Background, 320, 568);

			var btnok = FindViewById<ImageButton> (Resource.Id.editoClose);
			btnok.Click += _onClickButton;
		}


		void _onScreenChanged (object sender, EventArgs e)
		{
			// ScreenIdx is already the new page when ScreenChanged fires, so bullet and background
			// follow it.
			_pager.SetSelectedItem (_scrollView.ScreenIdx);
			_background.SetImage (_items [_scrollView.ScreenIdx].Background, 320, 568);
		}

		void _onClickButton (object sender, EventArgs e)
		{
			_close ();
		}

		void _close ()
		{
			// Navigator Back pops this screen's URL before the activity ends.
			CybebexAndroid.Current.Navigator.Back();
			this.Finish();
		}

		#region AEditoSlidesParserActivity implementation

		protected override void _onErrorWebservice ()
		{
			var message = TranslationManager.GetTranslation ("home-error-message", "We're sorry, an error occured. Please, retry later.");
			var txtOk = TranslationManager.GetTranslation ("global-retry", "RETRY");
			var txtCancel = TranslationManager.GetTranslation ("global-cancel","CANCEL");

			var dialog = new DialogManager (this.SupportFragmentManager);
			dialog.ShowAlert (message, txtOk, txtCancel, (_result) => _onErrorDialogDismissed (_result),false);
		}
		void _onErrorDialogDismissed (DialogResponseType response)
		{
			// Retry reloads the same type; cancel closes; any other response leaves the screen as
			// is.
			if (response == DialogResponseType.Positive)
				_reloadData ();
			else
				if(response==DialogResponseType.Negative)
					_close ();
		}

		#endregion

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			if (_scrollView != null)
			{
				// Unhooked before disposal so the scroll view no longer refers to this activity.
				_scrollView.ScreenChanged -= _onScreenChanged;
				_scrollView.Dispose ();
				_scrollView = null;
			}
		}

	}
}
