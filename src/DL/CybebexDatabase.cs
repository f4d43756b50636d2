/*
 * Opens the app's SQLite database file through an asynchronous connection and creates its tables.
 * The constructor points the connection at a fixed file name in the Personal special folder. Init
 * must then be called, and other code should wait for Ready before querying tables, because table
 * creation runs asynchronously and Ready fires only after the last create call.
 */
using System;

using System.Runtime;
using System.IO;
using SQLite;

using Cybebex.SAL.Responses;
using Cybebex.Tools;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.BL;


namespace Cybebex.DL
{
	public class CybebexDatabase : SQLiteAsyncConnection
	{

		/// <summary>
		/// In sqlite-net, the false argument is the storeDateTimeAsTicks flag, so DateTime values
		/// are not stored as ticks.
		/// </summary>
		public CybebexDatabase () : base (GetDatabaseFilePath, false)
		{
		}

		public static string GetDatabaseFilePath
		{
			get
			{
				string directory = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
				return Path.Combine (directory, "WelvoLor.db3");
			}
		}

		public event EventHandler Ready = delegate {};

		public async void Init()
		{
			//change this line when adding new tables to database
			await this.CreateTablesAsync<UserTable,UserSpot> ();
			// In sqlite-net, creating a table that already exists keeps it and adds any missing
			// columns, so repeated create calls leave existing data intact.
			await this.CreateTablesAsync<TranslationCountryTable,TranslationValueTable> ();
			await this.CreateTablesAsync<TranslationCountryTable,TranslationValueTable> ();
			await this.CreateTableAsync<RunGpsPointTable> ();
			await this.CreateTablesAsync<CityTable,SpotTable,GPSPointTable> ();
			await this.CreateTablesAsync<SpotMediaTable,TrailMediaTable> ();
			await this.CreateTablesAsync<TrailTable,TrailSpotTable,TrailItineraryTable> ();
			await this.CreateTablesAsync<CoolAreaTable,CoolAreaPerimeterTable> ();
			await this.CreateTablesAsync<RunGpsPointTable,RunTable,RunSpotTable> ();
			await this.CreateTableAsync<RunSpotAddedDuringRunTable>();

			if(this.Ready!=null)
				this.Ready.Invoke(this,EventArgs.Empty);
		}
	}
}
