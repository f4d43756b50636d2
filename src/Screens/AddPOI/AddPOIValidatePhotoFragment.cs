/*
 * Step 3 of 5 in adding a spot: shows the photo chosen for the new spot so the user can confirm
 * it. OnCreateView sets the translated title, the step label and the button texts, and wires up
 * Back and Finish. Each navigator update loads the image at TheNewSpot.ImageURI into the preview
 * through the Universal Image Loader. Finish moves on to the describe_spot route, and Back returns
 * to the previous screen through the navigator.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Media;

using Cybebex.Adapters;
using Cybebex.BL;
using Cybebex.Utils;


using Java.IO;

namespace Cybebex.Screens.AddPOI
{
    public class AddPOIValidatePhotoFragment : ACybebexScreen
    {
        private Button _nextButton;
        private Button _backButton;

        public AddPOIValidatePhotoFragment()
            : base()
        { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // Inflating with a null root means the layout_ attributes on the layout's root element
            // are not applied against a parent.
            View view = inflater.Inflate(Resource.Layout.addpoi_validate, null, false);

            var titleTextView = view.FindViewById<TextView>(Resource.Id.validate_title);
            titleTextView.Text = TranslationManager.GetTranslation("addspot-validate-picture", "VALIDATE YOUR PHOTO");

            var stepTextView = view.FindViewById<TextView>(Resource.Id.validate_step);
            // The step number is appended after the translation, so translated text reads, for
            // example, "STEP 3/5".
            stepTextView.Text = TranslationManager.GetTranslation("addspot-step", "STEP") + " 3/5";

            _nextButton = view.FindViewById<Button>(Resource.Id.validate_next);
            _nextButton.Text = TranslationManager.GetTranslation("addspot-finish", "FINISH");
            _nextButton.Click += _onNext;

            _backButton = view.FindViewById<Button>(Resource.Id.validate_back);
            _backButton.Text = TranslationManager.GetTranslation("global-back", "BACK");
            _backButton.Click += _onBack;

            FontManager.applyFonts(view);

            return view;
        }

        private void _onBack(object sender, EventArgs e)
        {
            Navigator.Back();
        }

        private void _onNext(object sender, EventArgs e)
        {
            Navigator.SetURL("*/add_poi/describe_spot", false);
        }
        /// <summary>
        /// The image is loaded here rather than in OnCreateView, so a changed ImageURI shows on
        /// each navigator update; it needs View, so it must run after the view exists.
        /// </summary>
        protected override void NavigatorUpdate(AppNavigatorData data)
        {
            base.NavigatorUpdate(data);

            _loadImage();
        }

        private void _loadImage()
        {
            var image = View.FindViewById<ImageView>(Resource.Id.validate_image);
            // The loader fetches the image and sets it on the ImageView itself, so this method
            // returns before the picture appears.
            Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.DisplayImage(AddPOIActivity.TheNewSpot.ImageURI, image);
        }

        /// <summary>
        /// The Finish handler is removed and the button released before the base teardown runs.
        /// </summary>
        public override void OnDestroy()
        {
            if (_nextButton != null)
            {
                _nextButton.Click -= _onNext;
                _nextButton.Dispose();
                _nextButton = null;
            }

            base.OnDestroy();
        }

    }
}
