/*
 * Shows a full-size background image that cross-fades to each new picture. Two ImageViews take
 * turns. SetImage drops the older one and starts an asynchronous Universal Image Loader request
 * through a fresh LocalImageLoadingListener. When the bitmap arrives, _update puts it in the other
 * ImageView, places that view on top at zero alpha and animates it to opaque over the one still
 * shown. Only one listener is live at a time, so a newer SetImage makes an earlier pending load be
 * ignored.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Animation;
using Android.Views;
using Android.Runtime;

using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Listener;
using Cybebex.SAL.Responses;
using Cybebex.Utils;

namespace Cybebex
{
	public class EditoSlideBackgroundImage : RelativeLayout
	{
		// LocalImageLoadingListener which fires an event when the image has been loaded
		private class LocalImageLoadingListener : SimpleImageLoadingListener
		{
			public event EventHandler Loaded;
			public Bitmap Bitmap { get; private set; }

			public LocalImageLoadingListener ()
			{
			}

			/// <summary>
			/// Handle constructor used by Xamarin when Java hands back an existing object.
			/// </summary>
			public LocalImageLoadingListener (IntPtr intPtr, JniHandleOwnership owner) : base(intPtr, owner)
			{
			}

			public override void OnLoadingComplete (string imageUri, Android.Views.View view, Bitmap loadedImage)
			{
				base.OnLoadingComplete (imageUri, view, loadedImage);
				Bitmap = loadedImage;
				if(Loaded!=null)
					Loaded(this,EventArgs.Empty);
			}

			protected override void Dispose (bool disposing)
			{
				if(disposing)
				{
					// Drops subscribers so the listener no longer refers to the view.
					Loaded=null;
				}
				base.Dispose (disposing);
			}
		}

		LocalImageLoadingListener _imgLoaderLst;
		ImageView _img0;
		ImageView _img1;

		/// <summary>
		/// Index of the ImageView shown last; 0 at start, so the first image goes into _img1.
		/// </summary>
		int _currentImg;


		public EditoSlideBackgroundImage (Context context) : base(context)
		{
			Initialize ();
		}
		public EditoSlideBackgroundImage (Context context,IAttributeSet attrs) : base(context,attrs)
		{
			Initialize ();
		}
		public EditoSlideBackgroundImage (Context context,IAttributeSet attrs,int defStyle) : base(context,attrs,defStyle)
		{
			Initialize ();
		}

		void Initialize ()
		{
			_img0 = new ImageView (Context);
			_img0.SetScaleType (ImageView.ScaleType.CenterCrop);
			_img0.LayoutParameters = new LinearLayout.LayoutParams (LayoutParams.MatchParent,LayoutParams.MatchParent);

			_img1 = new ImageView (Context);
			_img1.SetScaleType (ImageView.ScaleType.CenterCrop);
			_img1.LayoutParameters = new LinearLayout.LayoutParams (LayoutParams.MatchParent,LayoutParams.MatchParent);
		}

		public void SetImage (MediaInfo media,int width,int height)
		{
			// remove current ImageView
			switch (_currentImg)
			{
			case 0:
				this.RemoveView(_img1);
				break;
			case 1:
				this.RemoveView(_img0);
				break;
			}

			// dispose previous listener
			_killImageLoader();

			// create the listener
			_imgLoaderLst = new LocalImageLoadingListener();
			_imgLoaderLst.Loaded += _onImgLoaded;

			// load the Bitmap without knowledge of the ImageView
			ImageLoader.Instance.LoadImage(MediaUtils.GetPath(media,width,height), _imgLoaderLst);
		}

		void _onImgLoaded (object sender, EventArgs e)
		{
			// stop listening for image loader events
			try{
				// Any exception from _update is caught so the listener below is still released.
				_update(_imgLoaderLst.Bitmap);
			}
			catch(Exception){
			}
			_killImageLoader ();
		}

		protected virtual  void _update (Bitmap bitmap)
		{
			ImageView img;

			switch(_currentImg)
			{
			case 0:
				img=_img1;
				_currentImg=1;
				break;
			default:
				img=_img0;
				_currentImg=0;
				break;
			}

			// clean
			_disposeImage (img);

			// set to transparent
			img.Alpha =0.0f;
			// set bitmap
			img.SetImageBitmap(bitmap);

			// if not already added
			if (img.Parent == null)
				this.AddView (img);
			else // reorder
				img.BringToFront();

			// animate to display
			var anim = ObjectAnimator.OfFloat(img,"alpha",1.0f);
			anim.Start();
		}

		void _disposeImage (ImageView img)
		{
			if (img != null)
			{
				if (img.Drawable != null)
					img.Drawable.Dispose ();
				img.SetImageBitmap (null);
			}
		}

		void _killImageLoader ()
		{
			if (_imgLoaderLst != null)
			{
				_imgLoaderLst.Loaded -= _onImgLoaded;
				_imgLoaderLst.Dispose ();
				_imgLoaderLst = null;
			}
		}
			
		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();
			_disposeImage (_img0);
			_disposeImage (_img1);
			_killImageLoader ();
		}
	}
}
