/*
 * A single slide view: inflates the EditoSlide layout into itself, and SetData fills its picture,
 * title and subtitle from one EditoSlidesItem.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;
using Com.Nostra13.Universalimageloader.Core;

using Cybebex.SAL.Responses;
using Cybebex.Utils;

namespace Cybebex
{
	public class EditoSlidesLayout : LinearLayout
	{ 
		public EditoSlidesLayout (Context context) : base(context)
		{
			_initialize (context);
		}
		public EditoSlidesLayout (Context context,IAttributeSet attrs) : base(context,attrs)
		{
			_initialize (context);
		}
		public EditoSlidesLayout (Context context,IAttributeSet attrs,int defStyle) : base(context,attrs,defStyle)
		{
			_initialize (context);
		}
		void _initialize (Context context)
		{
			var inflater = LayoutInflater.From (context);
			// attachToRoot true makes the layout's views children of this LinearLayout, so
			// FindViewById in SetData finds them.
			inflater.Inflate(Resource.Layout.EditoSlide,this,true);
		}

		public void SetData(EditoSlidesItem data)
		{
			// picto image
			var img = FindViewById<ImageView>(Resource.Id.imgEditoWelcome);
            // The picto is loaded asynchronously into the ImageView at 100 by 100; without one the
            // image is hidden.
            if (data.Picto != null)
                ImageLoader.Instance.DisplayImage(MediaUtils.GetPath(data.Picto, 100, 100), img);
            else
                img.Visibility =ViewStates.Gone;
            // title
			var txtTitle = FindViewById<TextView> (Resource.Id.txtEditoTitle);
			txtTitle.Text = data.Title;

			// subtitle
			var txtSubtitle = FindViewById<TextView> (Resource.Id.txtEditoBody);
			txtSubtitle.Text = data.Subtitle;


			FontManager.applyFonts(this);
		}



	}
}
