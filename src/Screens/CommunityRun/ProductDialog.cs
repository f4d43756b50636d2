/*
 * Collects a phone number for a community run and, when NeedSize is set, also a shoe size and a
 * garment size, then validates them before confirming. OnCreateView shows the phone row only when
 * the current user has no phone. It fills both spinners with translated labels plus a trailing
 * placeholder that starts selected. _onValidate marks each missing field with an error border.
 * Only when nothing is missing does it copy the values into SHOE_SIZE, SIZE and PHONE and raise
 * OnPositive through the base class, which also dismisses. Abort raises OnNegative the same way.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Net;
using Cybebex.BL;
using Cybebex.Screens.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cybebex.Screens.CommunityRun
{
	class ProductDialog : ADialogScreen
	{
		public ProductDialog()
			: base()
		{
		}

		private EditText _phoneInput;
		private Spinner _spinnerShoe;
		private Spinner _spinnerSize;
		private Button _validate;
		private Button _abort;


		/// <summary>
		/// These lists back the spinners in the same order, so a spinner position indexes straight
		/// into its list. Both stay null when NeedSize is false.
		/// </summary>
		private List<SpinnerItem> _shoeSizes;
		private List<SpinnerItem> _userSizes;
		// Return the value selected
		public string SHOE_SIZE { get; set; }
		/// <summary>
		/// These properties are written together only when validation passes. A field that was not
		/// asked for is set to an empty string. The sizes hold Value keys such as "size-2", not the
		/// shown labels.
		/// </summary>
		public string SIZE { get; set; }
		public string PHONE { get; set; }


		// Set the mode of the dialog
		// if true is spinner size
		public bool NeedSize {get; set;}

		/// <summary>
		/// NeedSize must be set before the view is created, because it is read here to build or
		/// hide the spinners and again in _onValidate.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.community_run_new_product, container, false);
			
			view.FindViewById<TextView>(Resource.Id.community_run_new_product_title).Text = TranslationManager.GetTranslation("communityruns-size-popin-title", "To improve your community runs,");
			view.FindViewById<TextView>(Resource.Id.community_run_new_product_subtitle).Text = TranslationManager.GetTranslation("communityruns-size-popin-subtitle", "thanks to complete the following fields");

			_phoneInput = view.FindViewById<EditText>(Resource.Id.community_run_new_product_input_phone);
			_phoneInput.Hint = TranslationManager.GetTranslation("communityruns-size-popin-phone", "Phone Number");

			// With no current user, neither branch runs and the phone row keeps the visibility the
			// layout gives it.
			if (WelvoLorEngine.Instance.UserManager.User != null)
			{
				// The row is shown only for users without a stored phone, and _onValidate reads
				// the phone only while this row is visible.
				if (string.IsNullOrEmpty(WelvoLorEngine.Instance.UserManager.User.Phone))
					view.FindViewById<LinearLayout>(Resource.Id.community_run_hourglass_phone).Visibility = ViewStates.Visible;
				else
					view.FindViewById<LinearLayout>(Resource.Id.community_run_hourglass_phone).Visibility = ViewStates.Gone;
			}

			view.FindViewById<TextView>(Resource.Id.community_run_new_product_text_phone).Text = TranslationManager.GetTranslation("communityruns-size-popin-phone-label", "Your phone number could be usefull if the guide needs to call your");

			_spinnerShoe = view.FindViewById<Spinner>(Resource.Id.community_run_new_product_input_shoe);
			_spinnerSize = view.FindViewById<Spinner>(Resource.Id.community_run_new_product_input_size);

			// Need the size :
			if (NeedSize)
			{
				_shoeSizes = new List<SpinnerItem>();
				// Value is the translation key, which stays the same whatever language the label
				// is shown in.
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-0", "40"), Value = "shoe-size-0" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-1", "40 2/3"), Value = "shoe-size-1" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-2", "41 1/3"), Value = "shoe-size-2" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-3", "42"), Value = "shoe-size-3" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-4", "42 2/3"), Value = "shoe-size-4" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-5", "43 1/3"), Value = "shoe-size-5" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-6", "44"), Value = "shoe-size-6" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-7", "44 2/3"), Value = "shoe-size-7" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-8", "45 1/3"), Value = "shoe-size-8" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-9", "46"), Value = "shoe-size-9" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-10", "46 2/3"), Value = "shoe-size-10" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-11", "47 1/3"), Value = "shoe-size-11" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-12", "48"), Value = "shoe-size-12" });
				_shoeSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("shoe-size-13", "49 1/3"), Value = "shoe-size-13" });

				var values = new List<string>();
				foreach (var s in _shoeSizes)
				{
					values.Add(s.Label);
				}

				// Add the placeholder as last item
				values.Add(TranslationManager.GetTranslation("communityruns-size-popin-shoe", "Shoe size"));
				// The placeholder sits one past the last real size. With 14 shoe sizes it is at
				// position 14, which _onValidate treats as no choice.
				var adapter = new ArrayAdapter<string>(Activity, Resource.Layout.community_run_new_product_spinner_item, values);
				_spinnerShoe.Adapter = adapter;

				// Select the last item of the row
				_spinnerShoe.SetSelection(values.Count() - 1);

				// user
				_userSizes = new List<SpinnerItem>();
				// There are five garment sizes, so the placeholder added after them lands at
				// position 5.
				_userSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("size-0", "S"), Value = "size-0" });
				_userSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("size-1", "M"), Value = "size-1" });
				_userSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("size-2", "L"), Value = "size-2" });
				_userSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("size-3", "XL"), Value = "size-3" });
				_userSizes.Add(new SpinnerItem() { Label = TranslationManager.GetTranslation("size-4", "2XL"), Value = "size-4" });

				var sizeValues = new List<string>();
				foreach (var s in _userSizes)
				{
					sizeValues.Add(s.Label);
				}

				// Add the placeholder as last item
				sizeValues.Add(TranslationManager.GetTranslation("communityruns-size-popin-size", "Size"));
				var sizeAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.community_run_new_product_spinner_item, sizeValues);
				_spinnerSize.Adapter = sizeAdapter;

				// Select the last item of the row
				_spinnerSize.SetSelection(sizeValues.Count() - 1);
			}
			else
			{
				// The hidden spinners get no adapter and are never read, because _onValidate
				// checks NeedSize first.
				_spinnerShoe.Visibility = ViewStates.Gone;
				_spinnerSize.Visibility = ViewStates.Gone;
			}

			_validate = view.FindViewById<Button>(Resource.Id.community_run_new_product_validate);
			_validate.Click += _onValidate;

			_abort = view.FindViewById<Button>(Resource.Id.community_run_new_product_abort);
			_abort.Click += _onAbort;

			return view;
		}

		private void _onAbort(object sender, EventArgs e)
		{
			// Raises OnNegative and dismisses the dialog without validating or storing anything.
			this._onNegtive(this, EventArgs.Empty);
		}

		private void _onValidate(object sender, EventArgs e)
		{
			// Every check runs even after one fails, so all missing fields are marked in a single
			// tap.
			bool error = false;
			// Phone
			string phone = string.Empty;
			
			// Validation checks the row's visibility rather than the user, so it stays in step
			// with what OnCreateView chose to show.
			if (View.FindViewById<LinearLayout>(Resource.Id.community_run_hourglass_phone).Visibility == ViewStates.Visible)
			{
				if (string.IsNullOrEmpty(_phoneInput.Text))
				{
					// Only an empty field is an error. Any non-empty text is accepted as entered.
					_phoneInput.SetError(TranslationManager.GetTranslation("communityruns-size-popin-phone-error", "Please enter an phone number"), this.Resources.GetDrawable(Resource.Drawable.ic_launcher));
					_phoneInput.SetBackgroundResource(Resource.Drawable.community_runs_new_product_border_error);
					error = true;
				}
				else
				{
					phone = _phoneInput.Text;
					_phoneInput.SetBackgroundResource(Resource.Drawable.community_runs_new_product_border);
					// Restoring the normal border and clearing the error matters when a new tap
					// follows a failed one.
					_phoneInput.SetError(null, null);
				}
			}

			// Need the size :
			string shoeSize = string.Empty;
			string size = string.Empty;

			if (NeedSize)
			{
				// A position at or past the list count is the placeholder. For example, position
				// 14 with 14 items gives null and an error border. The label lookup that follows
				// returns the first item with a matching label, so two sizes translated to the
				// same text resolve to the earlier key.
				SpinnerItem selectedShoeSize = _spinnerShoe.SelectedItemPosition >= _shoeSizes.Count() ? null : _shoeSizes[_spinnerShoe.SelectedItemPosition];
				if (selectedShoeSize == null)
				{
					_spinnerShoe.SetBackgroundResource(Resource.Drawable.community_runs_new_product_border_error);
					error = true;
				}
				else
				{
					// Select the value using label
					shoeSize = _shoeSizes.Find(c => c.Label == selectedShoeSize.Label).Value;
					_spinnerShoe.SetBackgroundResource(Resource.Drawable.community_runs_new_product_border);
				}
				// Same placeholder rule as the shoe spinner: position 5 or higher means no size
				// was chosen.
				SpinnerItem selectedSize = _spinnerSize.SelectedItemPosition >= _userSizes.Count() ? null : _userSizes[_spinnerSize.SelectedItemPosition];

				if (selectedSize == null)
				{
					_spinnerSize.SetBackgroundResource(Resource.Drawable.community_runs_new_product_border_error);
					error = true;
				}
				else
				{
					// Select the value using label
					size = _userSizes.Find(s => s.Label == selectedSize.Label).Value;
					_spinnerSize.SetBackgroundResource(Resource.Drawable.community_runs_new_product_border);
				}
			}

			// The properties are written just before OnPositive, so a listener reading them in
			// that event sees the validated values.
			if (!error)
			{
				SHOE_SIZE = shoeSize;
				SIZE = size;
				PHONE = phone;
				_onPositive(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Pairs the shown, translated Label with the Value key that is handed back to the caller.
		/// </summary>
		public class SpinnerItem
		{
			public string Label { get; set; }

			public string Value { get; set; }
		}
	}
}
