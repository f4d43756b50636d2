/*
 * Builds a media URL sized to the screen density.
 */
using Cybebex.SAL.Responses;
using Cybebex.Tools;
namespace Cybebex.Utils
{
    class MediaUtils
    {
        public MediaUtils() {}

        public static string GetPath(MediaInfo infos, int width, int height)
        {
            
            float density = CybebexAndroid.Current.Resources.DisplayMetrics.Density;
            // On any screen denser than 1 the requested size is doubled, so 100x50 becomes 200x100
            // at both density 1.5 and density 3.
            if (density > 1) {
                width = width * 2;
                height = height * 2; 
            }
            
            return MediaPath.GetPath(infos.url, width, height);
        }
        
    }
}
