/*
 * Uploads the spot held in AddPOIActivity.TheNewSpot. The photo's bytes are read once, straight
 * from a local file when that path exists; otherwise the image loader fetches the image and the
 * flow resumes through _onBitmapResponse on the UI thread. The city manager then receives the
 * spot's title, type and position with those bytes. Both upload events are subscribed just before
 * AddSpot, and whichever fires first removes both handlers. Their UI work is then moved to the UI
 * thread.
 */
using System;
using Cybebex.BL;
using Cybebex.Screens.Dialogs;

namespace Cybebex.Screens.AddPOI
{
	public partial class AddPOIPreviewFragment
	{
		/// <summary>
		/// Set only while the loader is fetching; _onImageLoaded clears it, so each fetch fires its
		/// handler once.
		/// </summary>
		private ImageLoaderListener _imageListener;

		/// <summary>
		/// Uploads the new spot: reads the photo's bytes (from its file, else through the image
		/// loader, which calls back _onBitmapResponse), shows the progress dialog and sends the spot.
		/// </summary>
		private void _save()
		{
			var spot = AddPOIActivity.TheNewSpot;

			// Bytes already read by an earlier pass are reused as they are; with no image path the
			// upload goes ahead with null bytes.
			if (_bitmapData == null && !string.IsNullOrEmpty(spot.ImagePath))
			{
				string file = spot.ImagePath.Replace("file://", string.Empty);
				if (System.IO.File.Exists(file))
				{
					_bitmapData = System.IO.File.ReadAllBytes(file);
				}
				else
				{
					// No readable file: the image is fetched from ImageURI instead and _save stops
					// here, with no dialog and no upload until the bitmap comes back.
					_imageListener = new ImageLoaderListener();
					_imageListener.OnBitmapResponse += _onImageLoaded;
					Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.LoadImage(spot.ImageURI, _imageListener);
					return;
				}
			}

			_progressDialog = new CybebexAlertDialog();
			_progressDialog.Title = TranslationManager.GetTranslation("addspot-uploading", "UPLOADING YOUR SPOT...");
			_progressDialog.TitleIcon = Resource.Drawable.info_ico;
			_progressDialog.Show(FragmentManager, "progress_fragment");

			// Handlers go on before AddSpot so an answer arriving quickly is not missed.
			WelvoLorEngine.Instance.CityManager.OnSpotUploaded += _onSpotUploadedOnUi;
			WelvoLorEngine.Instance.CityManager.OnSpotUploadError += _onSpotErrorOnUi;
			WelvoLorEngine.Instance.CityManager.AddSpot(new SpotPostData() {
				title = spot.Title,
				type = spot.Type,
				latitude = spot.Latitude,
				longitude = spot.Longitude
			}, _bitmapData);
		}

		/// <summary>
		/// One-shot: it unhooks itself and drops the listener before handing the bitmap to
		/// _onBitmapResponse on the UI thread.
		/// </summary>
		private void _onImageLoaded(object sender, ImageLoaderListener.ImageLoaderListenerArgs e)
		{
			_imageListener.OnBitmapResponse -= _onImageLoaded;
			_imageListener = null;
			Activity.RunOnUiThread(() => _onBitmapResponse(sender, e));
		}

		// The upload answers on a web-service thread: the dialogs are shown on the UI thread.
		private void _onSpotUploadedOnUi(object sender, AddSpotEventArgs e)
		{
			_stopUploadListening();
			Activity.RunOnUiThread(() => {
				if (_progressDialog != null)
					_progressDialog.Dismiss();
				_onSpotUploaded(sender, e);
			});
		}

		/// <summary>
		/// Same unsubscription as on success, then _onSpotError runs on the UI thread.
		/// </summary>
		private void _onSpotErrorOnUi(object sender, AddSpotEventArgs e)
		{
			_stopUploadListening();
			Activity.RunOnUiThread(() => _onSpotError(sender, e));
		}

		/// <summary>
		/// Called from both outcomes, so a later upload starts with no handler left over from this
		/// one.
		/// </summary>
		private void _stopUploadListening()
		{
			WelvoLorEngine.Instance.CityManager.OnSpotUploaded -= _onSpotUploadedOnUi;
			WelvoLorEngine.Instance.CityManager.OnSpotUploadError -= _onSpotErrorOnUi;
		}
	}
}
