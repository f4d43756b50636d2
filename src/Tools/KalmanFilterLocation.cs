using Android.Locations;

namespace Cybebex.Tools
{
	/// <summary>
	/// Smooths GPS fixes: latitude and longitude each go through a KalmanFilterPoint.
	/// </summary>
	public class KalmanFilterLocation
	{
		private KalmanFilterPoint _latitude = new KalmanFilterPoint();
		private KalmanFilterPoint _longitude = new KalmanFilterPoint();

		public void reset()
		{
			_latitude.reset();
			_longitude.reset();
		}

		public Location Update(Location location)
		{
			location.Latitude = _latitude.Update(location.Latitude);
			location.Longitude = _longitude.Update(location.Longitude);
			return location;
		}
	}
}
