/*
 * Action names passed to MobileAppTracking's MeasureAction; the Facebook button sends
 * FACEBOOK_INSCRIPTION.
 */
namespace Cybebex
{
	/// <summary>MobileAppTracking action names.</summary>
	public static class MATEventsIds
	{
		public const string INSTALL = "install";
		public const string OPEN = "open";
		public const string INSCRIPTION = "inscription";
		public const string FACEBOOK_INSCRIPTION = "facebook_inscription";
		public const string VALID_INSCRIPTION = "valid_inscription";
	}
}
