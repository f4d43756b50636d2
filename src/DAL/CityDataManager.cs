/*
 * Stores cities from the web service in SQLite tables and reads their trails back. Each public
 * method is async void, so callers cannot await it and learn the outcome only through its event,
 * raised after the database work. AddCity replaces a city outright by running _deleteCity and all
 * inserts in one transaction. CleanDatabase uses the same delete for cities whose timestamp no
 * longer matches. GetCity rebuilds CityData with each trail's linked spots, its itinerary in
 * stored position order and its media.
 */
using System;
using System.Collections.Generic;
using SQLite;

using Cybebex.BL;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.SAL.Responses;

namespace Cybebex.DAL
{
	///<summary>
	///	Stores the cities downloaded from the web service (spots, trails, cool areas) and reads them back.
	///</summary>
	public class CityDataManager : ADatabaseManager
	{
		public CityDataManager (CybebexDatabase database):base(database)
		{
		}

		public event EventHandler OnDatabaseCleaned;
		public event EventHandler OnDatabaseEmpty;
		public event EventHandler<OnGotIsCityStoredArgs> OnGotIsCityStored;
		public event EventHandler<OnGotCityArgs> OnGotCity;
		public event EventHandler<OnCityAddedArgs> OnCityAdded;

		///<summary>
		///	Deletes the stored cities whose timestamp is not the one given (none when timestamps is null).
		///</summary>
		public async void CleanDatabase(List<CityTimestamp> timestamps)
		{
			// With null timestamps, nothing is deleted, but OnDatabaseCleaned is still raised.
			if (timestamps != null) {
				await _database.RunInTransactionAsync (conn => {
					// The rows are listed before any delete, so the loop does not read a table it
					// is changing.
					foreach (CityTable city in conn.Table<CityTable> ().ToList ()) {
						CityTimestamp timestamp = timestamps.Find (t => t.Id == city.idCity);
						// A city that is missing from the list or has another Tms is dropped. For
						// example, stored 5 against listed 7 deletes it, and a later
						// GetIsCityStored then reports false.
						if (timestamp == null || timestamp.Tms != city.timestamp)
							_deleteCity (conn, city.idCity);
					}
				});
			}
			if (OnDatabaseCleaned != null)
				OnDatabaseCleaned (this, EventArgs.Empty);
		}

		public async void EmptyDatabase()
		{
			await _database.RunInTransactionAsync (conn => {
				foreach (string table in new string[] { "CityTable", "SpotTable", "SpotMediaTable", "GPSPointTable", "TrailTable",
					"TrailSpotTable", "TrailItineraryTable", "TrailMediaTable", "CoolAreaTable", "CoolAreaPerimeterTable" })
					conn.Execute ("DELETE FROM " + table);
			});
			if (OnDatabaseEmpty != null)
				OnDatabaseEmpty (this, EventArgs.Empty);
		}

		public async void GetIsCityStored(int idCity)
		{
			// The id is sent back with the answer, so a listener can match it to its own request.
			int count = await _database.Table<CityTable> ().Where (c => c.idCity == idCity).CountAsync ();
			if (OnGotIsCityStored != null)
				OnGotIsCityStored (this, new OnGotIsCityStoredArgs { IsCityStored = count > 0, IdCity = idCity });
		}

		public async void AddCity(City city)
		{
			await _database.RunInTransactionAsync (conn => {
				// Deleting first makes AddCity a replace: adding a city again does not duplicate
				// its trails, areas or points.
				_deleteCity (conn, city.Id);
				conn.Insert (new CityTable { idCity = city.Id, name = city.Name, timestamp = city.Tms });

				// Null lists from the web service count as empty.
				foreach (SpotShort spot in city.Spots ?? new List<SpotShort> ())
					_insertSpot (conn, spot, city.Id);

				foreach (Trail trail in city.Trails ?? new List<Trail> ()) {
					// Trail spots go through _insertSpot, which replaces by idSpot, so a spot
					// listed both in the city and in a trail is stored once.
					conn.InsertOrReplace (new TrailTable { idTrail = trail.id, idCity = city.Id, name = trail.title });
					foreach (SpotShort spot in trail.spots ?? new List<SpotShort> ()) {
						_insertSpot (conn, spot, city.Id);
						conn.Insert (new TrailSpotTable { idTrail = trail.id, idSpot = spot.Id });
					}
					// Positions run 0, 1, 2 and so on, and GetCity orders the itinerary by them.
					int position = 0;
					foreach (LatLng point in trail.itinerary ?? new List<LatLng> ())
						conn.Insert (new TrailItineraryTable { idTrail = trail.id, position = position++, idGPSPoint = _insertPoint (conn, point) });
					foreach (MediaInfo media in trail.medias ?? new List<MediaInfo> ())
						conn.Insert (new TrailMediaTable { idTrail = trail.id, url = media.url });
				}

				foreach (CoolArea area in city.CoolAreas ?? new List<CoolArea> ()) {
					CoolAreaTable row = new CoolAreaTable { name = area.Name, idCity = city.Id };
					// The center is optional; without one, row.center keeps its default.
					if (area.Center != null)
						row.center = _insertPoint (conn, area.Center);
					// Inserted before the perimeter so that idCoolArea is filled for the links,
					// just as _insertPoint relies on idGPSPoint.
					conn.Insert (row);
					foreach (LatLng point in area.Perimeter ?? new List<LatLng> ())
						conn.Insert (new CoolAreaPerimeterTable { idCoolArea = row.idCoolArea, idGPSPoint = _insertPoint (conn, point) });
				}
			});
			if (OnCityAdded != null)
				OnCityAdded (this, new OnCityAddedArgs { IdCity = city.Id });
		}

		public async void GetCity(int idCity)
		{
			// A city with no stored trails, or one never stored, comes back with an empty Trails
			// list rather than null.
			CityData city = new CityData { Id = idCity, Trails = new List<TrailData> () };
			await _database.RunInTransactionAsync (conn => {
				foreach (TrailTable trailRow in conn.Table<TrailTable> ().Where (t => t.idCity == idCity).ToList ()) {
					TrailData trail = new TrailData (trailRow.idTrail, trailRow.name);
					// Spots come through the trail's link rows, ordered by link id.
					foreach (SpotTable spot in conn.Query<SpotTable> ("SELECT s.* FROM SpotTable s JOIN TrailSpotTable ts ON ts.idSpot = s.idSpot WHERE ts.idTrail = ? ORDER BY ts.idTrailSpot", trailRow.idTrail)) {
						List<MediaInfo> medias = new List<MediaInfo> ();
						foreach (SpotMediaTable media in conn.Table<SpotMediaTable> ().Where (m => m.idSpot == spot.idSpot).ToList ())
							medias.Add (new MediaInfo { url = media.url });
						trail.AddSpot (new SpotData { Id = spot.idSpot, Title = spot.title, Type = spot.type, Latitude = spot.lat, Longitude = spot.lng, Approved = spot.approved, Medias = medias });
					}
					foreach (GPSPointTable point in conn.Query<GPSPointTable> ("SELECT g.* FROM GPSPointTable g JOIN TrailItineraryTable ti ON ti.idGPSPoint = g.idGPSPoint WHERE ti.idTrail = ? ORDER BY ti.position", trailRow.idTrail))
						trail.AddGPSPoint (point.lat, point.lng);
					foreach (TrailMediaTable media in conn.Table<TrailMediaTable> ().Where (m => m.idTrail == trailRow.idTrail).ToList ())
						trail.AddMedia (new MediaInfo { url = media.url });
					city.Trails.Add (trail);
				}
			});
			if (OnGotCity != null)
				OnGotCity (this, new OnGotCityArgs { City = city });
		}

		private void _insertSpot(SQLiteConnection conn, SpotShort spot, int idCity)
		{
			// The first media URL is kept as the spot's mediaURL, or null when the spot has no
			// media.
			string url = spot.Medias != null && spot.Medias.Count > 0 ? spot.Medias [0].url : null;
			conn.InsertOrReplace (new SpotTable { idSpot = spot.Id, type = spot.Type, lat = spot.Lat, lng = spot.Lng, title = spot.Title, mediaURL = url, approved = spot.Approved, idCity = idCity });
			// Media rows are replaced whenever the spot is written, so a spot written twice does
			// not double its media.
			conn.Execute ("DELETE FROM SpotMediaTable WHERE idSpot = ?", spot.Id);
			foreach (MediaInfo media in spot.Medias ?? new List<MediaInfo> ())
				conn.Insert (new SpotMediaTable { idSpot = spot.Id, url = media.url });
		}

		private int _insertPoint(SQLiteConnection conn, LatLng point)
		{
			// Coordinates are narrowed to float when stored.
			GPSPointTable row = new GPSPointTable { lat = (float)point.lat, lng = (float)point.lng };
			conn.Insert (row);
			// The id is read after Insert, which fills it.
			return row.idGPSPoint;
		}

		private void _deleteCity(SQLiteConnection conn, int idCity)
		{
			// These subqueries are spliced into the statements below.
			string trails = "SELECT idTrail FROM TrailTable WHERE idCity = " + idCity;
			string areas = "SELECT idCoolArea FROM CoolAreaTable WHERE idCity = " + idCity;
			// Media rows go before spots because their subquery finds spots by city. Points go
			// before the itinerary, perimeter and area rows because the point delete reads those
			// tables.
			conn.Execute ("DELETE FROM SpotMediaTable WHERE idSpot IN (SELECT idSpot FROM SpotTable WHERE idCity = ?)", idCity);
			conn.Execute ("DELETE FROM SpotTable WHERE idCity = ?", idCity);
			// Removes the points of trail itineraries, area perimeters and area centers.
			conn.Execute ("DELETE FROM GPSPointTable WHERE idGPSPoint IN (SELECT idGPSPoint FROM TrailItineraryTable WHERE idTrail IN (" + trails + "))"
				+ " OR idGPSPoint IN (SELECT idGPSPoint FROM CoolAreaPerimeterTable WHERE idCoolArea IN (" + areas + "))"
				+ " OR idGPSPoint IN (SELECT center FROM CoolAreaTable WHERE idCity = ?)", idCity);
			conn.Execute ("DELETE FROM TrailItineraryTable WHERE idTrail IN (" + trails + ")");
			conn.Execute ("DELETE FROM TrailSpotTable WHERE idTrail IN (" + trails + ")");
			conn.Execute ("DELETE FROM TrailMediaTable WHERE idTrail IN (" + trails + ")");
			conn.Execute ("DELETE FROM CoolAreaPerimeterTable WHERE idCoolArea IN (" + areas + ")");
			// Areas go after their perimeter links, trails after their link tables, and the city
			// row last.
			conn.Execute ("DELETE FROM CoolAreaTable WHERE idCity = ?", idCity);
			conn.Execute ("DELETE FROM TrailTable WHERE idCity = ?", idCity);
			conn.Execute ("DELETE FROM CityTable WHERE idCity = ?", idCity);
		}

		public class OnGotIsCityStoredArgs : EventArgs
		{
			public bool IsCityStored { get; set; }
			public int IdCity { get; set; }
		}

		public class OnGotCityArgs : EventArgs
		{
			public CityData City { get; set; }
		}

		public class OnCityAddedArgs : EventArgs
		{
			public int IdCity { get; set; }
		}
	}
}
