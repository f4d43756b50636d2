/*
 * Offers static logging calls for four levels. Each call passes a level code, the sender and the
 * message values to one shared writer.
 */
using System.Text;
using Android.Util;

namespace Cybebex.Tools
{
	public class Logger
	{
		public Logger ()
		{
		}
		
		public static void debug(object sender, params  object[] message)
		{
			_writeLine("debug", sender, message);
		}
		
		public static void info(object sender, params  object[] message)
		{
			_writeLine("info", sender, message);
		}
		
		public static void warning(object sender, params  object[] message)
		{
			_writeLine("warning", sender, message);
		}
		
		public static void error(object sender, params  object[] message)
		{
			_writeLine("error", sender, message);
		}
		
		private static void _writeLine(string code, object sender, params  object[] message)
		{
		}
		
		/// <summary>
		/// A separator goes before every value, the first one included, and null values are written
		/// as "null". For example, ", " with "a" and null gives ", a, null".
		/// </summary>
		private static string _join(string seperator, params object[] values)
		{
			StringBuilder sb = new StringBuilder();
			
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] == null)
				{
					sb.AppendFormat("{0}{1}", seperator, "null");
				}
				else
				{
					sb.AppendFormat("{0}{1}", seperator, values[i]);
				}
			}
			
			return sb.ToString();
		}
	}
}
