/*
 * Normalizes text by lowercasing it, trimming its ends and deleting every space.
 */
using System;

namespace Cybebex.utils
{
	internal class StringUtils
	{
		public StringUtils ()
		{

		}

		public static string ToLowerWithoutSpaces(string value)
		{
			return value.ToLower().Trim().Replace (" ", string.Empty);
		}
	}
}
