/*
 * A dialog for cropping a photo to the ClipSize frame. OnCreateView reads the file's EXIF
 * orientation, decodes a downsampled copy, turns it upright if needed and shows it in a
 * ScaleImageView with an ImageClip mask on top. On save, the mask's on-screen rectangle is mapped
 * into bitmap pixels using the editor's matrix, the crop is written as a PNG to external storage,
 * its path is exposed through NewImagePath and the positive handler runs. Any exception during
 * saving runs the negative handler instead. Without an image path the dialog dismisses itself.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using System.Threading.Tasks;
using Cybebex.BL;

using Cybebex.Screens.Dialogs;
using Android.Media;
using Java.IO;

namespace Cybebex.Screens.AddPOI
{
    class ImageEditionDialog : ADialogScreen
    {
        private ImageClip _imageMask;
        private ScaleImageView _imageEditor;
        private ImageButton _abortButton;
        private ImageButton _saveButton;

        /// <summary>
        /// Set only after a crop has been written successfully; read through NewImagePath.
        /// </summary>
        private string _path;
        private string _imagePath;
        /// <summary>
        /// Rotation in degrees taken from the EXIF orientation: 0, 90, 180 or 270.
        /// </summary>
        private int _rotate;

        /// <summary>
        /// _originalBitmapSize holds the file's full dimensions before sampling; _scaledBitmapSize
        /// holds the dimensions of the bitmap given to the editor, after sampling and rotation.
        /// </summary>
        private Point _originalBitmapSize;
        private Point _scaledBitmapSize;

        /// <summary>
        /// Turns image loader callbacks into a single event: success carries the bitmap with
        /// NO_ERROR, failure carries INTERNAL_ERROR and no bitmap. With no subscribers, both
        /// callbacks do nothing.
        /// </summary>
        public class ImageLoaderListener : Com.Nostra13.Universalimageloader.Core.Listener.SimpleImageLoadingListener
        {
            public class ImageLoaderListenerArgs : EventArgs
            {
                public ErrorType Error { get; set; }
                public Bitmap Bitmap { get; set; }
            }

            public event EventHandler<ImageLoaderListenerArgs> OnBitmapResponse;

            public override void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage)
            {
                if (OnBitmapResponse != null)
                    OnBitmapResponse(this, new ImageLoaderListenerArgs() { Error = ErrorType.NO_ERROR, Bitmap = loadedImage });
            }

            public override void OnLoadingFailed(string p0, View p1, Com.Nostra13.Universalimageloader.Core.Assist.FailReason p2)
            {
                if (OnBitmapResponse != null)
                    OnBitmapResponse(this, new ImageLoaderListenerArgs() { Error = ErrorType.INTERNAL_ERROR });
            }
        }

        /// <summary>
        /// Copied onto the mask in OnCreateView, so set it before the view is created.
        /// </summary>
        public Point ClipSize = new Point(320, 240);

        public ImageEditionDialog()
            : base()
        { }

        public ImageEditionDialog(String path)
            : base()
        { 
            _imagePath = path;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.addpoi_image_dialog, container, false);

            var title = view.FindViewById<TextView>(Resource.Id.txtTitle);

            title.Text = TranslationManager.GetTranslation("addspot-editpicture", "EDIT YOUR PHOTO");

            var messageTextView = view.FindViewById<TextView>(Resource.Id.message);

            messageTextView.Text = TranslationManager.GetTranslation("addspot-editpicture-message", "Drag and zoom the photo in the frame.");

            _imageMask = view.FindViewById<ImageClip>(Resource.Id.image_mask);
            _imageEditor = view.FindViewById<ScaleImageView>(Resource.Id.image_editor);

            _imageEditor.SafeZone = _imageMask;
            _imageMask.ClipSize = ClipSize;

            // With no path, for example after the parameterless constructor, the dialog is
            // dismissed and returns no view.
            if (_imagePath == null)
            {
                Dismiss();
                return null;
            }

            var matrix = new Matrix();

            ExifInterface exif = new ExifInterface(_imagePath);

            // A missing tag defaults to 1, the normal orientation, so it and any orientation not
            // matched below leave _rotate at 0.
            var orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 1);

            _rotate = 0;

            switch (orientation)
            {
                case (int)Android.Media.Orientation.Rotate90:
                    _rotate = 90;
                break;

                case (int)Android.Media.Orientation.Rotate180:
                    _rotate = 180;
                break;
                
                 case (int)Android.Media.Orientation.Rotate270:
                    _rotate = 270;
                break; 
            }

            // Correction Rotation.
            if (_rotate != 0)
            {
                // CreateBitmap with this matrix makes a rotated copy; for example, a 1024x768
                // decode rotated by 90 degrees becomes 768x1024, and that size is what
                // _scaledBitmapSize records.
                matrix.PreRotate(_rotate);

                using(Bitmap bitmap = DecodeSampledBitmapFromFile(_imagePath, 1024, 768))
                {
                    using (Bitmap resultBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height,
                         matrix, false))
                    {
                        _scaledBitmapSize = new Point(resultBitmap.Width, resultBitmap.Height);
                        _imageEditor.SetImageBitmap(resultBitmap);
                    }

                    // The sampled source is recycled once the rotated copy exists, freeing its
                    // pixel memory without waiting for the garbage collector.
                    bitmap.Recycle();
                }
                matrix.Dispose();
                matrix = null;
            }
            else
                using(Bitmap resultBitmap = DecodeSampledBitmapFromFile(_imagePath, 1024, 768))
                {
                    _scaledBitmapSize = new Point(resultBitmap.Width, resultBitmap.Height);
                    _imageEditor.SetImageBitmap(resultBitmap);
                }

            _abortButton = view.FindViewById<ImageButton>(Resource.Id.abort_button);
            _saveButton = view.FindViewById<ImageButton>(Resource.Id.save_button);

            _saveButton.Click += _onSave;
            _abortButton.Click += _onNegtive;

            return view;
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A transparent window background leaves only the dialog's own layout visible around
            // the image.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        }


        /// <summary>
        /// Decodes in two passes: the first reads only the dimensions, because with
        /// InJustDecodeBounds the decoder fills OutWidth and OutHeight without allocating pixels.
        /// The second pass decodes at the computed sample size. As a side effect, it records the
        /// full-size dimensions in _originalBitmapSize.
        /// </summary>
        public Bitmap DecodeSampledBitmapFromFile(string path, int reqWidth, int reqHeight) 
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;

            using (Bitmap bitmap = BitmapFactory.DecodeFile(path, options))
            {
                // Don't use this bitmap, is only to get preoptions.
            }
           
            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            _originalBitmapSize = new Point(options.OutWidth, options.OutHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            options.InPreferredConfig = Bitmap.Config.Argb8888;


            return BitmapFactory.DecodeFile(path, options);
        }

        /// <summary>
        /// Forwards to the same negative handler that the abort button calls directly.
        /// </summary>
        private void _onAbort(object sender, EventArgs e)
        {
            _onNegtive(this, EventArgs.Empty);
        }

        /// <summary>
        /// Maps the mask rectangle from screen pixels into bitmap pixels. Entries 2 and 5 of the
        /// editor's 3x3 matrix are its X and Y translation, and zoomFactor converts displayed size
        /// into bitmap size. For example, a 1024-pixel-wide bitmap shown 2048 pixels wide gives
        /// 0.5; a 1080x810 mask then crops 540x405, and a translation of -200 against a mask at x 0
        /// gives currentX 100.
        /// </summary>
        private async void _onSave(object sender, EventArgs e)
        {
            try
            {
                // We know the image size and image scale.
                float[] values = new float[9];
                _imageEditor.Capture.GetValues(values);

                // Make the crop.

                Matrix cropMatrix = new Matrix();

                var zoomFactor = ((BitmapDrawable)_imageEditor.Drawable).Bitmap.Width / _imageEditor.ImageScaledSize.X;

                float currentWidth = _imageMask.Size.X * zoomFactor;
                float currentHeight = _imageMask.Size.Y * zoomFactor;

                // Math.Abs turns the image's negative offset to the left of or above the mask into
                // a positive pixel offset in the bitmap.
                float currentX = Math.Abs((values[2] - _imageMask.Position.X) * zoomFactor);
                float currentY = Math.Abs((values[5] - _imageMask.Position.Y) * zoomFactor);

                // Crops wider than 1024 pixels are scaled down uniformly to a width of 1024; for
                // example, 1536x1152 becomes 1024x768.
                if (currentWidth > 1024)
                { 
                    cropMatrix.PostScale(1024f / currentWidth, 1024f / currentWidth);
                }

                {
                    // CreateBitmap throws if the rectangle extends past the bitmap, and that
                    // exception lands in the catch below, which takes the negative path.
                    using (var originalBitmap = Bitmap.CreateBitmap(((BitmapDrawable)_imageEditor.Drawable).Bitmap, 
                                                                     (int)currentX, (int)currentY, 
                                                                    (int)currentWidth, (int)currentHeight, cropMatrix, true))
                    {
                        // Clock ticks make each file name unique, giving a file named
                        // "poi<ticks>.png" at the external storage root.
                        var fileName = DateTime.Now.Ticks.ToString();
                       
                        using (var fileStream = new System.IO.FileStream(Android.OS.Environment.ExternalStorageDirectory +
                                                                     Java.IO.File.Separator +
                                                                     "poi" + fileName + ".png", System.IO.FileMode.Create))
                        {
                            // PNG is lossless, so the quality argument of 90 does not change the
                            // output.
                            originalBitmap.Compress(Bitmap.CompressFormat.Png, 90,
                                                            fileStream);
                            _path = Android.OS.Environment.ExternalStorageDirectory +
                                                               Java.IO.File.Separator +
                                                               "poi" + fileName + ".png";
                            fileStream.Close();
                            // The positive handler runs only after _path is set, so it can read
                            // the new file through NewImagePath.
                            _onPositive(this, EventArgs.Empty);
                        }
                        originalBitmap.Recycle();
                    }
                }

                // A collection is forced after the large bitmaps are released, to reclaim their
                // memory promptly.
                System.GC.Collect();
            }
            catch(Exception)
            {
                // On any failure, _path keeps its previous value and the negative handler runs.
                _onNegtive(this, EventArgs.Empty);
            }
        }    

        /// <summary>
        /// An awaitable version of DecodeSampledBitmapFromFile with the same two passes; it does
        /// not update _originalBitmapSize.
        /// </summary>
        private async Task<Bitmap> _decodeSampledBitmap(String path, int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;

            using(var bitmap = await BitmapFactory.DecodeFileAsync(path, options))
            {
               // Bitmap is only for getting original image properties.
            }         
            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            options.InPreferredConfig = Bitmap.Config.Argb8888;
            return await BitmapFactory.DecodeFileAsync(path, options);
        }

        /// <summary>
        /// Divides the shorter side by its required size and truncates the result. A 4000x3000
        /// landscape image with 1024x768 requested gives 3000/768 = 3.9, so 3; a 3000x4000 portrait
        /// image gives 3000/1024 = 2.9, so 2; an image within both limits gives 1.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight) 
        {
            // Raw height and width of image
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth) 
            {
                inSampleSize = width > height
                        ? height / reqHeight
                        : width / reqWidth;
            }
            return (int) inSampleSize;
        }

        public string NewImagePath 
        {
            get { return _path; }
        }


        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_imageEditor != null)
            {
                // The image is cleared before disposal so the view no longer holds the decoded
                // bitmap.
                _imageEditor.SetImageBitmap(null);
                _imageEditor.SetImageDrawable(null);
                _imageEditor.Dispose();
                _imageEditor = null;
            }

            if (_imageMask != null)
            {
                _imageMask.Dispose();
                _imageMask = null;
            }

            if (_saveButton != null)
            {
                _saveButton.Click -= _onSave;
                _saveButton.Dispose();
                _saveButton = null;
            }

            if (_abortButton != null)
            {
                _abortButton.Click -= _onNegtive;
                _abortButton.Dispose();
                _abortButton = null;
            }
        }
    }
}
