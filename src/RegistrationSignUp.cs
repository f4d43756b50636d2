/*
 * Drives a registration form that fills in the user's profile and sends it through the engine's
 * UserManager. OnCreateView builds and translates every field, pre-fills the names and avatar from
 * the current user, and starts each size and language spinner on its last entry. NavigatorUpdate
 * makes sure the shared country list is loaded before the country and state spinners are filled.
 * Picking a picture goes through the gallery, an edit dialog, then downsampling, JPEG encoding and
 * upload. Validate builds a User from the current user plus the form, submits it, and either
 * navigates home or offers a retry; the handlers attached to the engine singleton are detached on
 * completion and in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.App;
using Android.Content;
using Android.Net;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Graphics;
using Android.Util;

using Com.Nostra13.Universalimageloader.Core;

using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.SAL.Responses;
using Cybebex.Screens;
using Cybebex.Screens.Dialogs;
using Cybebex.Screens.AddPOI;
using Cybebex.Screens.Settings;
using Cybebex.Tools;
using Cybebex.Utils;
using AlertDialog = Android.App.AlertDialog;
using Uri = Android.Net.Uri;
using Android.Support.V4.App;
using Exception = System.Exception;
using Object = Java.Lang.Object;

namespace Cybebex
{
	public class RegistrationSignUp : ARegistrationScreen
	{
		private EditText _firstnameInput;
		private EditText _lastnameInput;
		private TextView _birthdayInput;
		private EditText _cityInput;
		private Button _validateButton;
		private RadioGroup _radioGender;

		private Spinner _spinnerCountries;
		private Spinner _spinnerStates;
		private EditText _zipInput;

		private LoadingScreen _loadingScreen;

		private LinearLayout _picture;

		private EditText _phone;
		private Spinner _weight;
		private Spinner _height;
		private Spinner _size;
		private Spinner _shoeSize;
		private Spinner _language;

		private RadioGroup _radioMetrics;

		private ImageEditionDialog _editImageDialog;
		private DialogManager _dm;

		/// <summary>
		/// Path of the image returned by ImageEditionDialog; _saveImage reads it on every attempt,
		/// including retries.
		/// </summary>
		private string _imagePath;

		public class GenderItem
		{
			public int Type { get; set; }

			public string Title { get; set; }
		}

		public class StateItem
		{
			public string Code { get; set; }

			public string Title { get; set; }
		}

		/// <summary>
		/// Date the birthday picker opens on: today until the user confirms a date, then that date.
		/// </summary>
		private DateTime Date { get; set; }

		public RegistrationSignUp ()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View root = inflater.Inflate(Resource.Layout.registration_screen_sign_up, null);

			_loadingScreen = root.FindViewById<LoadingScreen>(Resource.Id.loading_screen);
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text =
				TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");
			// The loading overlay and its text are set up again further down in this method, so
			// changes here must be mirrored there.
			_loadingScreen.Offset = 45;

			Date = DateTime.Today;

			_firstnameInput = root.FindViewById<EditText>(Resource.Id.input_firstname);
			_firstnameInput.Hint = TranslationManager.GetTranslation("registration-firstname", "Firstname");
			if (!String.IsNullOrEmpty(WelvoLorEngine.Instance.UserManager.User.Firstname))
			{
				_firstnameInput.Text = WelvoLorEngine.Instance.UserManager.User.Firstname;
			}

			_lastnameInput = root.FindViewById<EditText>(Resource.Id.input_lastname);
			_lastnameInput.Hint = TranslationManager.GetTranslation("registration-lastname", "Lastname");
			if (!String.IsNullOrEmpty(WelvoLorEngine.Instance.UserManager.User.Lastname))
			{
				_lastnameInput.Text = WelvoLorEngine.Instance.UserManager.User.Lastname;
			}

			_birthdayInput = root.FindViewById<TextView>(Resource.Id.input_birthday);
			_birthdayInput.Hint = TranslationManager.GetTranslation("registration-birthdate", "Date of Birth");
			_birthdayInput.Click += _onBirthDate;

			_cityInput = root.FindViewById<EditText>(Resource.Id.input_city);
			_cityInput.Hint = TranslationManager.GetTranslation("registration-city", "City");

			_zipInput = root.FindViewById<EditText>(Resource.Id.input_zip);
			_zipInput.Hint = TranslationManager.GetTranslation("registration-zipcode", "Zip code");

			_validateButton = root.FindViewById<Button>(Resource.Id.validate_button);
			_validateButton.Text = TranslationManager.GetTranslation("registration-validate", "VALIDATE");
			_validateButton.Click += _onValidate;

			_spinnerCountries = root.FindViewById<Spinner>(Resource.Id.countries_spinner);
			_spinnerStates = root.FindViewById<Spinner>(Resource.Id.states_spinner);
			_spinnerCountries.ItemSelected += _onItemSelected;

			_picture = root.FindViewById<LinearLayout>(Resource.Id.picture);

			_picture.Click += _onPicture;
			TextView pictureTitle = root.FindViewById<TextView>(Resource.Id.picture_title);
			pictureTitle.Text = TranslationManager.GetTranslation("settings-userpicture", "Profile picture");
			// A profile picture already on the user is shown at once; a null URL leaves the avatar
			// view as laid out.
			string url = MediaPath.GetPath(WelvoLorEngine.Instance.UserManager.User.Media, 190, 176);
            if (url != null)
            {
                ImageLoader.Instance.DisplayImage(url, root.FindViewById<ImageView>(Resource.Id.avatar)
					);
			}

			_phone = root.FindViewById<EditText>(Resource.Id.input_phone);
			_phone.Hint = TranslationManager.GetTranslation("communityruns-size-popin-phone", "Phone Number");

			_weight = root.FindViewById<Spinner>(Resource.Id.weight_spinner);
			List<string> weightList = FormUtils.BodyWeightAdapter();
			SpinnerAdapter adapterWeight = new SpinnerAdapter(
				Activity,
				Resource.Layout.defaut_spinner_text,
				weightList);
			_weight.Adapter = adapterWeight;
			// Each spinner starts on its last adapter entry; _updateUser later maps the chosen
			// position into the matching FormUtils list and ignores positions at or past that
			// list's count.
			_weight.SetSelection(weightList.Count() - 1);

			_height = root.FindViewById<Spinner>(Resource.Id.height_spinner);
			List<string> heightList = FormUtils.BodySizeAdapter();
			SpinnerAdapter adapterHeight = new SpinnerAdapter(
				Activity,
				Resource.Layout.defaut_spinner_text,
				heightList);
			_height.Adapter = adapterHeight;
			_height.SetSelection(heightList.Count() - 1);

			_size = root.FindViewById<Spinner>(Resource.Id.clothing_size_spinner);
			List<string> clothingList = FormUtils.SizeAdapter();
			SpinnerAdapter adapterSize = new SpinnerAdapter(
				Activity,
				Resource.Layout.defaut_spinner_text,
				clothingList);
			_size.Adapter = adapterSize;
			_size.SetSelection(clothingList.Count() - 1);

			_shoeSize = root.FindViewById<Spinner>(Resource.Id.running_shoes_spinner);
			List<string> _shoeList = FormUtils.ShoesAdapter();
			SpinnerAdapter adapterShoeSize = new SpinnerAdapter(
				Activity,
				Resource.Layout.defaut_spinner_text,
				_shoeList);
			_shoeSize.Adapter = adapterShoeSize;
			_shoeSize.SetSelection(_shoeList.Count() - 1);

			_language = root.FindViewById<Spinner>(Resource.Id.languages_spinner);
			List<string> langList = FormUtils.LanguageListAdapter();
			SpinnerAdapter langAdapter = new SpinnerAdapter(
				Activity,
				Resource.Layout.defaut_spinner_text,
				langList);
			_language.Adapter = langAdapter;
			_language.SetSelection(langList.Count() - 1);

			_radioMetrics = root.FindViewById<RadioGroup>(Resource.Id.metrics_radio_group);
			TextView metricsTitle = root.FindViewById<TextView>(Resource.Id.user_metrics_title);
			metricsTitle.Text = TranslationManager.GetTranslation("settings-units", "UNITS");
			// Metric is checked by default, so the units switch in _updateUser always finds a
			// checked button unless the user clears it.
			root.FindViewById<RadioButton>(Resource.Id.metric_button).Checked = true;
			root.FindViewById<RadioButton>(Resource.Id.metric_button).Text =
				TranslationManager.GetTranslation("settings-metric", "Metric");
			root.FindViewById<RadioButton>(Resource.Id.imperial_button).Text =
				TranslationManager.GetTranslation("settings-imperial", "Imperial");

			_loadingScreen = root.FindViewById<LoadingScreen>(Resource.Id.loading_screen);
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text =
				TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");
			_loadingScreen.Offset = 45;

			TextView genderTitle = root.FindViewById<TextView>(Resource.Id.user_gender_title);
			genderTitle.Text = TranslationManager.GetTranslation("registration-gender", "GENDER");

			_radioGender = root.FindViewById<RadioGroup>(Resource.Id.gender_radio_group);
			root.FindViewById<RadioButton>(Resource.Id.gender_male).Text = TranslationManager
				.GetTranslation("registration-gender-male", "MALE");
			root.FindViewById<RadioButton>(Resource.Id.gender_female).Text = TranslationManager
				.GetTranslation("registration-gender-female", "FEMALE");

			FontManager.applyFonts(root);

			// Shared by both retry alerts (picture upload and profile update).
			_dm = new DialogManager(FragmentManager);

			TextView title = root.FindViewById<TextView>(Resource.Id.screen_title); 
			title.Text = TranslationManager.GetTranslation("registration-register", "REGISTER");

			ImageButton backButton = root.FindViewById<ImageButton>(Resource.Id.back_button);
			backButton.Click += _onBack;

			_initEditosSlides(root);

			return root;
		}

		private void _onBack(object sender, EventArgs e)
		{
			Navigator.Back();
		}

		/// <summary>
		/// Country data lives in AppSessionData and is fetched at most once per load: when it is
		/// missing the overlay is shown and the spinners are filled from the response handler,
		/// otherwise they are filled straight away.
		/// </summary>
		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			if (AppSessionData.AllCountries == null)
			{
				_loadingScreen.Show();

				AppSessionData.OnAllCountriesResponse += _onAllCountriesLoaded;
				AppSessionData.LoadCountries();
			}
			else
			{
				_setCountriesAdapater();
			}
		}

		private void _onAllCountriesLoaded(object sender, AppSessionData.AppSessionArgs e)
		{
			// Detaches itself first so a later country response does not refill the spinners a
			// second time.
			AppSessionData.OnAllCountriesResponse -= _onAllCountriesLoaded;

			_setCountriesAdapater();
		}

		private void _setCountriesAdapater()
		{
			// The response may arrive after the fragment has left its activity; without an
			// activity there is no UI thread to post to or context for the adapters.
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					_loadingScreen.Hide();

					List<string> countryNames = new List<string>();

					foreach (Country item in AppSessionData.AllCountries)
					{
						if (item != null)
						{
							countryNames.Add(item.Title);
						}
					}
					// The translated prompt is appended after the country titles. With every entry
					// non-null its position equals AllCountries.Count, so the bounds checks in
					// _onItemSelected and _updateUser read it as no country chosen.
					countryNames.Add(TranslationManager.GetTranslation("registration-country", "Country"));
					var adapter = new ArrayAdapter<string>(Activity, Resource.Layout.defaut_spinner_text, countryNames);
					if (_spinnerCountries != null)
					{
						_spinnerCountries.Adapter = adapter;
						_spinnerCountries.ItemSelected += _onItemSelected;

						// A saved country id (non-zero) selects the list position whose id_country
						// matches; zero falls back to the prompt at the end of the list.
						if (WelvoLorEngine.Instance.UserManager.User.Country != 0)
						{
							for (int i = 0; i < AppSessionData.AllCountries.Count(); i++)
							{
								if (AppSessionData.AllCountries[i].id_country ==
									WelvoLorEngine.Instance.UserManager.User.Country)
								{
									_spinnerCountries.SetSelection(i);
									break;
								}
							}
						}
						else
						{
							_spinnerCountries.SetSelection(countryNames.Count() - 1);
						}
					}

					List<string> statesName = new List<string>();

					foreach (FormUtils.SpinnerItem item in FormUtils.StatesList)
					{
						if (item != null)
						{
							statesName.Add(item.Label);
						}
					}
					// As with countries, the prompt goes last, one position past the end of
					// FormUtils.StatesList.
					statesName.Add(TranslationManager.GetTranslation("registration-states", "States"));
					var adapterStates = new ArrayAdapter<string>(Activity, Resource.Layout.defaut_spinner_text, statesName);
					if (_spinnerStates != null)
					{
						_spinnerStates.Adapter = adapterStates;

						if (!String.IsNullOrEmpty(WelvoLorEngine.Instance.UserManager.User.States))
						{
							// statesName holds one more entry than StatesList, so the index is
							// also checked against StatesList before it is read. The saved
							// User.States string is compared with each item's Value.
							for (int i = 0; i < statesName.Count; i++)
							{
								if (i < FormUtils.StatesList.Count && FormUtils.StatesList[i].Value == WelvoLorEngine.Instance.UserManager.User.States)
								{
									_spinnerStates.SetSelection(i);
								}
							}
						}
						else
						{
							_spinnerStates.SetSelection(statesName.Count() - 1);
						}
					}
				});
			}
		}

		/// <summary>
		/// Shows the state row only while the selected country's title is exactly "USA"; any other
		/// country hides it. The prompt position fails the bounds check and leaves visibility as it
		/// was.
		/// </summary>
		private void _onItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (_spinnerCountries.SelectedItemPosition < AppSessionData.AllCountries.Count())
			{
				if (AppSessionData.AllCountries[_spinnerCountries.SelectedItemPosition].Title == "USA")
				{
					View.FindViewById(Resource.Id.input_states_layout).Visibility = ViewStates.Visible;
				}
				else
				{
					View.FindViewById(Resource.Id.input_states_layout).Visibility = ViewStates.Gone;
				}
			}
		}

		/// <summary>
		/// Two-pass decode: with InJustDecodeBounds set, the first call only fills OutWidth and
		/// OutHeight, which pick a power-of-two scale for images larger than 1024 on either side.
		/// </summary>
		private async void _saveImage()
		{
			BitmapFactory.Options options = new BitmapFactory.Options();
			options.InJustDecodeBounds = true;

			Bitmap bitmap = await BitmapFactory.DecodeFileAsync(_imagePath, options);

			int scale = 1;
			if (options.OutHeight > 1024 || options.OutWidth > 1024)
			{
				// Rounds log base 2 of (largest side / 1024) and raises 2 to it. For 3000x2000:
				// 1024/3000 ≈ 0.341, log ratio ≈ 1.55, rounded 2, scale 4. For 2000x1500: ratio ≈
				// 0.97, rounded 1, scale 2.
				scale = (int)System.Math.Pow(2, (int)System.Math.Round(System.Math.Log(1024 / (double)System.Math.Max(options.OutHeight, options.OutWidth)) / System.Math.Log(0.5)));
			}

			//Decode with inSampleSize
			options.InJustDecodeBounds = false;
			// Scales above 2 are halved before use. The 3000x2000 example decodes with sample size
			// 2 (1500x1000); a scale of 2 stays 2 and a scale of 1 leaves the image at full size.
			options.InSampleSize = scale > 2 ? scale / 2 : scale;
			bitmap = await BitmapFactory.DecodeFileAsync(_imagePath, options);

			MemoryStream stream = new MemoryStream();
			await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, stream);
			byte[] byteArray = stream.ToArray();

			// Removing the handlers before adding them keeps one subscription each, even when a
			// retry from the error dialog runs this method again.
			WelvoLorEngine.Instance.UserManager.OnUserPictureUploaded -= _onImageUploaded;
			WelvoLorEngine.Instance.UserManager.OnUserPictureUploadingError -= _onImageUploadedError;
			WelvoLorEngine.Instance.UserManager.OnUserPictureUploaded += _onImageUploaded;
			WelvoLorEngine.Instance.UserManager.OnUserPictureUploadingError += _onImageUploadedError;
			WelvoLorEngine.Instance.UserManager.UpdateUserPicture(byteArray);
		}

		/// <summary>
		/// Only hides the overlay; the avatar already shows the local file set in _setProfilImage.
		/// </summary>
		private void _onImageUploaded(object sender, EventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				_loadingScreen.Hide();
			});
		}

		private void _onImageUploadedError(object sender, EventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				string message = TranslationManager.GetTranslation("home-error-message", 
					"We're sorry, an error occured. Please, retry later. ");
				string positive = TranslationManager.GetTranslation("global-retry", "RETRY");
				string negative = TranslationManager.GetTranslation("global-abort", "ABORT");
				_dm.ShowAlert(message, positive, negative, _onErrorImageResponse, false);
			});
		}

		/// <summary>
		/// Retry re-encodes and re-uploads from _imagePath; abort just closes the alert.
		/// </summary>
		private void _onErrorImageResponse(DialogResponseType response)
		{
			switch (response)
			{
				case DialogResponseType.Negative:
					break;
				case DialogResponseType.Positive:
					_saveImage();
					break;
			}
		}

		private void _setProfilImage()
		{
			if (!String.IsNullOrEmpty(_imagePath))
			{
				_saveImage();
				string url = _imagePath.Contains("file://") ? _imagePath : "file://" + _imagePath;
				ImageLoader.Instance.DisplayImage(url,
					View.FindViewById<ImageView>(Resource.Id.avatar));
			}
		}

		private void _onPicture(object sender, EventArgs e)
		{
			Intent intent = new Intent();
			intent.SetType("image/*");
			intent.SetAction(Intent.ActionPick);
			// 9999 is the request code OnActivityResult checks to recognise this pick.
			StartActivityForResult(intent, 9999);
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// A cancelled pick, another request code or a missing intent leaves the form
			// untouched.
			if (requestCode == 9999 && resultCode == (int)Result.Ok && data != null)
			{
				var imageUri = data.Data;
				// The picked content URI is turned into a file path for the edit dialog, which
				// crops to a 200x200 clip; confirming it raises OnPositive.
				_editImageDialog = new ImageEditionDialog(GetPathToImage(imageUri))
				{
					ClipSize = new Point(200, 200)
				};

				Android.Support.V4.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
				_editImageDialog.Show(transaction, "image_position_fragment");
				_editImageDialog.OnPositive += _onImageEdited;
			}
		}

		private void _onImageEdited(object sender, EventArgs e)
		{
			_imagePath = _editImageDialog.NewImagePath;

			_setProfilImage();
		}

		/// <summary>
		/// Reads the "_data" column of the first row for the content URI. Returns null when the
		/// query gives no cursor or no rows; GetColumnIndexOrThrow throws if the provider has no
		/// such column.
		/// </summary>
		private string GetPathToImage(Android.Net.Uri uri)
		{
			string path = null;
			string[] projection = new[] { "_data" };

			ICursor cursor = Activity.ManagedQuery(uri, projection, null, null, null);
			if (cursor != null)
			{
				int columnIndex = cursor.GetColumnIndexOrThrow("_data");
				if (cursor.MoveToFirst())
					path = cursor.GetString(columnIndex);
			}

			return path;
		}

		private void _onBirthDate(object sender, EventArgs e)
		{
			// DatePickerDialog takes a zero-based month, so March (3) is passed as 2; e.Date in
			// OnDateSet comes back as a normal DateTime.
			new DatePickerDialog(
				Activity,
				OnDateSet,
				Date.Year,
				Date.Month - 1,
				Date.Day).Show();
		}

		private void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			Date = e.Date;
			_updateDate();
		}

		private void _updateDate()
		{
			// Written as yyyy-MM-dd, the text _updateUser parses and stores as Birthdate.
			_birthdayInput.Text = Date.ToString("yyyy-MM-dd");
		}

		private void _onValidate(object sender, EventArgs e)
		{
			_updateUser();
		}

		private void _updateUser()
		{
			// userData is passed to ObjectUtils.MapObjectPropertyValues together with the engine's
			// current user before any form value is applied. Each field below overwrites it only
			// when the form has a usable value.
			User userData = new User();

			ObjectUtils.MapObjectPropertyValues(userData, WelvoLorEngine.Instance.UserManager.User);

			//Details
			if (!String.IsNullOrEmpty(_firstnameInput.Text))
			{
				userData.Firstname = _firstnameInput.Text;
			}
			if (!String.IsNullOrEmpty(_lastnameInput.Text))
			{
				userData.Lastname = _lastnameInput.Text;
			}
			if (!String.IsNullOrEmpty(_cityInput.Text))
			{
				userData.City = _cityInput.Text;
			}
			if (!String.IsNullOrEmpty(_zipInput.Text))
			{
				userData.Zipcode = _zipInput.Text;
			}
			DateTime date;
			// Before a date is picked the text is empty, so TryParse fails and Birthdate is not
			// overwritten; on success the text itself, not the parsed value, is stored.
			if (DateTime.TryParse(_birthdayInput.Text, out date))
			{
				userData.Birthdate = _birthdayInput.Text;
			}
			if (!String.IsNullOrEmpty(_phone.Text))
			{
				userData.Phone = _phone.Text;
			}

			// Gender is only set when one of the two buttons is checked; with none checked the
			// value already in userData stays.
			switch (_radioGender.CheckedRadioButtonId)
			{
				case Resource.Id.gender_female:
					userData.Gender = GenderType.Female;
					break;
				case Resource.Id.gender_male:
					userData.Gender = GenderType.Male;
					break;
				default:
					break;
			}

			switch (_radioMetrics.CheckedRadioButtonId)
			{
				case Resource.Id.imperial_button:
					userData.DistanceUnit = UnitSystem.Imperial;
					break;
				case Resource.Id.metric_button:
					userData.DistanceUnit = UnitSystem.Metric;
					break;
				default:
					break;
			}

			//Location
			if (AppSessionData.AllCountries != null)
			{
				Country currentCountry = _spinnerCountries.SelectedItemPosition < AppSessionData.AllCountries.Count()
					? AppSessionData.AllCountries[_spinnerCountries.SelectedItemPosition]
					: null;
				if (currentCountry != null)
				{
					userData.Country = currentCountry.id_country;
				}
			}

			// The state is only read while its row is visible, which _onItemSelected ties to the
			// selected country.
			if (View.FindViewById(Resource.Id.input_states_layout).Visibility == ViewStates.Visible)
			{
				FormUtils.SpinnerItem currentState = _spinnerStates.SelectedItemPosition < FormUtils.StatesList.Count
					? FormUtils.StatesList[_spinnerStates.SelectedItemPosition]
					: null;
				if (currentState != null)
				{
					userData.States = currentState.Value.ToString();
				}
			}

			//Specs
			FormUtils.SpinnerItem currentWeight = _weight.SelectedItemPosition < FormUtils.BodyWeight.Count()
				? FormUtils.BodyWeight[_weight.SelectedItemPosition]
				: null;
			if (currentWeight != null)
			{
				// Values are parsed from the FormUtils item's Value string, so a non-numeric value
				// in BodyWeight or BodySizes throws here.
				userData.Weight = Int32.Parse(currentWeight.Value);
			}

			FormUtils.SpinnerItem currentHeight = _height.SelectedItemPosition < FormUtils.BodySizes.Count()
				? FormUtils.BodySizes[_height.SelectedItemPosition]
				: null;
			if (currentHeight != null)
			{
				userData.Height = Single.Parse(currentHeight.Value);
			}

			FormUtils.SpinnerItem currentSize = _size.SelectedItemPosition < FormUtils.Sizes.Count()
				? FormUtils.Sizes[_size.SelectedItemPosition]
				: null;
			if (currentSize != null)
			{
				userData.ClothingSize = currentSize.Value;
			}

			FormUtils.SpinnerItem currentShoeSize = _shoeSize.SelectedItemPosition < FormUtils.ShoesSizes.Count()
				? FormUtils.ShoesSizes[_shoeSize.SelectedItemPosition]
				: null;
			if (currentShoeSize != null)
			{
				userData.ShoeSize = currentShoeSize.Value;
			}

			FormUtils.SpinnerItem currentLang = _language.SelectedItemPosition < FormUtils.LanguageList.Count()
				? FormUtils.LanguageList[_language.SelectedItemPosition]
				: null;
			if (currentLang != null)
			{
				userData.Language = currentLang.Value;
			}

			Activity.RunOnUiThread(() =>
			{
				_loadingScreen.Show();
			});

			// Cancelling first means only this request's outcome drives the handlers attached
			// next; both handlers detach themselves when either event fires.
			WelvoLorEngine.Instance.UserManager.CancelUpdateUser();
			WelvoLorEngine.Instance.UserManager.OnUpdated += _onUserUpdated;
			WelvoLorEngine.Instance.UserManager.OnErrorUpdating += _onErrorUpdating;
			WelvoLorEngine.Instance.UserManager.UpdateUser(userData);
		}

		private void _onUserUpdated(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.UserManager.CancelUpdateUser();
			WelvoLorEngine.Instance.UserManager.OnErrorUpdating -= _onErrorUpdating;
			WelvoLorEngine.Instance.UserManager.OnUpdated -= _onUserUpdated;

			Activity.RunOnUiThread(() =>
			{
				_loadingScreen.Hide();
			});

			// Success sends the user to the home screen; the retry dialog is only shown on the
			// error path.
			Navigator.SetURL("root/main_activity/home", false);
		}

		private void _onSuccessClosed(DialogResponseType response)
		{
		}

		private void _quit()
		{
			Navigator.Back();
		}

		/// <summary>
		/// Handlers are detached before the alert, and Retry calls _updateUser again, which
		/// attaches them afresh and rebuilds userData from the current form.
		/// </summary>
		private void _onErrorUpdating(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.UserManager.OnErrorUpdating -= _onErrorUpdating;
			WelvoLorEngine.Instance.UserManager.OnUpdated -= _onUserUpdated;

			Activity.RunOnUiThread(() =>
			{
				string message = TranslationManager.GetTranslation("home-error-message",
					"We're sorry, an error occured. Please, retry later.");
				string positive = TranslationManager.GetTranslation("global-retry", "RETRY");
				string negative = TranslationManager.GetTranslation("global-abort", "ABORT");
				_dm.ShowAlert(message, positive, negative, _onErrorProfilResponse, false);
			});
		}

		private void _onErrorProfilResponse(DialogResponseType response)
		{
			switch (response)
			{
				case DialogResponseType.Negative:
					break;
				case DialogResponseType.Positive:
					_updateUser();
					break;
			}
		}

		/// <summary>
		/// The engine is a singleton that outlives this fragment, so every handler it could still
		/// raise is removed and any pending update is cancelled.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			WelvoLorEngine.Instance.UserManager.OnUserPictureUploaded -= _onImageUploaded;
			WelvoLorEngine.Instance.UserManager.OnUserPictureUploadingError -= _onImageUploadedError;

			WelvoLorEngine.Instance.UserManager.CancelUpdateUser();
			WelvoLorEngine.Instance.UserManager.OnErrorUpdating -= _onErrorUpdating;
			WelvoLorEngine.Instance.UserManager.OnUpdated -= _onUserUpdated;
		}
	}
}
