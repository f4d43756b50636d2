/*
 * Holds a user's profile, settings and running totals. A new instance takes the device's language
 * and distance unit and starts with four empty id lists. AddDiscoveredSpot and AddOwnSpot add an
 * id only once, and SetAsExpert sets Status to Expert while clearing CanBeExpert.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;
	using Cybebex.BL.Constants;
	using Cybebex.Constants;
	using Cybebex.Tools;

	public class User : AResponse
	{
		/// <summary>
		/// A new user is logged out (Status UnLogged, empty Uid), in the system's language and units.
		/// </summary>
		public User()
		{
			Uid = string.Empty;
			Language = SystemInfo.GetSystemLanguage();
			DistanceUnit = SystemInfo.GetSystemDistanceUnit();
			// The lists start empty, not null, so the add methods below work on a fresh user.
			CommunityRunRegister = new List<int>();
			CommunityRunWaitingList = new List<int>();
			DiscoveredSpots = new List<int>();
			OwnSpots = new List<int>();
		}

		public string Uid { get; set; }
		public string RegistereFacebookId { get; set; }
		public string Name { get; set; }
		public string Firstname { get; set; }
		public string Lastname { get; set; }
		public string Email { get; set; }
		public string Phone { get; set; }
		public string Language { get; set; }
		public string Birthdate { get; set; }
		public GenderType Gender { get; set; }
		public string City { get; set; }
		public string Zipcode { get; set; }
		public string States { get; set; }
		public int Country { get; set; }
		public string Media { get; set; }
		public float Height { get; set; }
		public int Weight { get; set; }
		public string ShoeSize { get; set; }
		public string ClothingSize { get; set; }
		public bool Optin { get; set; }
		public UserStatus Status { get; set; }
		public bool CanBeExpert { get; set; }
		public int NumPoints { get; set; }
		public int TotalDistance { get; set; }
		public int CommunityRuns { get; set; }
		/// <summary>
		/// UUnits reads this on the current user: Metric gives km, kg and m, and any other value
		/// gives mi, lb and ft.
		/// </summary>
		public UnitSystem DistanceUnit { get; set; }
		public CountdownType CountdownType { get; set; }
		public RunUnitType RunUnitType { get; set; }
		public bool AutomaticPauseOnAddSpot { get; set; }
		public List<int> CommunityRunRegister { get; set; }
		public List<int> CommunityRunWaitingList { get; set; }
		public List<int> DiscoveredSpots { get; set; }
		public List<int> OwnSpots { get; set; }

		public void AddDiscoveredSpot(int idSpot)
		{
			// Contains is a linear scan, so each add costs O(n) and a repeat is dropped: adding 7
			// to [3, 7] leaves [3, 7].
			if (!DiscoveredSpots.Contains(idSpot))
				DiscoveredSpots.Add(idSpot);
		}

		public void AddOwnSpot(int idSpot)
		{
			if (!OwnSpots.Contains(idSpot))
				OwnSpots.Add(idSpot);
		}

		public void SetAsExpert()
		{
			Status = UserStatus.Expert;
			CanBeExpert = false;
		}
	}
}
