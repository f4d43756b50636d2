/*
 * A spot as the app shows it. Status and IsDiscovered are not stored: they are computed on each
 * read from WelvoLorEngine's current user, so they follow login and changes to that user's lists.
 */
using System.Collections.Generic;
using Cybebex.BL.Constants;
using Cybebex.SAL.Responses;

namespace Cybebex.BL {
	public class SpotData {
		public int Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string direction { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public List<MediaInfo> Medias { get; set; }
		public SpotType Type { get; set; }
		public bool Approved { get; set; }

		/// <summary>
		/// AddedByUser for the user's own spots, else Approved or Regular.
		/// </summary>
		public SpotStatus Status {
			get {
				User user = WelvoLorEngine.Instance.UserManager.User;
				// Ownership wins over approval, so an approved spot in OwnSpots still reads
				// AddedByUser.
				if(user != null && user.OwnSpots != null && user.OwnSpots.Contains(Id)) {
					return SpotStatus.AddedByUser;
				}
				return Approved ? SpotStatus.Approved : SpotStatus.Regular;
			}
		}

		public bool IsDiscovered {
			get {
				User user = WelvoLorEngine.Instance.UserManager.User;
				// False when there is no user or no discovered list.
				return user != null && user.DiscoveredSpots != null && user.DiscoveredSpots.Contains(Id);
			}
		}
	}
}
