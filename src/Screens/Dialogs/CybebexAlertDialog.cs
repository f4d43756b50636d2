/*
 * Builds a generic alert dialog from state set through write-only setters before it is shown:
 * title, subtitle, title icon, buttons and an auto-close flag. OnCreateView reads that state,
 * hides empty text fields, shows the icon and creates one Android Button per AlertDialogButton in
 * the button holder. Positive buttons are wired to _onPositive, and Negative and Neutral buttons
 * to _onNegtive. When auto-close is set, OnStart starts a timer whose callback dismisses the
 * dialog on the UI thread. OnDismiss and OnDestroy stop and dispose that timer, and OnDestroy also
 * drops the generated buttons and the holder.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cybebex.Screens.Dialogs;
using Cybebex.BL.Constants;
using Cybebex.BL;
using Android.Graphics;
using Cybebex.Utils;

namespace Cybebex.Screens.Dialogs
{
	public class CybebexAlertDialog : ADialogScreen
	{
		/// <summary>
		/// An empty string means no title or subtitle. Only the exact empty string hides the view;
		/// any other value, null included, goes to the else branch.
		/// </summary>
		private string _title = String.Empty;
		private string _subTitle = String.Empty;
		private List<AlertDialogButton> _buttonList = new List<AlertDialogButton> ();
		/// <summary>
		/// Read only in OnStart, so it must be set before the dialog starts.
		/// </summary>
		private bool _autoClose = false;
		/// <summary>
		/// Created only in OnStart when _autoClose is true. It is null otherwise and after
		/// dismissal or destruction.
		/// </summary>
		private System.Timers.Timer _timer;
		/// <summary>
		/// -1 means no icon. Any other value is passed to SetImageResource as a drawable resource
		/// id.
		/// </summary>
		private int _titleIcon = -1;

		/// <summary>
		/// Kept as a field so OnDestroy can remove the generated buttons.
		/// </summary>
		private LinearLayout _holder;

		public CybebexAlertDialog () : base()
		{
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.screenAlertDialog, container, false);

			_holder = view.FindViewById<LinearLayout> (Resource.Id.AlertDialog_Buttons_Holder);

			if (_title == String.Empty)
				view.FindViewById<TextView> (Resource.Id.AlertDialog_Title).Visibility = ViewStates.Gone;
			else {
				view.FindViewById<TextView> (Resource.Id.AlertDialog_Title ).Text = _title;
				view.FindViewById<TextView> (Resource.Id.AlertDialog_Title).Visibility = ViewStates.Visible;
			}

			if (_subTitle == String.Empty)
				view.FindViewById<TextView> (Resource.Id.AlertDialog_SubTitle).Visibility = ViewStates.Gone;
			else {
				view.FindViewById<TextView> (Resource.Id.AlertDialog_SubTitle ).Text = _subTitle;
				view.FindViewById<TextView> (Resource.Id.AlertDialog_SubTitle).Visibility = ViewStates.Visible;
			}

			// The icon is only ever made visible here. With no icon set, the visibility from the
			// layout applies.
			if (_titleIcon != -1) {
				view.FindViewById<ImageView> (Resource.Id.AlertDialog_Icon).Visibility = ViewStates.Visible;
				view.FindViewById<ImageView> (Resource.Id.AlertDialog_Icon).SetImageResource (_titleIcon);
			}

			// The holder is shown only when at least one button exists; otherwise its layout
			// visibility is kept.
			if (_buttonList != null && _buttonList.Count > 0) {
				_holder.Visibility = ViewStates.Visible;
			}

			// One LayoutParams instance is shared by every generated button: wrap-content width,
			// 40 dp height converted to pixels, 5 dp left and right margins, and weight 1 each.
			LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, Cybebex.Utils.DisplayUtils.DpToPx (this.Activity, 40));
			lp.Gravity = GravityFlags.Center;
			lp.RightMargin = Cybebex.Utils.DisplayUtils.DpToPx (this.Activity, 5);
			lp.LeftMargin = Cybebex.Utils.DisplayUtils.DpToPx (this.Activity, 5);
			lp.Weight = 1f;

			if (_buttonList != null) {
				foreach (AlertDialogButton alertButton in _buttonList) {
					Button button = new Button (this.Activity);

					// The padding is recomputed for each button but is the same for all: 10 dp
					// converted to pixels for the current display, applied left and right only.
					int padding = Cybebex.Utils.DisplayUtils.DpToPx (this.Activity, 10);

					button.SetPadding (padding, 0, padding, 0);
					button.SetTextSize (Android.Util.ComplexUnitType.Sp, 14.0f);
					button.SetTextColor (Color.ParseColor ("#FFFFFF"));
					button.SetAllCaps (true);
					button.SetSingleLine (true);
					button.Text = alertButton.Label;
					button.LayoutParameters = lp;

					// Neutral buttons use the same handler as Negative. A type not listed here
					// gets no click handler.
					switch (alertButton.Type) {
                            case DialogButtonType.Negative:
							button.Click += _onNegtive;
							break;
                            case DialogButtonType.Positive:
							button.Click += _onPositive;
							break;
                            case DialogButtonType.Neutral:
							button.Click += _onNegtive;
							break;
					}

					button.SetBackgroundResource (Resource.Drawable.background_percent);

					// Picto 0 means no image. Any other value is loaded as a drawable and placed
					// to the left of the label.
					if(alertButton.Picto != 0) 
					{
					button.SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(alertButton.Picto), null, null, null);
					}

					_holder.AddView (button);
				}
			}

			// This runs after the buttons are added to the holder, so they are part of the view
			// handed to the font manager.
			Cybebex.Utils.FontManager.applyFonts (view);

			return view;
		}

		public override void OnStart ()
		{
			base.OnStart ();

			// A new timer is created on each start. With an Interval of 1250 ms and AutoReset left
			// at its default of true, Elapsed keeps firing about every 1.25 s until OnDismiss
			// stops it.
			if (_autoClose) {
				_timer = new System.Timers.Timer ();
				_timer.Interval = 1250;
				_timer.Elapsed += _onFinished;
				_timer.Start ();
			}
		}
		
		public override void OnDismiss (IDialogInterface dialog)
		{
			base.OnDismiss (dialog);

			// Stopping the timer here keeps later Elapsed events from calling Dismiss again after
			// the dialog is gone.
			if (_timer != null) {
				_timer.Stop ();
				_timer.Dispose ();
				_timer = null;
			}
		}

		#region InternalMethods

		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so Dismiss is posted to the
		/// UI thread through the activity.
		/// </summary>
		void _onFinished (object sender, System.Timers.ElapsedEventArgs e)
		{
			this.Activity.RunOnUiThread (() => this.Dismiss ());
		}

		#endregion
		#region Properties
		public Boolean AutoClose {
			set { _autoClose = value; }
		}

		/// <summary>
		/// Buttons appear in the holder in the order they are added. Call this before OnCreateView,
		/// since the list is read only there and becomes null after OnDestroy.
		/// </summary>
		public void AddButton (AlertDialogButton button)
		{
			_buttonList.Add (button);
		}
		
		public String Title {
			set { _title = value; }
		}
		
		public int TitleIcon {
			set { _titleIcon = value; }
		}
		
		public String Subtitle {
			set { _subTitle = value; }
		}
		#endregion
		#region Class AlertDialogButton
		/// <summary>
		/// Describes one button: Label is the text, Type selects the click handler, and Picto is an
		/// optional left drawable id, with 0 meaning none.
		/// </summary>
		public class AlertDialogButton {
			public string Label { get; set; }

			public DialogButtonType Type { get; set; }
			
			public int Picto { get; set; }
		}
		#endregion
		#region Destroy
		/// <summary>
		/// After this runs, _buttonList and _holder are null, so the instance cannot be configured
		/// or built again.
		/// </summary>
		public override void OnDestroy ()
		{
			base.OnDestroy ();

			if (_holder != null) {
				_holder.RemoveAllViews ();
				_holder = null;
			}

			if (_buttonList != null) {
				_buttonList.Clear ();
				_buttonList = null;
			}

			if (_timer != null) {
				_timer.Stop ();
				_timer.Dispose ();
				_timer = null;
			}

		}
		#endregion
	}
}
