/*
 * Turns spot types and statuses into Android color and drawable resource ids, and tests whether
 * two map bounds overlap. Drawable names are built from a base name for the type plus a suffix for
 * the status. They are resolved at run time with Resources.GetIdentifier in the app's package.
 * getSpotTypeName supplies the base names for both drawable lookups.
 */
using Cybebex.BL.Constants;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.Graphics;

namespace Cybebex
{
	internal class SpotUtils
	{
		public SpotUtils ()
		{
		}
		
		/// <summary>
		/// A status outside the three cases falls back to blacklight, the same as Regular.
		/// </summary>
		public static int SpotBackground(SpotStatus status)
		{
			var drawable = Resource.Color.blacklight;
			switch (status)
			{
				case SpotStatus.AddedByUser:
					drawable = Resource.Color.green;
					break;
				case SpotStatus.Approved:
					drawable = Resource.Color.blue;
					break;
				case SpotStatus.Regular:
					drawable = Resource.Color.blacklight;
					break;
			}
			return drawable;
		}
		
		/// <summary>
		/// Example: Climb with Approved gives "climb_blue". The names for CybebexRetailer and Route
		/// are already full drawable names and get no suffix, and neither does a status outside the
		/// three cases. GetIdentifier returns 0 when no drawable has the name.
		/// </summary>
		public static int SpotDrawable(SpotType type, SpotStatus status, Resources resources)
		{
			string drawableName = getSpotTypeName(type);
			
			if (drawableName != "picto_shop_spot" && drawableName != "picto_route_blue")
			{
				switch (status)
				{
					case SpotStatus.AddedByUser:
						drawableName += "_green";
						break;
					case SpotStatus.Approved:
						drawableName += "_blue";
						break;
					case SpotStatus.Regular:
						drawableName += "_black";
						break;
				}
			}

			return resources.GetIdentifier (drawableName, "drawable", Android.App.Application.Context.ApplicationContext.PackageName);
		}
		
		/// <summary>
		/// Five types get names of their own here and the rest take getSpotTypeName's name. All get
		/// the picto_ prefix and the _blue suffix: Climb gives picto_ascent_blue, Stairs gives
		/// picto_stairs_blue.
		/// </summary>
		public static int SpotDrawableBlue(SpotType type, Resources resources)
		{
			string drawableName = "picto_";
			
			switch (type)
			{
				case SpotType.Climb:
					drawableName += "ascent";
					break;
				case SpotType.HistoricSite:
					drawableName += "historicalpoint";
					break;
				case SpotType.NaturalPath:
					drawableName += "natural";
					break;
				case SpotType.CybebexRetailer:
					drawableName += "shop_spot";
					break;
				case SpotType.Route:
					drawableName += "route";
					break;
				default:
					drawableName += getSpotTypeName(type);
					break;
			}
			
			drawableName += "_blue";

			return resources.GetIdentifier (drawableName, "drawable", Android.App.Application.Context.ApplicationContext.PackageName);
		}
		
		/// <summary>
		/// Some types share a name: Direction, Other and the default case all give "other", and
		/// HiddenPath and SecretSpot both give "secret".
		/// </summary>
		public static string getSpotTypeName(SpotType type)
		{
			string drawableName = string.Empty;
			
			switch (type)
			{
				case SpotType.Climb:
					drawableName = "climb";
					break;
				case SpotType.Descent:
					drawableName = "descent";
					break;
				case SpotType.Direction:
					drawableName = "other";
					break;
				case SpotType.HiddenPath:
					drawableName = "secret";
					break;
				case SpotType.HistoricSite:
					drawableName = "historical";
					break;
				case SpotType.NaturalPath:
					drawableName = "naturalpath";
					break;
				case SpotType.PavedStreet:
					drawableName = "paved";
					break;
				case SpotType.PointOfView:
					drawableName = "pov";
					break;
				case SpotType.CybebexRetailer:
					drawableName = "picto_shop_spot";
					break;
				case SpotType.SecretSpot:
					drawableName = "secret";
					break;
				case SpotType.Stairs:
					drawableName = "stairs";
					break;
				case SpotType.WaterPoint:
					drawableName = "waterpoint";
					break;
				case SpotType.Park:
					drawableName = "park";
					break;
				case SpotType.Other:
					drawableName = "other";
					break;
				case SpotType.Route:
					drawableName = "picto_route_blue";
					break;
				default:
					drawableName = "other";
					break;
			}
			
			return drawableName;
		}
		
		/// <summary>
		/// Either bounds being null gives false. RectF.Intersect also shrinks second to the
		/// overlap, which has no effect outside because second is built here. Rectangles that only
		/// share an edge don't count as overlapping.
		/// </summary>
		public static bool Hittest(LatLngBounds bounds1, LatLngBounds bounds2)
		{
			if (bounds1 != null && bounds2 != null)
			{
				RectF first = _rectangle(bounds1);
				RectF second = _rectangle(bounds2);
				
				return second.Intersect(first);
			}
			
			return false;
			
		}
		/// <summary>
		/// West and east become left and right; south and north become top and bottom, so top stays
		/// below bottom as RectF requires.
		/// </summary>
		private static RectF _rectangle(LatLngBounds bounds)
		{
			double west = bounds.Southwest.Longitude;
			double north = bounds.Northeast.Latitude;
			double east = bounds.Northeast.Longitude;
			double south = bounds.Southwest.Latitude;

			return new RectF((float)west, (float)south, (float)east, (float)north);
		}
	}
}
