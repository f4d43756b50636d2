// Stand-in for Xamarin.Media (MediaPicker): the device stand-in always has a camera.
namespace Xamarin.Media
{
	public class MediaPicker
	{
		public MediaPicker(Android.Content.Context context) { }

		public bool IsCameraAvailable { get { return true; } }
	}
}
