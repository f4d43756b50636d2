/*
 * Saves one user profile into the local SQLite UserTable. If any row already exists, the first row
 * is overwritten by a parameterized UPDATE and the UserSpot table is emptied; otherwise a new row
 * is inserted. The caller must set user and Database before calling Execute, and completion is
 * reported through _dispExecuted once the awaited write has finished.
 */
using System;
using System.Collections.Generic;
using Cybebex.SAL.Responses;
using Cybebex.DL.Tables;
using SQLite;
using Cybebex.Tools;

namespace Cybebex.DAL.Commands
{
	public class InsertOrUpdateUser: ASequentialCommand
	{

		public InsertOrUpdateUser ()
		{
			
		}

		public User user { get; set; }

		public DL.CybebexDatabase Database { get; set;}

		/// <summary>
		/// Because this returns void, callers cannot await it; the only end signal is the
		/// _dispExecuted call at the bottom.
		/// </summary>
		public async override void Execute ()
		{
			var query = Database.Table<UserTable> ();
			var nbOfRows = await query.CountAsync ();
			// The row count alone picks the path: zero rows means insert, one or more means update
			// the first row.
			if (nbOfRows > 0) 
			{
				// UserSpot is cleared only on the update path; a first insert leaves it as it is.
				await Database.QueryAsync<int>("DELETE From UserSpot");

				// These seven text fields turn null into an empty string, so the update writes ""
				// rather than NULL; the insert path below copies them unchanged.
				var phone = string.IsNullOrEmpty(user.Phone) ? string.Empty : user.Phone;
				var firstname = string.IsNullOrEmpty(user.Firstname) ? string.Empty : user.Firstname;
				var lastname = string.IsNullOrEmpty(user.Lastname) ? string.Empty : user.Lastname;
				var email = string.IsNullOrEmpty(user.Email) ? string.Empty : user.Email;
				var city = string.IsNullOrEmpty(user.City) ? string.Empty : user.City;
				var name = string.IsNullOrEmpty(user.Name) ? string.Empty : user.Name;
				var zipcode = string.IsNullOrEmpty(user.Zipcode) ? string.Empty : user.Zipcode;

				// The count check above guarantees this row exists; its idUser is the target of
				// the WHERE clause.
				var item = await query.FirstAsync ();
				var args = new List<object> ();
				// Each clause adds one ? placeholder and pushes its value in the same step,
				// because values bind by position; reordering either side would shift every
				// column.
				string querystr="UPDATE UserTable SET ";
				querystr += "uid=?,"; args.Add (user.Uid);
				querystr += "facebookId=?,"; args.Add (user.RegistereFacebookId);
				querystr += "name=?,"; args.Add (name);
				querystr += "status=?,"; args.Add (user.Status);
				querystr += "totalDistance=?,"; args.Add (user.TotalDistance);
				querystr += "communityRuns=?,"; args.Add (user.CommunityRuns);
				querystr += "distanceUnit=?,"; args.Add (user.DistanceUnit);
				querystr += "language=?,"; args.Add (user.Language);
				querystr += "numPoints=?,"; args.Add (user.NumPoints);
				querystr += "birthdate=?,"; args.Add (user.Birthdate);
				querystr += "gender=?,"; args.Add (user.Gender);
				querystr += "optin=?,"; args.Add (user.Optin);
				querystr += "height=?,"; args.Add (user.Height);
				querystr += "weight=?,"; args.Add (user.Weight);
				querystr += "city=?,"; args.Add (city);
				querystr += "country=?,"; args.Add (user.Country);
				querystr += "zipcode=?,"; args.Add (zipcode);
				querystr += "states=?,"; args.Add (user.States);
				querystr += "firstname=?,"; args.Add (firstname);
				querystr += "lastname=?,"; args.Add (lastname);
				querystr += "email=?,"; args.Add (email);
				querystr += "media=?,"; args.Add (user.Media);
				querystr += "shoeSize=?,"; args.Add (user.ShoeSize);
				querystr += "clothingSize=?,"; args.Add (user.ClothingSize);
				querystr += "phone=?,"; args.Add (phone);
				querystr += "countdownType=?,"; args.Add (user.CountdownType);
				querystr += "runUnitType=?,"; args.Add (user.RunUnitType);
				// A null or false flag becomes 0 and only true becomes 1. This last clause has no
				// trailing comma, so the WHERE can follow directly.
				querystr += "automaticPauseOnAddSpot=?"; args.Add (user.AutomaticPauseOnAddSpot == true ? 1: 0);


				// The WHERE value must be added last, since its ? is the final placeholder.
				querystr += " WHERE idUser = ?"; args.Add (item.idUser);
				Logger.debug (this, "query=", querystr);
				await Database.ExecuteAsync (querystr, args.ToArray ());
			}
			else 
			{


				// A first save builds a complete row and inserts it, using the same integer
				// mapping for the flag.
				UserTable item = new UserTable ();
				item.uid = user.Uid;
				item.facebookId = user.RegistereFacebookId;
				item.name = user.Name;
				item.status = user.Status;
				item.totalDistance = user.TotalDistance;
				item.communityRuns = user.CommunityRuns;
				item.distanceUnit = user.DistanceUnit;
				item.language = user.Language;
				item.numPoints = user.NumPoints;
				item.birthdate = user.Birthdate;
				item.gender = user.Gender;
				item.height = user.Height;
				item.weight = user.Weight;
				item.city = user.City;
				item.country = user.Country;
				item.zipcode = user.Zipcode;
				item.states = user.States;
				item.optin = user.Optin;
				item.firstname = user.Firstname;
				item.lastname = user.Lastname;
				item.email =user.Email;
				item.media =user.Media;
				item.shoeSize = user.ShoeSize;
				item.clothingSize =user.ClothingSize;
				item.phone = user.Phone;
				item.countdownType = user.CountdownType;
				item.runUnitType = user.RunUnitType;
				item.automaticPauseOnAddSpot = (user.AutomaticPauseOnAddSpot == true ? 1: 0);



				await Database.InsertAsync(item);
			}

			_dispExecuted ();
		}

	}
}
