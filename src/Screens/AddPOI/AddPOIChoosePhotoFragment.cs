/*
 * Runs the photo step of adding a spot: the user takes a picture or picks one from the gallery,
 * edits it in a dialog, and sees the spot's position on a small non-interactive map. The position
 * comes from a location fix started once the map is ready, from the photo's EXIF GPS tags, or from
 * the edit-position dialog. Each of these writes into AddPOIActivity.TheNewSpot, and the latest
 * write stands. Continue is enabled only once an image path exists. On continue, nearby spots are
 * loaded, and any spot within 50 metres triggers a confirmation dialog before the flow moves to
 * describe_spot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;
using Android.Provider;
using Android.Net;

using Xamarin.Media;

using Java.IO;

using Cybebex.Utils;
using Cybebex.Screens;
using Cybebex.BL;
using Cybebex.Tools;

using cybebex.screens.Map;


using Com.Nostra13.Universalimageloader.Core;
using Android.Database;
using Android.Gms.Maps.Model;
using Android.Support.V4.App;
using Android.Graphics.Drawables;

using Android.Media;

using Newtonsoft.Json;

namespace Cybebex.Screens.AddPOI
{
	public class AddPOIChoosePhotoFragment : ACybebexScreen
	{
		private ImageView _photoSpotPreview;
		private LinearLayout _photoPreview;
		
		private CybebexMapViewTest _map;
		private MapOverlay _overlay;
		
		/// <summary>
		/// Public pictures subfolder; _file is a new uniquely named JPEG inside it that the camera
		/// app writes to.
		/// </summary>
		private Java.IO.File _dir;
		private Java.IO.File _file;
		
		private Button _editPositionButton;
		private AddPOIEditPositionDialog _editPositionDialog;
		
		private string _currentImagePath;
		
		private Button _takePictureFromGalleryButton;
		
		private AddPOIProximitySpotsDialog _proximityDialog;
		
		private Button _takePicture;
		private Button _nextButton;
		private Button _backButton;
		
		public AddPOIChoosePhotoFragment()
		{
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var v = inflater.Inflate(Resource.Layout.screen_add_poi_choose_a_photo, null, false);
			
			v.FindViewById <TextView>(Resource.Id.titleText).Text = TranslationManager.GetTranslation("addspot-take-picture", "TAKE A PICTURE");
			v.FindViewById <TextView>(Resource.Id.stepText).Text = TranslationManager.GetTranslation("addspot-step", "STEP") + " 2/5";
			
			// The camera button is wired only when a camera is available; otherwise clicking it
			// does nothing and _takePicture stays null.
			if(IsThereAnAppToTakePictures()){
				_takePicture = v.FindViewById<Button>(Resource.Id.btn_take_pic);
				_takePicture.Text = TranslationManager.GetTranslation("addspot-take-picture", "TAKE A PICTURE");
				_takePicture.Click+= _onPicture;
			}
			
			_takePictureFromGalleryButton = v.FindViewById<Button>(Resource.Id.btn_gallery);
			_takePictureFromGalleryButton.Text = TranslationManager.GetTranslation("addspot-from-gallery", "FROM GALLERY");			
			_takePictureFromGalleryButton.Click += _takePictureFromGallery;
			
			_editPositionButton = v.FindViewById<Button>(Resource.Id.btn_edit_position);
			_editPositionButton.Visibility = ViewStates.Gone;
			_editPositionButton.Click += _onEditPosition;
			_editPositionButton.Text = TranslationManager.GetTranslation("addspot-edit-position", "EDIT POSITION");
			
			_photoPreview = v.FindViewById<LinearLayout>(Resource.Id.ln_photo_preview);
			_photoSpotPreview = v.FindViewById<ImageView>(Resource.Id.imgPhotoSpotPreview);
			
			_nextButton = v.FindViewById<Button>(Resource.Id.btn_validate);
			_nextButton.Text = TranslationManager.GetTranslation("addspot-continue", "CONTINUE");
			_nextButton.Click += _nextStep;
			// Continue stays disabled until an image path exists, either from returning to this
			// step with an image or from the edit dialog's positive result.
			_nextButton.Enabled = false;
			_nextButton.Clickable = false;
			
			_backButton = v.FindViewById<Button>(Resource.Id.btn_cancel);
			_backButton.Text = TranslationManager.GetTranslation("global-back", "BACK");
			_backButton.Click+= _onBack;
			
			// Restores the preview when the user comes back to this step after already choosing a
			// photo.
			if(!string.IsNullOrEmpty (AddPOIActivity.TheNewSpot.ImagePath)){
				_loadImage();
				_photoPreview.Visibility = ViewStates.Visible;
				_nextButton.Clickable = true;
				_nextButton.Enabled = true;
			}
			
			v.FindViewById<TextView>(Resource.Id.textPreview).Text = TranslationManager.GetTranslation("addspot-gps-localisation", "GPS Localisation");
			
			FontManager.applyFonts(v);
			
			CreateDirectoryForPictures();
			
			// A fresh GUID name each time the view is created keeps one capture from overwriting
			// another, e.g. myPhoto_<guid>.jpg.
			_file = new Java.IO.File(_dir, String.Format("myPhoto_{0}.jpg", Guid.NewGuid()));
			
			_map = v.FindViewById<CybebexMapViewTest>(Resource.Id.map);
			
			if(_map != null){			
				_map.FragmentManager = base.FragmentManager;			
				// The map is driven by hand: this fragment forwards create, resume, pause,
				// low-memory and destroy calls to it.
				_map.OnCreate(null);
				_map.RemoveInteraction();
				
				// A map that is already ready will not raise OnMapReady, so the handler is called
				// directly; either way the location request starts only once the map exists.
				if(_map.IsReady){
					_onMapReady(_map, EventArgs.Empty);
				}else{
					_map.OnMapReady += _onMapReady;
				}
			}
			
			return v;
		}
		
		public override void OnResume ()
		{
			base.OnResume ();
			if(_map != null){			
				_map.OnResume();
			}
		}
		
		public override void OnPause ()
		{
			base.OnPause ();
			if(_map != null){			
				_map.OnPause();
			}
		}

		public override void OnLowMemory ()
		{
			base.OnLowMemory ();
			if(_map != null){			
				_map.OnLowMemory();
			}
		}

		private void _takePictureFromGallery(object sender, EventArgs e){
			takePictureFromGallery();
		}
		
		private void _onEditPosition (object sender, EventArgs e)
		{
			_editPositionDialog = new AddPOIEditPositionDialog ();
			Android.Support.V4.App.FragmentTransaction ft = FragmentManager.BeginTransaction ();
			_editPositionDialog.Show (ft, "edit_position_fragment");
			_editPositionDialog.OnClosed += _onEditClosed;
		}
		
		/// <summary>
		/// Positive result of the image edit dialog: adopts the edited image path, enables Continue
		/// and reloads the preview through RunOnUiThread.
		/// </summary>
		private void _onPathChanged (object sender, EventArgs e)
		{
			AddPOIActivity.TheNewSpot.ImagePath = _editImageDialog.NewImagePath;
			_nextButton.Enabled = true;
			_nextButton.Clickable = true;
			Activity.RunOnUiThread(() => {
				_loadImage ();
			});
		}
		
		private void _onBack (object sender, EventArgs e){
			Navigator.Back();
		}
		
		/// <summary>
		/// Checks for existing spots near the new one before moving on. The response handler is
		/// attached before the request. When no request is made (a coordinate is exactly 0, e.g.
		/// (48.85, 0)) or LoadDataArroundLocation returns false, the handler is detached at once
		/// and the step proceeds with whatever nearby data is already held.
		/// </summary>
		private void _nextStep (object sender, EventArgs e){
			
			CybebexLocationManager.Instance.OnDataAroundLocationResponse += _onSpotArroundUpdated;
			bool load = false;
			
			if(AddPOIActivity.TheNewSpot.Latitude != 0 && AddPOIActivity.TheNewSpot.Longitude != 0){
				load = CybebexLocationManager.Instance.LoadDataArroundLocation(new Android.Locations.Location(string.Empty){
					Latitude = AddPOIActivity.TheNewSpot.Latitude,
					Longitude = AddPOIActivity.TheNewSpot.Longitude
				});
			}
			
			if(load == false){
				CybebexLocationManager.Instance.OnDataAroundLocationResponse -= _onSpotArroundUpdated;
				_goNextStep();
			}
		}
		
		private void _onSpotArroundUpdated (object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
		{
			CybebexLocationManager.Instance.OnDataAroundLocationResponse -= _onSpotArroundUpdated;
			_goNextStep();
		}
		
		/// <summary>
		/// Compares the new position with each spot in SpotsAroundLocation, treating null as an
		/// empty list. Location.DistanceTo returns metres, so a spot 30 m away sets
		/// proximityDetected while one 60 m away does not. Any single hit shows the dialog; none
		/// goes straight to describe_spot.
		/// </summary>
		private void _goNextStep (){
			var newSpot = new Location(string.Empty) {
				Latitude = AddPOIActivity.TheNewSpot.Latitude, 
				Longitude = AddPOIActivity.TheNewSpot.Longitude
			};
			
			List<SpotData> spotsAround = CybebexLocationManager.Instance.SpotsAroundLocation ?? new List<SpotData>();
			
			bool proximityDetected = false;
			
			foreach(var sp in spotsAround){
				Location loc = new Location(string.Empty);
				loc.Latitude = sp.Latitude;
				loc.Longitude = sp.Longitude;
				
				
				if(loc.DistanceTo(newSpot) <= 50f){
					proximityDetected = true;
				}
			}
			
			if(proximityDetected){
				_killProximityDialog();
				_proximityDialog = new AddPOIProximitySpotsDialog();
				_proximityDialog.OnPositive += _onSpotProximityValidated;
				_proximityDialog.OnNegative += _onSpotProximityAbort;
				// Not cancelable, so the dialog ends only through its positive or negative button.
				_proximityDialog.Cancelable = false;
				Android.Support.V4.App.FragmentTransaction ft = FragmentManager.BeginTransaction();
				_proximityDialog.Show(ft, "proximity_fragment");
			}else{
				Navigator.SetURL("*/add_poi/describe_spot", false);
			}
		}
		
		/// <summary>
		/// Declining after a proximity warning abandons the whole flow: the back history is cleared
		/// and the navigator jumps to CAPTURE.
		/// </summary>
		private void _onSpotProximityAbort (object sender, EventArgs e){
			var dialog = ((AddPOIProximitySpotsDialog)sender);
			dialog.OnPositive -= _onSpotProximityValidated;
			dialog.OnNegative -= _onSpotProximityAbort;
			Navigator.ClearBack();
			_navigator.SetURL(_navigator.CAPTURE, false);
		}
		
		private void _onSpotProximityValidated (object sender, EventArgs e){
			var dialog = ((AddPOIProximitySpotsDialog)sender);
			dialog.OnPositive -= _onSpotProximityValidated;
			dialog.OnNegative -= _onSpotProximityAbort;
			Navigator.SetURL("*/add_poi/describe_spot", false);
		}
		
		/// <summary>
		/// Detaches the handlers from a previous proximity dialog before a new one replaces it, so
		/// the old dialog cannot trigger navigation again.
		/// </summary>
		private void _killProximityDialog (){
			if(_proximityDialog != null){
				_proximityDialog.OnPositive -= _onSpotProximityValidated;
				_proximityDialog.OnNegative -= _onSpotProximityAbort;
				_proximityDialog = null;
			}
		}
		
		private void _onPicture (object sender, EventArgs e)
		{
			takePictureFromCamera();
		}

		/// <summary>
		/// Clears the image first so the previous picture is not shown while the loader fetches the
		/// new one from ImageURI.
		/// </summary>
		void _loadImage (){
			
			_photoSpotPreview.SetImageDrawable(null);
			_photoSpotPreview.SetImageBitmap(null);
			
			ImageLoader.Instance.DisplayImage(AddPOIActivity.TheNewSpot.ImageURI, _photoSpotPreview);
			
			_photoPreview.Visibility = ViewStates.Visible;
		}
		
		/// <summary>
		/// When the user returns from step 1 with a different type, the existing marker no longer
		/// matches and is redrawn; the type logo is refreshed on every update.
		/// </summary>
		protected override void NavigatorUpdate (AppNavigatorData data) {
			base.NavigatorUpdate (data);
			
			if(_overlay != null && ((SpotData)_overlay.Data).Type != AddPOIActivity.TheNewSpot.Type){			
				_overlay.Instance = null;
				_setMarker();			
			}
			
			var spotLogo = View.FindViewById<ImageView>(Resource.Id.imagePreview);
			spotLogo.SetImageResource(
				SpotUtils.SpotDrawable(
					AddPOIActivity.TheNewSpot.Type, 
					Cybebex.BL.Constants.SpotStatus.Approved, 
					Resources
				)
			);
		}
		
		/// <summary>
		/// After the edit-position dialog, TheNewSpot holds the chosen coordinates, so the marker
		/// is redrawn and the map is centred there at zoom 14. The handlers are detached only when
		/// a marker already existed.
		/// </summary>
		private void _onEditClosed(object sender, EventArgs e){
			if(_overlay != null){			
				
				LatLng pos = new LatLng(AddPOIActivity.TheNewSpot.Latitude, AddPOIActivity.TheNewSpot.Longitude);
				_setMarker();				
				_map.Center(pos, 14f);
				
				if(_editPositionDialog != null){			
					_editPositionDialog.OnClosed -= _onEditClosed;
					_editPositionDialog = null;
				}
			}
		}
		
		/// <summary>
		/// Each map-ready event starts a one-shot location request; _onLocationResponse detaches
		/// the finder and disposes it.
		/// </summary>
		private void _onMapReady (object sender, EventArgs e)
		{
			LocationFinder lf = new LocationFinder();
			lf.OnLocationResponse += _onLocationResponse;
			lf.Position(Activity);
		}
		
		void _onLocationResponse (object sender, LocationFinder.LocationFinderArgs e)
		{
			((LocationFinder)sender).OnLocationResponse -= _onLocationResponse;
			((LocationFinder)sender).Dispose();
			
			if(_map == null) // the screen was destroyed before the fix came
				return;
			
			// The coordinates and marker are updated only on a successful fix with a usable map.
			// The edit button is shown in every case, so a failed fix can still be corrected by
			// hand.
			if(e.Error.CompareTo(ErrorType.NO_ERROR) == 0 && _map.Map != null){
				var currentPosition = e.Location;
				AddPOIActivity.TheNewSpot.Latitude = currentPosition.Latitude;
				AddPOIActivity.TheNewSpot.Longitude = currentPosition.Longitude;
				_setMarker();
			}
			
			_editPositionButton.Visibility = ViewStates.Visible;
		}
		
		/// <summary>
		/// Replaces the map's markers with one for the draft spot, using Id -2 and an empty title.
		/// It then fits the map to the spot plus four points 500 away along bearings 0, π/2, π and
		/// 3π/2, which frames the view around the spot. Interaction is removed again after fitting.
		/// </summary>
		private void _setMarker (){			
			_map.Clear();
			var loc = new Android.Locations.Location(string.Empty){
				Latitude = AddPOIActivity.TheNewSpot.Latitude,
				Longitude = AddPOIActivity.TheNewSpot.Longitude
			};
			
			var spotData = new SpotData(){
				Title = string.Empty,
				Id = -2,
				Type = AddPOIActivity.TheNewSpot.Type,
				Latitude = loc.Latitude,
				Longitude = loc.Longitude
			};
			
			_overlay = _map.AddSpot(spotData);
			
			var gpsPoints = new List<GPSPointData>();
			
			var gpsCenter = new GPSPointData(){
				Latitude = loc.Latitude,
				Longitude = loc.Longitude
			};
			
			var gpsAtNorth = RunUtils.DestinationTo(gpsCenter, 0, 500);
			var gpsAtEast =  RunUtils.DestinationTo(gpsCenter, Math.PI / 2, 500);
			var gpsAtSouth = RunUtils.DestinationTo(gpsCenter, Math.PI, 500);
			var gpsAtWest = RunUtils.DestinationTo(gpsCenter, 3 * Math.PI / 2, 500);
			
			gpsPoints.Add(gpsCenter);
			gpsPoints.Add(gpsAtNorth);
			gpsPoints.Add(gpsAtEast);
			gpsPoints.Add(gpsAtSouth);
			gpsPoints.Add(gpsAtWest);
			
			_map.Bounds(gpsPoints);
			
			_map.RemoveInteraction();
			
			loc.Dispose ();
			loc = null;
			spotData = null;
			gpsPoints = null;
			gpsCenter = null;
			gpsAtNorth = null;
			gpsAtEast = null;
			gpsAtSouth = null;
			gpsAtWest = null;
		}
	
		private bool IsThereAnAppToTakePictures() {
			var picker = new MediaPicker(Activity);
			return picker.IsCameraAvailable;
		}
		
		/// <summary>
		/// Creates the subfolder under the shared Pictures directory when it is missing; Mkdirs
		/// also creates any missing parent folders.
		/// </summary>
		private void CreateDirectoryForPictures() {
			_dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "WelvoLor");
			if (!_dir.Exists()) {
				_dir.Mkdirs();
			}
		}
		
		/// <summary>
		/// ExtraOutput makes the camera app write the full image to _file; request code 0
		/// identifies this result in OnActivityResult.
		/// </summary>
		private void takePictureFromCamera() {
			Intent intent = new Intent(MediaStore.ActionImageCapture);
			intent.PutExtra (MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_file));
			intent.PutExtra ("crop", true);
			StartActivityForResult(intent, 0);
		}
		
		/// <summary>
		/// Request code 2 marks a gallery pick; its result carries a content URI rather than a file
		/// path.
		/// </summary>
		private void takePictureFromGallery(){
			Intent intent = new Intent ();
			intent.SetType ("image/*");
			intent.SetAction (Intent.ActionPick);
			StartActivityForResult (intent, 2);
		}
		
		/// <summary>
		/// A resultCode of 0 (Result.Canceled) leaves the draft unchanged. Both sources store the
		/// image path and then open the edit dialog. After that, any EXIF GPS tags in the image
		/// overwrite TheNewSpot's coordinates.
		/// </summary>
		public override void OnActivityResult (int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			
			if(resultCode == 0){
				return;
			}
			
			if (requestCode == 0) {
				
				// Make it available in the gallery
				Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
				mediaScanIntent.SetData (Android.Net.Uri.FromFile (_file));
				Activity.SendBroadcast(mediaScanIntent);
				
				_currentImagePath = _file.Path;
				
				AddPOIActivity.TheNewSpot.ImagePath = _currentImagePath;
				
				_showResizeDialog();
				
			} else if (requestCode == 2) {
				
				// The picked URI is resolved to a file path through MediaStore so that
				// ExifInterface and the image loader can read it.
				Android.Net.Uri originalFileURI = data.Data;
				
				string path = GetPathToImage(originalFileURI);
				
				_currentImagePath = path;
				
				AddPOIActivity.TheNewSpot.ImagePath = _currentImagePath;
				
				_showResizeDialog();
			}	
			
			if(_currentImagePath != null){
				ExifInterface ef = new ExifInterface (_currentImagePath) ;
				
				float[] latLong = new float[2];
				
				// GetLatLong fills index 0 with latitude and index 1 with longitude; it returns
				// false when the image has no GPS tags, leaving the coordinates as they were.
				if(ef.GetLatLong(latLong)){
					
					AddPOIActivity.TheNewSpot.Latitude = latLong[0];
					AddPOIActivity.TheNewSpot.Longitude = latLong[1];
				}
			}
		}
		
		private ImageEditionDialog _editImageDialog;
		/// <summary>
		/// Opens the edit dialog on the current image. OnPositive feeds _onPathChanged, and
		/// OnClosed detaches both handlers and drops the reference.
		/// </summary>
		private void _showResizeDialog(){
			_editImageDialog = new ImageEditionDialog(AddPOIActivity.TheNewSpot.ImagePath);
			Android.Support.V4.App.FragmentTransaction ft = FragmentManager.BeginTransaction ();
			_editImageDialog.Show (ft, "image_position_fragment");
			_editImageDialog.OnPositive += _onPathChanged;
			_editImageDialog.OnClosed += _onImageEditionClosed; 
		}
		
		private void _onImageEditionClosed (object sender, EventArgs e){
			_editImageDialog.OnPositive -= _onPathChanged;
			_editImageDialog.OnClosed -= _onImageEditionClosed;
			_editImageDialog = null;
		}
		
		/// <summary>
		/// Queries the DATA column for the URI and returns the first row's value, or null when the
		/// query returns no cursor.
		/// </summary>
		private string GetPathToImage(Android.Net.Uri uri) {
			string pathToImage = null;
			var projection = new[] {
				Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data
			};
			
			using (ICursor cursor = Activity.ManagedQuery(uri, projection, null, null, null)) {
				if (cursor != null) {
					int columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
					cursor.MoveToFirst();
					pathToImage = cursor.GetString(columnIndex);
				}
			}
			return pathToImage;
		}
		
		/// <summary>
		/// Detaches the button and map handlers, disposes the views and gives the map its OnDestroy
		/// call, so no click or map event reaches a destroyed fragment.
		/// </summary>
		public override void OnDestroy ()
		{
			base.OnDestroy ();
			if(_map != null){			
				_map.OnMapReady -= _onMapReady;
				_map.OnDestroy();
				_map = null;
			}
			if(_takePicture != null){
				_takePicture.Click -= _onPicture;
				_takePicture.Dispose ();
				_takePicture = null;
			}
			if(_nextButton != null){
				_nextButton.Click -= _nextStep;
				_nextButton.Dispose ();
				_nextButton = null;
			}
			if(_backButton != null){
				_backButton.Click -= _onBack;
				_backButton.Dispose ();
				_backButton = null;
			}
			if(_takePictureFromGalleryButton != null){
				_takePictureFromGalleryButton.Click-= _takePictureFromGallery;
				_takePictureFromGalleryButton.Dispose();
				_takePictureFromGalleryButton = null;
			}
			if(_photoSpotPreview != null){
				_photoSpotPreview.SetImageBitmap(null);
				_photoSpotPreview.Dispose();
				_photoSpotPreview = null;
			}
			if(_photoPreview != null){
				_photoPreview.Dispose();
				_photoPreview = null;
			}
			if(_editPositionButton != null){
				_editPositionButton.Click -= _onEditPosition;
				_editPositionButton.Dispose();
				_editPositionButton = null;
			}
			if(_editImageDialog != null){
				_editImageDialog = null;
			}
			if(_file != null){
				_file.Dispose();
				_file = null;
			}
			if(_proximityDialog != null){
				_proximityDialog = null;
			}
			
			_overlay = null;
			
			_editPositionButton = null;
			_editPositionDialog = null;
		}
	}
}
