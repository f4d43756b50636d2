using Cybebex.BL.Constants;

namespace Cybebex.BL {
	/// <summary>
	/// A new spot; its property names are the form fields of addSpot.php.
	/// </summary>
	public class SpotPostData {
		/// <summary>
		/// Lowercase names are kept as they are, since the summary ties them to field names.
		/// </summary>
		public string title { get; set; }
		public SpotType type { get; set; }
		public double latitude { get; set; }
		public double longitude { get; set; }
	}
}
