/*
 * Applies the app's two typefaces across a view tree. Containers are walked recursively, and each
 * text view gets interstate, or interstateBold when its current typeface is bold, along with
 * subpixel text rendering.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;

namespace Cybebex.Utils
{
    class FontManager
    {
        public static Typeface interstateBold;

        public FontManager() { }
        /// <summary>
        /// Both static typefaces must be assigned before this runs, because neither is loaded here.
        /// </summary>
        public static void applyFonts(View v)
        {
            try
            {
                if (v is ViewGroup)
                {
                    ViewGroup vg = (ViewGroup)v;
                    for (int i = 0; i < vg.ChildCount; i++)
                    {
                        View child = vg.GetChildAt(i);
                        applyFonts(child);
                    }
                }
                else if (v is TextView)
                {
                    if(((TextView)v).Typeface == null || ((TextView)v).Typeface.Style != TypefaceStyle.Bold)
                    {
                        ((TextView)v).Typeface = interstate;
                        ((TextView)v).PaintFlags = ((TextView)v).PaintFlags | PaintFlags.SubpixelText;
                    } else
                    {
                        ((TextView)v).Typeface = interstateBold;
                        ((TextView)v).PaintFlags = ((TextView)v).PaintFlags | PaintFlags.SubpixelText;
                    }

                }
            } catch(Exception e)
            {
                // Errors are only printed. Each recursive call has its own try block, so a failure
                // in one child does not stop its siblings.
                Console.WriteLine(e.StackTrace);
            }
        }
        
        public static Typeface interstate = null;
    }
}
