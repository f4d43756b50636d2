/*
 * One sampled point with position, time, speed, altitude, heart rate and a text mark; trails set
 * only latitude and longitude.
 */
using System;

namespace Cybebex.BL {
	public class GPSPointData {
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public DateTime Time { get; set; }
		public double Speed { get; set; }
		public double Altitude { get; set; }
		public int HeartRate { get; set; }
		public string Mark { get; set; }
	}
}
