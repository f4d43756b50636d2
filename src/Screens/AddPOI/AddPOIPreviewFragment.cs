/*
 * Final add-spot step: previews the spot built in AddPOIActivity.TheNewSpot (author, type icon,
 * title, a map pin and the chosen background image) and starts the save through _save when Finish
 * is pressed. The upload result comes back through CityManager's OnSpotUploaded and
 * OnSpotUploadError events. On success a confirmation dialog appears, and closing it opens the new
 * spot's detail on the map explorer. On failure Finish is re-armed and a dialog offers Retry or
 * Abort. OnDestroy drops the engine subscriptions and cancels any pending add.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Cybebex.Screens.Dialogs;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Content;
using Cybebex.Utils;
using Cybebex.Tools;
using cybebex.screens.Map;
using Android.Locations;
using Android.Gms.Maps.Model;
using Cybebex.Screens.Map;

namespace Cybebex.Screens.AddPOI
{
	public partial class AddPOIPreviewFragment : ACybebexScreen
	{
		#region variables
		CybebexMapViewTest _map;
		System.IO.MemoryStream _stream;
		CybebexAlertDialog _progressDialog;
		Button _validateButton;
		/// <summary>
		/// Id returned by a successful upload; used to build the spot detail URL after the success
		/// dialog closes.
		/// </summary>
		int _spotSavedID;
		CybebexAlertDialog _alertDialog;
		CybebexAlertDialog _successDialog;
		/// <summary>
		/// Image path last loaded into the background, so NavigatorUpdate reloads only when the
		/// path changes.
		/// </summary>
		string _currentImagePath;
		/// <summary>
		/// Bytes read from the image loader's disk cache; when null, _onBitmapResponse shows the
		/// error dialog instead of saving.
		/// </summary>
		byte[] _bitmapData;
		Button _backButton;
		#endregion

		#region constructor
		public AddPOIPreviewFragment() {}
		#endregion

		#region lifecycle methods
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{		
			View view = inflater.Inflate(Resource.Layout.fragment_addpoi_preview, null, false);

			TextView author = view.FindViewById<TextView>(Resource.Id.author);
			// Replaces the placeholder, so the default "BY $author" becomes "BY " followed by the
			// current user's name.
			author.Text = TranslationManager.GetTranslation("global-author", "BY $author").Replace( "$author", WelvoLorEngine.Instance.UserManager.User.Name );

			this._validateButton = view.FindViewById<Button>(Resource.Id.validateButton);
			this._validateButton.Text = TranslationManager.GetTranslation("addspot-finish", "FINISH");
			this._validateButton.Click += _saveSpot;

			this._backButton = view.FindViewById<Button>(Resource.Id.backButton);
			this._backButton.Text = TranslationManager.GetTranslation("global-back", "BACK");
			this._backButton.Click += _onBack;

			ImageView icon = view.FindViewById<ImageView>(Resource.Id.spotTypeIcon);
			icon.SetImageResource(SpotUtils.SpotDrawable (AddPOIActivity.TheNewSpot.Type, Cybebex.BL.Constants.SpotStatus.Approved, Resources));

			TextView title = view.FindViewById<TextView>(Resource.Id.spotTitle);
			title.Text = AddPOIActivity.TheNewSpot.Title;

			FontManager.applyFonts(view);

			_map = view.FindViewById (Resource.Id.map) as CybebexMapViewTest;

			if (_map != null)
			{
				_map.FragmentManager = this.FragmentManager;
				_map.OnCreate (null);
				_map.RemoveInteraction ();

				// If the map is already loaded its ready event won't fire again, so the marker
				// handler is called immediately; otherwise it waits for the event.
				if (_map.IsReady) {
					_onMapReady (_map, EventArgs.Empty);
				} else {
					_map.OnMapReady += _onMapReady;
				}
			}

			return view;
		}

		void _onBack(object sender, EventArgs e)
		{
			Navigator.Back ();
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			// The marker is redrawn here only once the map object exists; before that, _onMapReady
			// draws it.
			if (_map != null && _map.Map != null) 
			{
				this._setMarker ();
			}

			// On the first call _currentImagePath is null, so any set path loads the image; coming
			// back with the same path skips the reload. The comparison uses ImagePath, while
			// _loadImage displays ImageURI.
			if (AddPOIActivity.TheNewSpot.ImagePath != this._currentImagePath)
			{
				this._loadImage ();
				this._currentImagePath = AddPOIActivity.TheNewSpot.ImagePath;
			}
		}

		public override void OnPause()
		{
			base.OnPause();

			if (_map != null)
			{
				_map.OnPause();
			}
		}
		public override void OnResume()
		{
			base.OnResume();

			if (_map != null)
			{
				_map.OnResume();
			}
		}

		public override void OnLowMemory()
		{
			base.OnLowMemory();

			if (_map != null)
			{
				_map.OnLowMemory();
			}
		}

		private void _loadImage()
		{
			ImageView background = View.FindViewById<ImageView>(Resource.Id.background);
			Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.DisplayImage(AddPOIActivity.TheNewSpot.ImageURI, background);
		}
		#endregion

		#region saveSpot methods
		void _saveSpot(object sender, EventArgs e)
		{
			// Unsubscribing makes further presses do nothing until _onSpotError subscribes the
			// handler again, so one press starts at most one save.
			_validateButton.Click -= _saveSpot;

			_save ();
		}

		public byte[] _ReadBytes(Java.IO.InputStream inputStream)
		{
			byte[] buffer = null;

			try
			{
				Java.IO.ByteArrayOutputStream byteBuffer = new Java.IO.ByteArrayOutputStream();
				int bufferSize = 1024;
				byte[] datas = new byte[bufferSize];

				int len = 0;
				// Reads up to 1024 bytes at a time and appends only the len bytes actually read,
				// until Read returns -1 at the end of the stream. A 2500-byte file takes reads of
				// 1024, 1024 and 452 bytes.
				while((len = inputStream.Read(datas)) != -1)
				{
					byteBuffer.Write(datas, 0, len);
				}

				buffer = byteBuffer.ToByteArray();    
				byteBuffer.Flush();
				byteBuffer.Close();
				inputStream.Close();
			}
			catch(Exception e)
			{
				// A failure is only logged, and the method returns null, which _onBitmapResponse
				// treats as no data.
				Console.WriteLine(this + " Error " + e.Message);
			}

			return buffer;
		}

		private void _onBitmapResponse(object sender, ImageLoaderListener.ImageLoaderListenerArgs e)
		{
			// Looks up the file the image loader cached for ImageURI; if that file doesn't exist,
			// _bitmapData keeps whatever value it held before.
			Java.IO.File imageFile = Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.DiscCache.Get( AddPOIActivity.TheNewSpot.ImageURI );

			if (imageFile.Exists())
			{
				Java.IO.InputStream fileIStream = new Java.IO.FileInputStream(imageFile);

				_bitmapData = _ReadBytes(fileIStream);

				fileIStream.Dispose();
				fileIStream = null;
			}

			// Non-null data goes on to _save; otherwise the user gets the error dialog with Retry
			// and Abort.
			if (_bitmapData != null)
			{
				this._save();
			}
			else
			{
				this._displayErrorDialog ();
			}

			imageFile.Dispose();
			imageFile = null;
		}

		private void _onSpotUploaded(object sender, AddSpotEventArgs e)
		{
			// The handlers are removed and the pending add is cancelled first, so later engine
			// events no longer reach this screen.
			WelvoLorEngine.Instance.CityManager.OnSpotUploaded -= this._onSpotUploaded;
			WelvoLorEngine.Instance.CityManager.OnSpotUploadError -= this._onSpotError;
			WelvoLorEngine.Instance.CityManager.CancelAddSpot();

			this._spotSavedID = e.Id;

			CybebexLocationManager.Instance.LoadDataAroundMe( new Location(String.Empty) { Latitude = AddPOIActivity.TheNewSpot.Latitude, Longitude = AddPOIActivity.TheNewSpot.Longitude }, true );

			FragmentTransaction fTran = this.FragmentManager.BeginTransaction ();

			this._successDialog = new CybebexAlertDialog ();
			this._successDialog.TitleIcon = Resource.Drawable.info_ico;
			this._successDialog.Title = TranslationManager.GetTranslation ("addspot-upload-completed", "YOUR SPOT HAVE BEEN SUCCESSFULLY UPLOADED !");
			this._successDialog.OnClosed += _onProcessCompleted;
			this._successDialog.AddButton (new CybebexAlertDialog.AlertDialogButton () {
				Label = TranslationManager.GetTranslation("global-OK", "OK"),
				Type = DialogButtonType.Positive,
			});
			// The success dialog has a single OK button; its OnClosed event leads to
			// _onProcessCompleted.
			this._successDialog.Show (fTran, "success_fragment");

			_bitmapData = null;
		}

		private void _onProcessCompleted(object sender, EventArgs e)
		{
			(sender as CybebexAlertDialog).OnClosed -= _onProcessCompleted;

			double lat = AddPOIActivity.TheNewSpot.Latitude;
			double lng = AddPOIActivity.TheNewSpot.Longitude;

			CybebexLocationManager.Instance.LoadDataArroundLocation( new Location(String.Empty) { Latitude = lat, Longitude = lng }, true );

			// The back history is cleared before the new URL is set.
			Navigator.ClearBack();
			// The URL keeps the current activity. For example, lat 45.5, lng 6.1 and id 17 under
			// main_activity give "root/main_activity/map_explorer:45.5;6.1/spot_detail:17".
			if (Navigator.CURRENT_URL.Contains ("run_activity"))
			{
				Navigator.SetURL("root/run_activity/map_explorer:" + lat + ";" + lng + "/spot_detail:" + _spotSavedID, false);
			}
			else
			{
				Navigator.SetURL("root/main_activity/map_explorer:" + lat + ";" + lng + "/spot_detail:" + _spotSavedID, false);
			}
		}

		private void _onSpotError(object sender, AddSpotEventArgs e)
		{
			// Re-arms Finish, whose handler _saveSpot removed, so the user can press it again
			// after a failed upload.
			this._validateButton.Click += _saveSpot;

			WelvoLorEngine.Instance.CityManager.OnSpotUploaded -= this._onSpotUploaded;
			WelvoLorEngine.Instance.CityManager.OnSpotUploadError -= this._onSpotError;

			if (_progressDialog != null)
			{
				_progressDialog.Dismiss();
			}

			#pragma warning disable 0168
			string error = e.Error.ToString();
			#pragma warning restore 0168

			this._displayErrorDialog ();
		}

		void _displayErrorDialog()
		{
			// Detaches the handlers from any earlier error dialog, so only the newest dialog
			// drives Retry and Abort.
			this._killErrorDialog ();

			this._alertDialog = new CybebexAlertDialog ();
			this._alertDialog.Title = TranslationManager.GetTranslation ("addspot-upload-error", "THE UPLOAD OF YOUR SPOT FAILED");
			this._alertDialog.TitleIcon = Resource.Drawable.error_ico;
			this._alertDialog.AddButton (new CybebexAlertDialog.AlertDialogButton () {
				Label = TranslationManager.GetTranslation("addspot-abort", "ABORT"),
				Type = DialogButtonType.Negative,
				Picto = Resource.Drawable.cancel_icon,
			});
			this._alertDialog.AddButton (new CybebexAlertDialog.AlertDialogButton () {
				Label = TranslationManager.GetTranslation("addspot-retry", "RETRY"),
				Type = DialogButtonType.Positive,
				Picto = Resource.Drawable.reload_icon,
			});
			// Retry calls _save again; Abort clears the back history and leaves the flow for the
			// navigator's CAPTURE URL.
			this._alertDialog.OnPositive += _onRetry;
			this._alertDialog.OnNegative += _onAbort;
			FragmentTransaction fTran = this.FragmentManager.BeginTransaction ();

			this._alertDialog.Show (fTran, "error_fragment");
		}

		void _killErrorDialog()
		{
			if (this._alertDialog != null)
			{
				this._alertDialog.OnPositive -= _onRetry;
				this._alertDialog.OnNegative -= _onAbort;
				this._alertDialog = null;
			}
		}

		/// <summary>
		/// Both handlers are removed from the dialog that raised the event before navigating away.
		/// </summary>
		void _onAbort(object sender, EventArgs e)
		{
			(sender as CybebexAlertDialog).OnNegative -= _onAbort;
			(sender as CybebexAlertDialog).OnPositive -= _onRetry;

			Navigator.ClearBack();
			this._navigator.SetURL(this._navigator.CAPTURE, false);
		}

		/// <summary>
		/// The dialog's handlers are detached before _save runs, so this dialog can't start a
		/// second save.
		/// </summary>
		void _onRetry(object sender, EventArgs e)
		{
			(sender as CybebexAlertDialog).OnNegative -= _onAbort;
			(sender as CybebexAlertDialog).OnPositive -= _onRetry;

			this._save();
		}

		/// <summary>
		/// AddPOIProximitySpotsDialog handlers: abort leaves the flow the same way as the
		/// upload-error Abort, while validating only detaches the handlers and stays on this
		/// screen.
		/// </summary>
		void _onSpotProximityAbort(object sender, EventArgs e)
		{
			(sender as AddPOIProximitySpotsDialog).OnPositive -= _onSpotProximityValidated;
			(sender as AddPOIProximitySpotsDialog).OnNegative -= _onSpotProximityAbort;

			Navigator.ClearBack();
			this._navigator.SetURL(this._navigator.CAPTURE, false);
		}

		void _onSpotProximityValidated(object sender, EventArgs e)
		{
			(sender as AddPOIProximitySpotsDialog).OnPositive -= _onSpotProximityValidated;
			(sender as AddPOIProximitySpotsDialog).OnNegative -= _onSpotProximityAbort;
		}
		#endregion

		#region public class
		/// <summary>
		/// Turns the image loader's completion and failure callbacks into one OnBitmapResponse
		/// event. Success carries NO_ERROR and the loaded bitmap; failure carries INTERNAL_ERROR
		/// and no bitmap. Nothing is raised when no handler is attached.
		/// </summary>
		public class ImageLoaderListener : Com.Nostra13.Universalimageloader.Core.Listener.SimpleImageLoadingListener
		{
			public class ImageLoaderListenerArgs : EventArgs
			{
				public ErrorType Error { get; set; }
				public Bitmap Bitmap { get; set; }
			}

			public ImageLoaderListener(){}

			public event EventHandler<ImageLoaderListenerArgs> OnBitmapResponse;

			public override void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage)
			{
				if (this.OnBitmapResponse != null)
				{
					this.OnBitmapResponse ( this, new ImageLoaderListenerArgs() { Error = ErrorType.NO_ERROR, Bitmap = loadedImage } );
				}
			}

			public override void OnLoadingFailed(string p0, View p1, Com.Nostra13.Universalimageloader.Core.Assist.FailReason p2)
			{
				if (this.OnBitmapResponse != null)
				{
					this.OnBitmapResponse ( this, new ImageLoaderListenerArgs() { Error = ErrorType.INTERNAL_ERROR } );
				}
			}
		}
		#endregion

		private Bitmap _rotatePhoto(Bitmap photo, int angle) 
		{
			var matrix = new Matrix();
			matrix.PostRotate(angle);

			return Bitmap.CreateBitmap(photo, 0, 0, photo.Width, photo.Height, matrix, true);
		}

		private void _onMapReady(object sender, EventArgs e)
		{
			this._setMarker ();
		}

		private void _setMarker()
		{
			// Clearing first means that repeated calls, from the ready event and from each
			// NavigatorUpdate, leave one marker rather than one per call.
			this._map.Clear ();

			Cybebex.BL.Constants.SpotType type = AddPOIActivity.TheNewSpot.Type;
			double latitude = AddPOIActivity.TheNewSpot.Latitude;
			double longitude = AddPOIActivity.TheNewSpot.Longitude;

			SpotData point = new SpotData();
			point.Title = string.Empty;
			point.Id = -2;
			point.Type = type;
			point.Latitude = latitude;
			point.Longitude = longitude;

			this._map.AddSpot(point, -1, null, false);

			var poses = new System.Collections.Generic.List<Cybebex.BL.GPSPointData>();
			var pos = new GPSPointData { Latitude = latitude, Longitude = longitude };

			// As in the position dialog, the centre plus four points at distance 500 on
			// quarter-turn bearings set the visible area around the pin.
			var posNorth = RunUtils.DestinationTo(pos, 0 * Math.PI/2, 500);
			var posEast = RunUtils.DestinationTo(pos, 1 * Math.PI/2, 500);
			var posSouth = RunUtils.DestinationTo(pos, 2 * Math.PI/2, 500);
			var posWest = RunUtils.DestinationTo(pos, 3 * Math.PI/2, 500);

			poses.Add(pos);
			poses.Add(posNorth);
			poses.Add (posEast);
			poses.Add (posSouth);
			poses.Add (posWest);

			this._map.Bounds(poses);

			// Called again after each redraw, as in OnCreateView.
			_map.RemoveInteraction ();
		}

		#region dispose
		public override void OnDestroy()
		{			
			// Unsubscribes from the upload events and cancels any pending add, so a result that
			// arrives after destruction is not handled by this screen.
			WelvoLorEngine.Instance.CityManager.OnSpotUploaded -= this._onSpotUploaded;
			WelvoLorEngine.Instance.CityManager.OnSpotUploadError -= this._onSpotError;
			WelvoLorEngine.Instance.CityManager.CancelAddSpot ();

			if (_stream != null)
			{
				_stream.Dispose();
				_stream = null;
			}

			if (_map != null)
			{
				_map.OnMapReady -= _onMapReady;
				_map.OnDestroy();
				_map = null;
			}

			_bitmapData = null;

			if (_progressDialog != null)
			{
				_progressDialog = null;
			}

			this._killErrorDialog();

			if (_validateButton != null)
			{
				this._validateButton.Click -= _saveSpot;
				_validateButton = null;
			}

			base.OnDestroy ();
		}
		#endregion
	}
}
