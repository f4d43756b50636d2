/*
 * SQLite row for a user's profile and settings: identifiers, unit and language choices,
 * accumulated counts, body measurements, contact details, sizes and run preferences. Several
 * columns use enum types from the imported constants, and countdownType and runUnitType use types
 * reached through a Constants qualifier. The id is auto-incremented, and the other fields are
 * plain columns with no index.
 */
namespace Cybebex.DL.Tables
{
	using System;
	using SQLite;
	using Cybebex.BL.Constants;

	public class UserTable
	{
		[PrimaryKey, AutoIncrement]
		public int idUser { get; set; }
		public string uid { get; set; }
		public string facebookId { get; set; }
		public string name { get; set; }
		public UnitSystem distanceUnit { get; set; }
		public string language { get; set; }
		public UserStatus status { get; set; }
		public int numPoints { get; set; }
		public int totalDistance { get; set; }
		public int communityRuns { get; set; }
		public string states { get; set; }
		/// <summary>
		/// birthdate is kept as a string, so any date parsing happens outside this row.
		/// </summary>
		public string birthdate { get; set; }
		public GenderType gender { get; set; }
		/// <summary>
		/// height is a float, while weight is an int.
		/// </summary>
		public float height { get; set; }
		public int weight { get; set; }
		public string city { get; set; }
		public int country { get; set; }
		public string zipcode { get; set; }
		public Boolean optin { get; set; }
		public string firstname { get; set; }
		public string lastname { get; set; }
		public string media { get; set; }
		public string shoeSize { get; set; }
		public string clothingSize { get; set; }
		
		public string phone { get; set; }
		public string email { get; set; }

		public Constants.CountdownType countdownType { get; set; }
		public Constants.RunUnitType runUnitType { get; set; }
	
		/// <summary>
		/// Stored as an int, unlike the Boolean optin column.
		/// </summary>
		public int automaticPauseOnAddSpot { get; set; }

		public UserTable(){}
	}
}
