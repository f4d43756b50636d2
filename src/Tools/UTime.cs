/*
 * Breaks a millisecond count into hours, minutes, seconds and milliseconds, held in a TimeObject.
 * Each coarser conversion calls the finer one and then splits that result's largest field again.
 */
using System;

namespace Cybebex.Tools
{
	public class UTime
	{
		public UTime ()
		{
		}
		
		public static TimeObject convertMillisecondsToSeconds(int milliseconds)
		{
			int remainder = milliseconds % 1000;
			int newSeconds = Convert.ToInt32(Math.Floor((Convert.ToSingle(milliseconds) / 1000)));
			
			TimeObject to = new TimeObject();
			to.milliseconds = remainder;
			to.seconds = newSeconds;
			
			return to;
		}
		
		public static TimeObject convertMillsecondsToMinutes(int milliseconds)
		{
			TimeObject to = convertMillisecondsToSeconds(milliseconds);
			int remainder = to.seconds % 60;
			int newMinutes = Convert.ToInt32(Math.Floor((Convert.ToSingle(to.seconds) / 60)));
			to.seconds = remainder;
			to.minutes = newMinutes;
			
			return to; 
		}
		
		public static TimeObject convertMillsecondsToHours(int milliseconds)
		{
			// For 3,725,000 ms: first 3,725 s, then 62 min 5 s, then 1 h 2 min 5 s 0 ms.
			TimeObject to = convertMillsecondsToMinutes(milliseconds);
			int remainder = to.minutes % 60;
			int newHours = Convert.ToInt32(Math.Floor((Convert.ToSingle(to.minutes) / 60)));
			to.minutes = remainder;
			to.hours = newHours;
			
			return to; 
		}
	}
	
	/// <summary>
	/// A field that a conversion does not set stays 0. So convertMillisecondsToSeconds on its own
	/// reports no minutes or hours, even past 60 seconds.
	/// </summary>
	public class TimeObject 
	{
		public int milliseconds;
		public int seconds;
		public int minutes;
		public int hours;
	}
}
