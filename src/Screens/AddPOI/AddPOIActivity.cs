/*
 * Hosts the add-a-spot flow: a single activity whose ScreenManager swaps four step fragments
 * (type, photo, description, preview) into the view area as the navigator's path changes. The
 * static TheNewSpot is the draft that those fragments fill in. It is created fresh in OnCreate and
 * dropped in OnDestroy, so fragments may read it only while this activity lives. Abort, or a
 * navigator with nothing left, finishes the activity. Two static helpers read a photo's EXIF
 * rotation and rotate a bitmap.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Provider;
using Android.Graphics;
using Xamarin.Media;
using Android.Locations;
using Android.Database;
using Android.Content.PM;
using Com.Nostra13.Universalimageloader.Core;

using Cybebex.Utils;
using Cybebex.Screens;
using Cybebex.BL;
using Cybebex.Tools;
using cybebex.screens.Map;
using cybebex.screens;
using Android.Support.V4.App;
using Android.Media;
using Android.Gms.Maps.Model;

namespace Cybebex.Screens.AddPOI
{
    /// <summary>
    /// Orientation, screen size and keyboard changes are handled in place, so they do not recreate
    /// the activity and TheNewSpot survives a rotation.
    /// </summary>
    [Activity (Label = "AddPOIActivity", Theme="@android:style/Theme.NoTitleBar", ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges =Android.Content.PM.ConfigChanges.KeyboardHidden|Android.Content.PM.ConfigChanges.Orientation|Android.Content.PM.ConfigChanges.ScreenSize)]			
    public class AddPOIActivity : ACybebexActivity
    {
		
		/// <summary>
		/// Shared draft of the spot being added; replaced by a new empty NewSpot in every OnCreate
		/// and set to null in OnDestroy.
		/// </summary>
		public static NewSpot TheNewSpot = null;
		
		private Button _abortButton;
		
		private ScreenManager _screenManager;
        public AddPOIActivity()
        {
        }
		
		protected override void OnCreate (Bundle bundle){
			base.OnCreate(bundle);
			_path = "add_poi";
			SetContentView(Resource.Layout.add_poi);
			
			MenuBar = FindViewById<MenuBar >(Resource.Id.footer);
			
			TheNewSpot = new NewSpot();
			
			FontManager.applyFonts(FindViewById(Resource.Id.activityLayout));
			
			_screenManager = new ScreenManager();
			_screenManager.FragmentManager = SupportFragmentManager;
			_screenManager.Holder = Resource.Id.viewArea;
			_screenManager.Navigator = Navigator;
			// Fragments shown by this manager sit one navigation level below the activity.
			_screenManager.Level = _level + 1;
			_screenManager.MenuBar = MenuBar;
			_screenManager.MapView (typeof (AddPOIChooseTypeFragment), "choose_type");
			_screenManager.MapView (typeof (AddPOIChoosePhotoFragment), "choose_photo");
			_screenManager.MapView (typeof (AddPOIDescribeSpotFragment), "describe_spot");
			_screenManager.MapView (typeof (AddPOIPreviewFragment), "preview");
			
			FindViewById<TextView>(Resource.Id.titleTextView).Text = TranslationManager.GetTranslation("addspot-title", "ADD A SPOT");
			
			_abortButton = FindViewById<Button>(Resource.Id.btn_abort);
			
			_abortButton.Click+= _onAbort;
		}
		
		protected override void OnSaveInstanceState (Bundle outState){
			outState.PutBoolean("created", true);
			base.OnSaveInstanceState(outState);
		}
		
		private void _onBack (object sender, EventArgs e){
			Navigator.Back();
		}
		
		private void _onAbort (object sender, EventArgs e){
			// Abort clears the back history before jumping to CAPTURE, then closes this activity.
			Navigator.ClearBack();
			Navigator.SetURL(Navigator.CAPTURE, false);
			Finish();
		}
		
		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			_screenManager.ShowFragment(data.Path);
			// SHOW THE CONCENED FRAGMENT
		}
		
		/// <summary>
		/// Reads the EXIF orientation tag, defaulting to 1 when it is absent, and returns 270, 180
		/// or 90 for the three rotation values; every other value, flips included, yields 0.
		/// </summary>
		public static int getCameraPhotoOrientation(String photoPath){
			int rotate = 0;
			
			ExifInterface exif = new ExifInterface(photoPath);
			int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 1);
			
			switch (orientation) {
				case (int)Android.Media.Orientation.Rotate270: rotate = 270; break;
				case (int)Android.Media.Orientation.Rotate180: rotate = 180; break;
				case (int)Android.Media.Orientation.Rotate90: rotate = 90; break;
			}
			
			exif.Dispose();
			exif = null;

			return rotate;
		}
		
		/// <summary>
		/// Returns a new bitmap rotated by angle degrees with filtering; the source bitmap is not
		/// touched here and stays with the caller. With 90, a 400×300 photo becomes 300×400.
		/// </summary>
		public static Bitmap rotatePhoto(Bitmap photo, int angle){
			Matrix matrix = new Matrix ();
			matrix.PostRotate(angle);
			Bitmap bmp = Bitmap.CreateBitmap(photo, 0, 0, photo.Width, photo.Height, matrix, true);
			
			matrix.Dispose();
			matrix = null;
			
			return bmp;
		}
		
		
		
		/// <summary>
		/// Called when the navigator has no path left; the fragments are cleared before the
		/// activity finishes.
		/// </summary>
		protected override void NavigatorEmpty ()
		{
			base.NavigatorEmpty ();
			_screenManager.Clear();
			Finish();
		}
		
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
		}
		
		protected override void OnDestroy (){
			if(_screenManager != null){
				_screenManager.Dispose();
				_screenManager = null;
			}
			TheNewSpot = null;
			if(_abortButton != null){
				_abortButton.Click -= _onAbort;
				_abortButton = null;
			}
			base.OnDestroy();
		}
    }
	
	/// <summary>
	/// Mutable record of the spot under construction, filled step by step through
	/// AddPOIActivity.TheNewSpot.
	/// </summary>
	public class NewSpot{
		
		string _path;
		
		public string ImagePath{
			set { _path = value; }
			get { return _path; }
		}
		
		public string Title;

		public string ImageURI{
			get { return (ImagePath.Contains ("file://") ? ImagePath : "file://" + ImagePath); }
		}

		public Cybebex.BL.Constants.SpotType Type;

		/// <summary>
		/// Latitude and Longitude stay 0 until a location fix, photo EXIF data or the edit dialog
		/// sets them; the photo step treats 0 on either axis as unknown.
		/// </summary>
		public double Latitude;

		public double Longitude;
	}
}
