using System;
using Cybebex.Tools;

namespace Cybebex.Tools
{
	public class MediaPath
	{
		public MediaPath ()
		{
		}
		
		public static string GetPath(string sourcePath, int width, int height)
		{
			// A null path is logged and gives an empty string, never an exception.
			if(sourcePath == null)
			{
				Logger.warning("MediaPath", "GetPath : media path is null");
				return string.Empty;
			}
			
			// if the source path is not a relative URL we return the path with no modification
			if(sourcePath.IndexOf("http://") != -1 || sourcePath.IndexOf("https://") != -1)
			{
				return sourcePath;
			}
			
			// if not we process it
			
			int pos = sourcePath.LastIndexOf(".");
			// With no dot the size goes at the end, so "/a/b" at 40x30 becomes "/a/b_40x30".
			if(pos == -1)
			{
				pos = sourcePath.Length;
			}
			
			// Example: "/p/img.jpg" at 100x50 becomes "/p/img_100x50.jpg".
			string thumbPath = sourcePath.Substring(0, pos) + "_" + width + "x" + height
				+ sourcePath.Substring(pos, (sourcePath.Length - pos));
			
			return "http://media.example/medias" + thumbPath;
		}
	}
}
