/*
 * Base dialog fragment that turns button presses, the back key and the dialog stopping into four
 * events. Subclasses call _onPositive, _onNegtive or _onNeutral, each of which raises its event
 * and then dismisses. OnStop raises OnClosed, so a button dismissal is followed by OnClosed as
 * well. An optional close button with id close only dismisses, and OnDestroy drops all event
 * subscribers.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using System;
using Android.Graphics;
using Android.Runtime;


namespace Cybebex.Screens.Dialogs
{
	public class ADialogScreen : Android.Support.V4.App.DialogFragment, IDialogInterfaceOnKeyListener
	{
		public class DialogArgs<T> : EventArgs
		{
			public T Data { get; set; }
		}

		public event EventHandler OnNegative;
		public event EventHandler OnPositive;
		public event EventHandler OnNeutral;
		public event EventHandler OnClosed;

		private ImageButton _closeButton;
		private bool _closeButtonVisible = true;

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{

			// With no dialog, everything below is skipped, including the base call and the close
			// button setup.
			if (Dialog == null) return;

			Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

			base.OnViewCreated(view, savedInstanceState);
			_closeButton = View.FindViewById<ImageButton>(Resource.Id.close);
			if (_closeButton != null && _closeButtonVisible)
			{
				_closeButton.Click += _onClose; ;
			}
			else if (_closeButton != null && !_closeButtonVisible)
			{
				_closeButton.Visibility = ViewStates.Gone;
			}
		}

		public bool OnKey(Android.Content.IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
		{

			// Back raises OnNeutral and dismisses. Returning true consumes every key, back
			// included, so the default key handling does not run.
			if (keyCode == Keycode.Back)
			{
				this._onNeutral(this, EventArgs.Empty);
			}
			// Disable all event like click through
			return true;
		}

		protected void _onClose(object sender, EventArgs e)
		{

			this.Dismiss();
		}

		protected void _onNegtive(object sender, EventArgs e)
		{

			if (this.OnNegative != null)
				this.OnNegative(this, EventArgs.Empty);
			this.Dismiss();
		}

		protected void _onPositive(object sender, EventArgs e)
		{


			if (this.OnPositive != null)
				this.OnPositive(this, EventArgs.Empty);
			this.Dismiss();
		}

		protected void _onNeutral(object sender, EventArgs e)
		{

			if (this.OnNeutral != null)
				this.OnNeutral(this, EventArgs.Empty);
			this.Dismiss();
		}

		/// <summary>
		/// This value is read only in OnViewCreated, so it must be set before the view is created
		/// to hide the close button.
		/// </summary>
		public bool CloseButtonVisible
		{
			set
			{
				_closeButtonVisible = value;
			}
		}

		/// <summary>
		/// Runs on every stop, so OnClosed follows a dismissal and can also fire when the host
		/// activity stops.
		/// </summary>
		public override void OnStop()
		{
			base.OnStop();

			if (this.OnClosed != null)
				this.OnClosed(this, EventArgs.Empty);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			if (_closeButton != null)
			{
				_closeButton.Click -= _onClose;
				_closeButton.Dispose();
				_closeButton = null;
			}

			this.OnNegative = null;
			this.OnPositive = null;
			this.OnNeutral = null;
			this.OnClosed = null;
		}
	}
}
