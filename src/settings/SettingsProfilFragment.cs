/*
 * Edits the current user's first and last name, phone, gender, shoe size and clothing size.
 * OnCreateView fills the form from UserManager.User. The spinners' positions index
 * FormUtils.ShoesSizes and FormUtils.Sizes, which must stay in step with the label lists from
 * ShoesAdapter and SizeAdapter. Back builds a new User from the current one plus the form, and
 * sends it through UserManager.UpdateUser only when one of those six fields differs. The save
 * button and the back action both go through Back.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.SAL.Responses;
using Cybebex.Screens.Settings;
using Cybebex.Utils;

namespace Cybebex.settings
{
	/// <summary>Profile details: names, phone, gender and sizes; Back() saves the changes and goes back.</summary>
	public class SettingsProfilFragment : ACybebexScreen
	{
		private EditText _firstname;
		private EditText _lastname;
		private EditText _phone;
		private RadioButton _male;
		private RadioButton _female;
		private Spinner _shoeSize;
		private Spinner _size;
		private Button _save;

		public SettingsProfilFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var root = inflater.Inflate(Resource.Layout.SettingsProfileLayout, container, false);
			var user = WelvoLorEngine.Instance.UserManager.User;

			_firstname = root.FindViewById<EditText>(Resource.Id.settings_firstname_text);
			_firstname.Text = user.Firstname;
			_lastname = root.FindViewById<EditText>(Resource.Id.settings_lastname_text);
			_lastname.Text = user.Lastname;
			_phone = root.FindViewById<EditText>(Resource.Id.settings_phone_text);
			_phone.Text = user.Phone;

			_male = root.FindViewById<RadioButton>(Resource.Id.settings_male_radio);
			_female = root.FindViewById<RadioButton>(Resource.Id.settings_female_radio);
			_male.Checked = user.Gender == GenderType.Male;
			_female.Checked = user.Gender == GenderType.Female;

			_shoeSize = _spinner(root, Resource.Id.settings_shoesize_spinner, FormUtils.ShoesAdapter(), FormUtils.ShoesSizes, user.ShoeSize);
			_size = _spinner(root, Resource.Id.settings_size_spinner, FormUtils.SizeAdapter(), FormUtils.Sizes, user.ClothingSize);

			_save = root.FindViewById<Button>(Resource.Id.settings_profile_save);
			_save.Click += _onSave;

			FontManager.applyFonts(root);
			return root;
		}

		private Spinner _spinner(View root, int id, List<string> labels, List<FormUtils.SpinnerItem> items, string value)
		{
			var spinner = root.FindViewById<Spinner>(id);
			spinner.Adapter = new SpinnerAdapter(Activity, Resource.Layout.defaut_spinner_text, labels);
			// A size not found in the items gives -1, and then the last label is selected. If the
			// labels hold one more entry than the items, that last position lies past the items
			// and Back leaves the size unchanged.
			int selected = items.FindIndex(i => i.Value == value);
			spinner.SetSelection(selected >= 0 ? selected : labels.Count - 1);
			return spinner;
		}

		protected override void _updateTranslations()
		{
			View.FindViewById<TextView>(Resource.Id.SettingsProfilTitle).Text = TranslationManager.GetTranslation("settings-profiledetails", "PROFILE DETAILS");
			_firstname.Hint = TranslationManager.GetTranslation("registration-firstname", "First name");
			_lastname.Hint = TranslationManager.GetTranslation("registration-lastname", "Last name");
			_phone.Hint = TranslationManager.GetTranslation("communityruns-size-popin-phone", "Phone Number");
			_male.Text = TranslationManager.GetTranslation("settings-male", "Male");
			_female.Text = TranslationManager.GetTranslation("settings-female", "Female");
			_save.Text = TranslationManager.GetTranslation("global-save", "SAVE");
			_languageChanged = false;
		}

		private void _onSave(object sender, EventArgs e)
		{
			Back();
		}

		/// <summary>Saves the changed fields, then goes back to the settings.</summary>
		public override void Back()
		{
			var current = WelvoLorEngine.Instance.UserManager.User;
			User user = new User();
			// The form writes into a new User, not into current, so the check below still compares
			// against current's values.
			ObjectUtils.MapObjectPropertyValues(user, current);
			user.Firstname = _firstname.Text;
			user.Lastname = _lastname.Text;
			user.Phone = _phone.Text;
			// Gender is saved as Female only when that button is checked; any other state,
			// including neither checked, saves Male.
			user.Gender = _female.Checked ? GenderType.Female : GenderType.Male;
			// A position at or past the item count leaves the size the copy already holds.
			if (_shoeSize.SelectedItemPosition < FormUtils.ShoesSizes.Count)
				user.ShoeSize = FormUtils.ShoesSizes[_shoeSize.SelectedItemPosition].Value;
			if (_size.SelectedItemPosition < FormUtils.Sizes.Count)
				user.ClothingSize = FormUtils.Sizes[_size.SelectedItemPosition].Value;

			if (user.Firstname != current.Firstname || user.Lastname != current.Lastname || user.Phone != current.Phone
				|| user.Gender != current.Gender || user.ShoeSize != current.ShoeSize || user.ClothingSize != current.ClothingSize)
			{
				WelvoLorEngine.Instance.UserManager.UpdateUser(user);
			}
			// Navigation back happens whether or not anything was saved.
			Navigator.Back();
		}

		public override void OnDestroyView()
		{
			if (_save != null)
			{
				_save.Click -= _onSave;
				_save = null;
			}
			base.OnDestroyView();
		}
	}
}
