/*
 * Fetches the spots near a location and returns them as SpotData through OnSpotsLoaded. Load
 * creates a new SpotsAroundMeParser on each call, adds the language and coordinate parameters, and
 * starts it. Whichever of OnReady or OnError fires detaches both handlers and raises OnSpotsLoaded
 * once.
 */
using System;
using System.Collections.Generic;
using Cybebex.SAL;
using Cybebex.BL;
using Cybebex.SAL.Responses;
using Android.Locations;
using System.Globalization;

namespace Cybebex
{
	/// <summary>
	/// Loader the Spots around user
	/// </summary>
	
	class SpotsAroundLoader
	{
		public event EventHandler<OnSpotsLoadedEventArgs> OnSpotsLoaded;

		public SpotsAroundLoader()
		{
		}

		public void Load(Location location)
		{
			SpotsAroundMeParser parser = new SpotsAroundMeParser ();
			parser.OnReady += new EventHandler<AParser<SpotsAroundMe>.OnReadyEventArgs>(_onSpotsLoaded);
			parser.OnError += new EventHandler<AParser<SpotsAroundMe>.OnErrorEventArgs>(_onSpotsError);
			parser.addParam ("language", WelvoLorEngine.Instance.UserManager.User.Language);
			// Formatted with "r" in the invariant culture, so the full value is sent with a dot
			// separator whatever the device locale. For example, 48.85 stays "48.85" and does not
			// become "48,85" under a French locale.
			parser.addParam ("latitude", location.Latitude.ToString ("r", CultureInfo.InvariantCulture));
			parser.addParam ("longitude", location.Longitude.ToString ("r", CultureInfo.InvariantCulture));
			parser.LoadData ();
		}

		private void _onSpotsError(object sender, AParser<SpotsAroundMe>.OnErrorEventArgs e)
		{
			(sender as SpotsAroundMeParser).OnReady -= _onSpotsLoaded;
			(sender as SpotsAroundMeParser).OnError -= _onSpotsError;
			
			// On error Spots stays null, so handlers must check Error before reading the list.
			OnSpotsLoaded (this, new OnSpotsLoadedEventArgs() { Error = e.Code, Description = e.Description});
		}
		
		
		private void _onSpotsLoaded(object sender, AParser<SpotsAroundMe>.OnReadyEventArgs e)
		{
			(sender as SpotsAroundMeParser).OnReady -= _onSpotsLoaded;
			(sender as SpotsAroundMeParser).OnError -= _onSpotsError;

			List<SpotData> spotList = new List<SpotData>();
		
			foreach (SpotShort spot in e.Data.spots) {
				SpotData s = new SpotData ();
				s.Id = spot.Id;
				s.Description = spot.Description;
				s.Latitude = spot.Lat;
				s.Longitude = spot.Lng;
				s.Medias = spot.Medias;
				s.Title = spot.Title;
				// Status, Approved and IsDiscovered are not copied and keep their default values.
				s.Type = spot.Type;
				
				spotList.Add(s);
			}

			OnSpotsLoaded (this, new OnSpotsLoadedEventArgs() { Spots = spotList, Error = ErrorType.NO_ERROR });
		}
			
		public class OnSpotsLoadedEventArgs : EventArgs {
			public List<SpotData> Spots { get; set; }
			public ErrorType Error { get; set; }
			public string Description { get; set; }
		}

	
	}
}
