/*
 * Maps the first UserTable row, field by field, into a User and then calls _dispExecuted. When the
 * table is empty, User is left unassigned.
 */
using System;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.SAL.Responses;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Reads the stored user (the first UserTable row), or null when none is stored.
	/// </summary>
	public class GetUserCommand : ADatabaseCommand
	{
		public GetUserCommand (CybebexDatabase db):base(db)
		{
		}

		public User User { get; set; }

		public override async void Execute ()
		{
			// No ordering is applied, so when there are several rows the one returned is whichever
			// SQLite yields first.
			UserTable row = await Database.Table<UserTable> ().FirstOrDefaultAsync ();
			if (row != null) {
				// automaticPauseOnAddSpot is stored as an integer: only 1 maps to true, so 0 or
				// any other value gives false.
				User = new User () {
					Uid = row.uid,
					RegistereFacebookId = row.facebookId,
					Name = row.name,
					Status = row.status,
					TotalDistance = row.totalDistance,
					CommunityRuns = row.communityRuns,
					DistanceUnit = row.distanceUnit,
					Language = row.language,
					NumPoints = row.numPoints,
					Birthdate = row.birthdate,
					Gender = row.gender,
					Optin = row.optin,
					Height = row.height,
					Weight = row.weight,
					City = row.city,
					Country = row.country,
					Zipcode = row.zipcode,
					States = row.states,
					Firstname = row.firstname,
					Lastname = row.lastname,
					Email = row.email,
					Media = row.media,
					ShoeSize = row.shoeSize,
					ClothingSize = row.clothingSize,
					Phone = row.phone,
					CountdownType = row.countdownType,
					RunUnitType = row.runUnitType,
					AutomaticPauseOnAddSpot = row.automaticPauseOnAddSpot == 1
				};
			}
			_dispExecuted ();
		}
	}
}
