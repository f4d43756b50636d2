using System;

namespace Cybebex.utils
{
	internal class StringUtils
	{
		public StringUtils ()
		{

		}

		public static string ToCamelCase(string value)
		{
			var nameArr = value.ToLower().Trim().Replace (" ", string.Empty);
			return nameArr; 
		}
	}
}
