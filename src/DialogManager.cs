/*
 * Shows dialogs one at a time through a fragment manager and turns their button and close events
 * into calls to a single DialogResponseType callback. ShowDialog creates any ADialogScreen subtype
 * by reflection. ShowAlert builds a CybebexAlertDialog with up to two labelled buttons. Both first
 * call clear, then store the caller's callback, hook the same four handlers and show the dialog.
 * The callback field is shared, so it always belongs to the dialog shown last.
 */
using Android.Graphics.Drawables;
using Cybebex.Screens.Dialogs;
using System;
using Android.Support.V4.App;


namespace Cybebex
{
	public class DialogManager : IDisposable
	{
		private FragmentManager _fm;    //用以界面显示的类
		/// <summary>
		/// Replaced on every ShowDialog or ShowAlert call and read by the four handlers below. It
		/// may be null, in which case events are ignored.
		/// </summary>
		private Action<DialogResponseType> _callback;

		public DialogManager(FragmentManager fm)
		{
			_fm = fm;
		}

		public ADialogScreen _currentDialog { get; private set; }

		public void clear()
		{
			// A dialog that exists but is not visible is neither dismissed nor has its callback
			// cleared. The caller then overwrites the callback.
			if (_currentDialog != null && _currentDialog.IsVisible)
			{
				_currentDialog.Dismiss();
				_callback = null;
			}
		}


		public void ShowDialog(Type type, Action<DialogResponseType> callback)
		{
			this.clear();

			this._callback = callback;

			// The type needs a public parameterless constructor and must derive from
			// ADialogScreen, or creation or the cast throws.
			this._currentDialog = (ADialogScreen)Activator.CreateInstance(type);

			
			this._currentDialog.OnPositive += this._onPositive;
			this._currentDialog.OnNegative += this._onNegative;
			this._currentDialog.OnNeutral += this._onNeutral;
			this._currentDialog.OnClosed += this._onClosed;

			this._currentDialog.Show(this._fm, type.ToString());
		}

		public void ShowAlert( string title, string positiveButton = "", string negativeButton = "", Action<DialogResponseType> callback = null, bool autoClose = false )
		{
			clear();
			_currentDialog = new CybebexAlertDialog();
			(_currentDialog as CybebexAlertDialog).Title = title;
			// A null or empty label adds no button, so each of the two buttons is optional on its
			// own.
			if (!string.IsNullOrEmpty(positiveButton))
			{
				(_currentDialog as CybebexAlertDialog).AddButton( 
					new CybebexAlertDialog.AlertDialogButton()
					{
						Label = positiveButton,
						Type = Android.Content.DialogButtonType.Positive
					}
				);
			}
			if (!string.IsNullOrEmpty(negativeButton))
			{
				(_currentDialog as CybebexAlertDialog).AddButton(new CybebexAlertDialog.AlertDialogButton()
					{ 
						Label = negativeButton, 
						Type = Android.Content.DialogButtonType.Negative
					}
				);
			}

			// Change the callback
			this._callback = callback;
			(_currentDialog as CybebexAlertDialog).AutoClose = autoClose;

			this._currentDialog.OnPositive += this._onPositive; ;
			this._currentDialog.OnNegative += this._onNegative;
			this._currentDialog.OnNeutral += this._onNeutral;
			this._currentDialog.OnClosed += this._onClosed;

			this._currentDialog.Show(this._fm, "CybebexAlertDialog");
		}

		private void _onPositive(object sender, EventArgs e)
		{
			if (this._callback != null)
				this._callback(DialogResponseType.Positive);
		}

		private void _onNegative(object sender, EventArgs e)
		{
			if (this._callback != null)
				this._callback(DialogResponseType.Negative);
		}

		private void _onNeutral(object sender, EventArgs e)
		{
			if (this._callback != null)
				this._callback(DialogResponseType.Neutral);
		}

		/// <summary>
		/// ADialogScreen raises OnClosed from OnStop, so a button response is followed by a Closed
		/// call to the same callback.
		/// </summary>
		private void _onClosed(object sender, EventArgs e)
		{
			if (this._callback != null)
				this._callback(DialogResponseType.Closed);
		}

		
		public void Dispose()
		{
			this._fm = null;
		}
	}
}
