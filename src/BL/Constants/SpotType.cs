namespace Cybebex.BL.Constants
{
	/// <summary>
	/// Spot types (server ids); the last four are filter entries of the map, not server ids.
	/// </summary>
	public enum SpotType
	{
		Climb = 1,
		Descent = 2,
		Direction = 3,
		HiddenPath = 4,
		HistoricSite = 5,
		NaturalPath = 6,
		PavedStreet = 7,
		PointOfView = 8,
		SecretSpot = 9,
		Stairs = 10,
		WaterPoint = 11,
		Park = 12,
		CybebexRetailer = 13,
		Other = 14,
		Route = 15,
		/// <summary>
		/// Filter entries start at 100, apart from the server ids 1 to 15.
		/// </summary>
		AddedByUsers = 100,
		ApprouvedByCybebex = 101,
		IHavedAdded = 102,
		IHaveDiscovered = 103
	}
}
