/*
 * The first-time welcome slides, shown as a full-screen dialog fragment. OnStart asks the base
 * class for FirstTime slides while none have arrived. _buildContent then fills pager bullets,
 * slide screens and background as the slides activity does, and labels the begin button. The
 * button and the cancel choice of the error dialog both raise Close, leaving it to the subscriber
 * to act. OnDestroy drops those subscribers.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;


using DialogFragment = Android.Support.V4.App.DialogFragment;
using Cybebex.Constants;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.BL;

namespace Cybebex
{
	public class EditoSlidesWelcome : AEditoSlidesLoaderDialogFragment
	{
		List<EditoSlidesItem> _items;
		EditoSlidesPager _pager;
		PagedHorizontalScrollView _scrollView;
		EditoSlideBackgroundImage _background;

		public event EventHandler Close;

		public EditoSlidesWelcome()
		{
		}

		public override void OnStart ()
		{
			base.OnStart ();
			// Since the base OnStop drops an unfinished load, a restart with no items yet asks
			// again; once items exist nothing reloads.
			if (_items == null)
				_loadData (EditoSlidesType.FirstTime);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.EditoSlidesWelcome, container, false);
		}

		protected override void _buildContent (List<EditoSlidesItem> items)
		{
			_items = items;

			// Uses the fragment's View, so this runs only after OnCreateView has returned the
			// inflated layout.
			var progress = View.FindViewById<ProgressBar> (Resource.Id.editoProgress);
			progress.Visibility = ViewStates.Gone;

			_pager = View.FindViewById<EditoSlidesPager> (Resource.Id.editoPager);
			_pager.SetNumItems (items.Count);
			_pager.SetSelectedItem (0);

			_scrollView = View.FindViewById<PagedHorizontalScrollView> (Resource.Id.editoScrollView);
			_scrollView.ScreenChanged += _onScreenChanged;

			EditoSlidesLayout layout;
			for (int i = 0, len = items.Count; i < len; ++i)
			{
				// create layout presentation
				layout = new EditoSlidesLayout (this.Activity);
				layout.SetData (items[i]);
				layout.LayoutParameters = new LinearLayout.LayoutParams (_scrollView.Width, _scrollView.Height);
				_scrollView.AddScreen (layout);
			}

			_background = View.FindViewById<EditoSlideBackgroundImage> (Resource.Id.editoBackground);
			// The first slide's background is shown at once, since ScreenChanged fires only when
			// the page changes.
			_background.SetImage (_items [0].Background, 320, 568);

			var btnok = View.FindViewById<Button> (Resource.Id.editoWelcomeClose);
			btnok.Text= TranslationManager.GetTranslation ("welcome-begin","BEGIN");
			btnok.Click += _onClickButton;
		}
		void _onScreenChanged (object sender, EventArgs e)
		{
			_pager.SetSelectedItem (_scrollView.ScreenIdx);
			_background.SetImage (_items [_scrollView.ScreenIdx].Background, 320, 568);
		}

		void _onClickButton (object sender, EventArgs e)
		{
			_dispatchClose ();
		}

		void _dispatchClose ()
		{
			if (Close != null)
				Close (this, EventArgs.Empty);
		}

		protected override void _onErrorWebservice ()
		{
			var message = TranslationManager.GetTranslation ("home-error-message", "We're sorry, an error occured. Please, retry later.");
			var txtOk = TranslationManager.GetTranslation ("global-retry", "RETRY");
			var txtCancel = TranslationManager.GetTranslation ("global-cancel","CANCEL");

			var dialog = new DialogManager (this.FragmentManager);
			dialog.ShowAlert (message, txtOk, txtCancel, (_result) => _onErrorDialogDismissed (_result),false);
		}

		void _onErrorDialogDismissed (DialogResponseType response)
		{
			// Retry reloads the FirstTime type kept by the base class; cancel raises Close.
			if (response == DialogResponseType.Positive)
				_reloadData ();
			else
				if(response==DialogResponseType.Negative)
					_dispatchClose();
		}

		public override void OnDestroy ()
		{
			base.OnDestroy();
			if (_scrollView != null)
				_scrollView.ScreenChanged -= _onScreenChanged;
			Close = null;
		}
		public override void OnDestroyView()
		{
			base.OnDestroyView();
			if (_scrollView != null)
			{
				// The scroll view belongs to the destroyed view, so it is unhooked and released
				// here; OnDestroy unhooks again only if this did not run.
				_scrollView.ScreenChanged -= _onScreenChanged;
				_scrollView.Dispose ();
				_scrollView = null;
			}
		}

	}
}
