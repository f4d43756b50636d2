/*
 * Smooths a stream of measurements with a one-dimensional Kalman filter. The first value becomes
 * the estimate, and each later value pulls the estimate toward the measurement by the gain K.
 */
using Cybebex.BL;

namespace Cybebex.Tools
{
	public class KalmanFilterPoint
	{
		private bool _isXSet;
		
		private const double DEFAULT_Q = 0.000001;
		private const double DEFAULT_R = 0.000001;
		private const double DEFAULT_P = 0;
		
		private double P;
		private double X;
		private double K;
		
		private double Q = DEFAULT_Q;
		private double R = DEFAULT_R;
		
		public KalmanFilterPoint ()
		{
		}
		
		public void reset()
		{
			Q = DEFAULT_Q;
			R = DEFAULT_R;
			P = DEFAULT_P;
			// Clearing the flag makes the next Update take its measurement as the new estimate, so
			// X does not need to be cleared.
			_isXSet = false;
		}
		
		private void _measurementUpdate()
		{
			// With P=0 and Q=R, K=(0+Q)/(0+Q+R)=0.5, and P becomes R·Q/(R+Q)=0.5·R.
			K = (P + Q) / (P + Q + R);
			P = R * (P + Q) / (R + P + Q);
		}
		
		public double Update(double measurement)
		{
			if(_isXSet == false)
			{
				X = measurement;
				_isXSet = true;
			}
			else
			{
				_measurementUpdate();
				X = X + (measurement - X) * K;
			}
			
			return X;
		}
	}
}
