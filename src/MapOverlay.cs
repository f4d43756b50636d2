using System;
using Android.Gms.Maps.Model;
using System.Collections.Generic;
using Cybebex.BL;

namespace Cybebex
{
	/// <summary>
	/// Nothing here ties the options properties to Type; callers must keep them consistent.
	/// </summary>
	public class MapOverlay
	{
		/// <summary>
		/// The possible overlay types.
		/// </summary>
		public enum OverlayType
		{
			/// <summary>
			/// Marker is the first member, so an overlay whose Type is never assigned reads as a
			/// Marker.
			/// </summary>
			Marker, PolyLine
		}
		
		/// <summary>
		/// Leaves every property at its default: Points and the options stay null rather than
		/// empty, TrailID and ZoomLevel are 0, and IsPartOfATrail is false.
		/// </summary>
		public MapOverlay ()
		{
		}
		
		/// <summary>
		/// The LatLonBounds of a PolyLine
		/// </summary>
		public LatLngBounds LatLngBounds
		{ get; set;}
		
		/// <summary>
		/// The MarkerOptions of a Marker.
		/// </summary>
		public MarkerOptions MarkerOptions
		{ get; set;}
		
		/// <summary>
		/// The PolylineOptions of a PolyLine.
		/// </summary>
		public PolylineOptions PolylineOptions
		{ get; set;}
		
		/// <summary>
		/// The points of a PolyLine
		/// </summary>
		public List<GPSPointData> Points
		{ get; set;}
		
		public string Trad
		{ get; set;}
		
		/// <summary>
		/// The overlay type.
		/// </summary>
		public OverlayType Type
		{ get; set;}
		
		/// <summary>
		/// The object associated with this overlay : a MarkerMapOptions or a PolylyneMapOptions
		/// </summary>
		public Object Instance
		{set;get;}
		
		/// <summary>
		/// The data associated with this overlay.
		/// </summary>
		public Object Data 
		{set;get;}
		
		/// <summary>
		/// Indicates if this polyline is a part of a trail.
		/// </summary>
		public bool IsPartOfATrail
		{ get; set;}
		
		/// <summary>
		/// The trails identifier.
		/// </summary>
		public int TrailID
		{ get; set;}
		
		/// <summary>
		/// The trails name.
		/// </summary>
		public String TrailName
		{ get; set;}
		
		/// <summary>
		/// The zoom level when this overlay has been drawned.
		/// </summary>
		public int ZoomLevel
		{ get; set;}
	}
}
