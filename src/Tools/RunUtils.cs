using System;
using Cybebex.BL;

namespace Cybebex.Tools
{
	public class RunUtils
	{
		public RunUtils ()
		{
		}
		
		/// <summary>
		/// Calculate the distance between 2 GPS points and return a distance in meters
		/// </summary>
		public static double PointsDistance (GPSPointData point1, GPSPointData point2)
		{
			// convert degree to radiants
			double lat_1 = (Math.PI * point1.Latitude) / 180;
			double lon_1 = (Math.PI * point1.Longitude) / 180;
			double lat_2 = (Math.PI * point2.Latitude) / 180;
			double lon_2 = (Math.PI * point2.Longitude) / 180;
			
			// This is the cosine of the central angle, the dot product of both unit vectors: 1 for
			// the same point, -1 for antipodes.
			double val_1 = Math.Cos (lat_1) * Math.Cos (lat_2) * Math.Cos (lon_1) * Math.Cos (lon_2) + Math.Cos (lat_1) * Math.Sin (lon_1) * Math.Cos (lat_2) * Math.Sin (lon_2) + Math.Sin (lat_1) * Math.Sin (lat_2);

			// Rounding can push val_1 just past 1 or -1, where Acos returns NaN, so the value is
			// clamped first.
			double val_2 = Math.Acos (Math.Min (1, Math.Max (-1, val_1)));
			
			// 6371 is the mean Earth radius in kilometres, so value is in kilometres here.
			double value = val_2 * 6371;
			
			// return a distance in meters
			return (value * 1000);
		}
        
        /// <summary>
        /// Calculate the distance between 2 Spots and return a distance in meters
        /// </summary>
        public static double SpotDataDistance(SpotData point1, SpotData point2)
        {
            // convert degree to radiants
            double lat_1 = (Math.PI * point1.Latitude) / 180;
            double lon_1 = (Math.PI * point1.Longitude) / 180;
            double lat_2 = (Math.PI * point2.Latitude) / 180;
            double lon_2 = (Math.PI * point2.Longitude) / 180;

            // This is the same formula as PointsDistance, applied to SpotData coordinates.
            double val_1 = Math.Cos(lat_1) * Math.Cos(lat_2) * Math.Cos(lon_1) * Math.Cos(lon_2) + Math.Cos(lat_1) * Math.Sin(lon_1) * Math.Cos(lat_2) * Math.Sin(lon_2) + Math.Sin(lat_1) * Math.Sin(lat_2);

            double val_2 = Math.Acos(Math.Min(1, Math.Max(-1, val_1)));

            double value = val_2 * 6371;

            // return a distance in meters
            return (value * 1000);
        }
		
		/// <summary>
		/// Get a point from a starting point regarding to the bearing and the distance
		/// </summary>
		public static GPSPointData DestinationTo (GPSPointData startPoint, double bearing, double distance)
		{
			// The input distance is in metres; after both divisions it is an angle in radians.
			distance = distance / 1000; // convert to kilometers
			distance = distance / 6371; // divide by earth's radius (also in kilometers)
			
			double lat1 = (Math.PI * startPoint.Latitude) / 180;
			double lon1 = (Math.PI * startPoint.Longitude) / 180;
			
			// bearing goes straight into Sin and Cos, so it must be in radians; 0 moves north and
			// pi/2 moves east.
			double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(distance) + Math.Cos(lat1)
				* Math.Sin(distance) * Math.Cos(bearing));
			
			double lon2 = lon1 + Math.Atan2(Math.Sin(bearing) * Math.Sin(distance) * Math.Cos(lat1), Math.Cos(distance) - Math.Sin(lat1) * Math.Sin(lat2));
			// This wraps longitude into [-pi, pi), so 190 degrees comes out as -170. Adding 3*pi
			// keeps the operand positive, because C# % keeps the sign.
			lon2 = (lon2 + 3 * Math.PI) % (2 * Math.PI) - Math.PI;
			
			lat2 = (180 * lat2) / Math.PI;
			lon2 = (180 * lon2) / Math.PI;
			
			GPSPointData newPoint = new GPSPointData();
			newPoint.Latitude = lat2;
			newPoint.Longitude = lon2;
			
			return newPoint;
		}
		
		/// <summary>
		/// convert a kilometer distance to miles distance
		/// </summary>
		public static double KilometersToMiles(double value)
		{
			// 0.621371192 is 1 / 1.609344, so both conversions undo each other.
			return (value * 0.621371192);
		}
		
        /// <summary>
		/// convert a miles distance to kilometers distance
		/// </summary>
		public static double MilesToKilometers(double value)
		{
			return (value * 1.609344);
		}

		/// <summary>
		/// convert Unix Timestamp 1970 timestamp to datetime
		/// </summary>
		public static DateTime TimestampToDateTime(long value)
		{
			// value is in milliseconds since the epoch, not seconds, and the result is in device
			// local time.
			return new DateTime( 1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(value).ToLocalTime();
		}
	}
}
