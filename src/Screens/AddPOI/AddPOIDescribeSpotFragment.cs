/*
 * Shows the fourth add-spot step, where the user types a name for the new spot, and keeps that
 * name in AddPOIActivity.TheNewSpot.Title, the shared record of the spot being built. OnCreateView
 * sets up the labels and the two buttons. NavigatorUpdate finds the text box, attaches its change
 * handler and restores any title already entered. Continue stays disabled until the box holds
 * text; pressing it stores the text, hides the keyboard and moves on to the preview screen.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using cybebex.screens;
using Cybebex.Screens.Dialogs;
using Android.Views.InputMethods;
using Cybebex.Utils;
using Cybebex.BL;

namespace Cybebex.Screens.AddPOI
{
	public class AddPOIDescribeSpotFragment : ACybebexScreen
	{		
		#region variables
		private View _view;
		private EditText _editText;
		private Button _nextButton;
		private Button _backButton;
		#endregion

		#region lifecycle methods
		public AddPOIDescribeSpotFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_view = inflater.Inflate(Resource.Layout.fragment_addpoi_describe, null, false);

			TextView title = _view.FindViewById<TextView>(Resource.Id.title);
			title.Text = TranslationManager.GetTranslation("addspot-describe", "DESCRIBE YOUR SPOT");

			TextView step = _view.FindViewById<TextView>(Resource.Id.step);
			// The fixed suffix turns the default translation into "STEP 4/5".
			step.Text = TranslationManager.GetTranslation("addspot-step", "STEP") + " 4/5";

			_nextButton = _view.FindViewById<Button>(Resource.Id.nextButton);
			_nextButton.Text = TranslationManager.GetTranslation("addspot-continue", "CONTINUE");
			_nextButton.Click += _onNext;
			// Starts disabled; only the text change handler attached in NavigatorUpdate enables
			// it.
			_nextButton.Enabled = false;

			_backButton = _view.FindViewById<Button>(Resource.Id.backButton);
			_backButton.Text = TranslationManager.GetTranslation("global-back", "BACK");
			_backButton.Click += _onBack;

			FontManager.applyFonts(_view);

			return _view;
		}

		void _onBack(object sender, EventArgs e)
		{
			Navigator.Back();
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			this._editText = this._view.FindViewById<EditText>(Resource.Id.editText);
			this._editText.Hint = TranslationManager.GetTranslation("addspot-placeholder", "choose a name");

			// Runs on every edit: typing "a" enables Continue, and deleting back to "" disables
			// it. The title is written each time, so an emptied box stores an empty title.
			this._editText.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) => {
				if(_editText.Text.Length > 0)
				{
					_nextButton.Enabled = true;					
				}
				else
				{
					_nextButton.Enabled = false;
				}
				AddPOIActivity.TheNewSpot.Title = _editText.Text;
			};

			// The handler is attached before this point, so restoring a saved title here also
			// fires it and enables Continue without the user typing anything.
			if (AddPOIActivity.TheNewSpot.Title != null && AddPOIActivity.TheNewSpot.Title != "")
			{
				this._editText.Text = AddPOIActivity.TheNewSpot.Title;
			}
		}
		#endregion

		#region callbacks
		void _onNext(object sender, EventArgs e)
		{
			// Written again here so the stored title matches the box at the moment the user leaves
			// the step.
			AddPOIActivity.TheNewSpot.Title = _editText.Text;

			hideKeyboard();
			this.Navigator.SetURL("*/add_poi/preview", false);
		}
		#endregion

		#region tools
		void hideKeyboard()
		{
			// Uses the window token of _editText, so this depends on NavigatorUpdate having
			// already run and set that field.
			InputMethodManager inputManager = (InputMethodManager)this.Activity.GetSystemService(Android.Content.Context.InputMethodService);
			inputManager.HideSoftInputFromWindow(_editText.WindowToken, HideSoftInputFlags.None);
		}
		#endregion

		#region dispose
		public override void OnDestroy()
		{
			base.OnDestroy();	

			if (_editText != null)
			{
				_editText.Dispose();
				_editText = null;
			}

			if (_nextButton != null)
			{
				_nextButton.Click -= _onNext;
				_nextButton = null;
			}

			if (_backButton != null)
			{
				_backButton.Click -= _onBack;
				_backButton = null;
			}
		}
		#endregion
	}
}
