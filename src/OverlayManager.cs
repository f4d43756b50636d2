/*
 * Draws and maintains overlays on a Google map: country city pins, trail label markers, trail
 * polylines and spot markers, fed by CybebexLocationManager and the session's countries and
 * filters. After the AppSessionData setter, init seeds overlays from cached location data and
 * hooks events; location and camera changes start debounced timers that ask the location manager
 * for data, and its responses are posted to the main looper to add MapOverlay entries. Every entry
 * lives in _displayList, with string keys in _addedOverlay to block duplicates.
 * UpdateMarkerVisibility later creates or removes the native Marker and Polyline objects from
 * zoom, visible bounds and filters.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Android.Gms.Maps;
using cybebex.screens.Map;
using Cybebex.Screens.MapExplorer;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Views.Animations;
using Cybebex.BL;
using Cybebex.SAL.Responses;
using LatLng = Android.Gms.Maps.Model.LatLng;
using Android.Runtime;


namespace Cybebex
{
    /// <summary>
    /// A fragment that also listens for camera changes; the map view's Map object is reached
    /// through _map, and overlays are kept as MapOverlay records whose Instance holds the native
    /// map object only while it is shown.
    /// </summary>
    public class OverlayManager : Fragment, GoogleMap.IOnCameraChangeListener
    {

        CybebexMapViewTest _map;
        private System.DateTime _lastLoadingTime = DateTime.MinValue;
        /// <summary>
        /// Every overlay known to this manager, shown or not; its null state doubles as the "not
        /// initialised" flag checked by init and cleared by OnDestroy.
        /// </summary>
        private List<MapOverlay> _displayList;
        private Timer _updateArroundLocationTimer;
        private Timer _updateArroundMeTimer;
        private bool _needRefresh;
        private AppSessionData _sessionData;
        /// <summary>
        /// SpotData built here for city pins and trail labels, kept apart so the Id-based spot
        /// lookups skip them even when their Id equals a real spot's Id.
        /// </summary>
        private List<SpotData> _customSpotDataList;
        /// <summary>
        /// Duplicate guard keyed by prefix plus Id: "spot_" for spots, "itinerary_" for trail
        /// polylines, "spot_trail_" for trail label markers.
        /// </summary>
        List<string> _addedOverlay;
        /// <summary>
        /// Debounce timer for visibility updates; replaced on each UpdateMarkerVisibility call and
        /// nulled once it fires.
        /// </summary>
        private Timer _updateVisibilityTimer;
        /// <summary>
        /// Set once the country list has been requested from OnCameraChange, so a zoomed-out camera
        /// does not request it again on every move.
        /// </summary>
        bool _isLoadingCountries;
        /// <summary>
        /// Set after city pins are added, so _displayCountriesAndCitiesMarkers runs its work only
        /// once.
        /// </summary>
        bool _cityAddedOnMap = false;

        public OverlayManager()
            : base()
        {
            
        }

        /// <summary>
        /// Sets up the lists and, when needRefresh is true, subscribes to location and country
        /// events and replays any data the location manager already holds.
        /// _displayCountriesAndCitiesMarkers reads _sessionData, so the AppSessionData setter must
        /// run first.
        /// </summary>
        public void init(CybebexMapViewTest map, bool needRefresh)
        {
            // A second call returns here, so handlers are never subscribed twice.
            if (this._displayList != null)
                return;

            this._displayList = new List<MapOverlay>();
            this._addedOverlay = new List<string>();
            this._customSpotDataList = new List<SpotData>();

            this._map = map;
            this._needRefresh = needRefresh;
            if (this._needRefresh)
            {
                CybebexLocationManager.Instance.OnDataAroundLocationResponse += this._onDataAroundLocationUpdated;
                CybebexLocationManager.Instance.OnDataAroundMeResponse += this._onDataAroundMeUpdated;
                CybebexLocationManager.Instance.OnSpotDiscovered += this._onSpotDiscovered;
                CybebexAndroid.Current.AppSessionData.OnCountriesResponse += this._onCountriesLoaded;

                if (CybebexLocationManager.Instance.CityAroundLocation != null)
                    this._updateTrailOnMap(CybebexLocationManager.Instance.CityAroundLocation);

                if (CybebexLocationManager.Instance.CityAroundMe != null)
                    this._updateTrailOnMap(CybebexLocationManager.Instance.CityAroundMe);

                if (CybebexLocationManager.Instance.SpotsAroundLocation != null)
                    this._updateSpotsOnMap(CybebexLocationManager.Instance.SpotsAroundLocation);

                if (CybebexLocationManager.Instance.SpotsAroundMe != null)
                    this._updateSpotsOnMap(CybebexLocationManager.Instance.SpotsAroundMe);
            }

            // City pins appear only if countries are already loaded; otherwise _onCountriesLoaded
            // calls this again.
            this._displayCountriesAndCitiesMarkers();
            if (this._map != null && this._map.Map != null)
            {
                // Builds a Location from the current camera target and requests data around it at
                // once; the null sender tells _loadLocationAroundMe there is no timer to stop.
                Location location = new Location(string.Empty);
                location.Latitude = this._map.Map.CameraPosition.Target.Latitude;
                location.Longitude = this._map.Map.CameraPosition.Target.Longitude;
                this._loadLocationAroundMe(null, EventArgs.Empty, location);
            }
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself, cancels any city load in progress and adds the
        /// city pins now that countries exist.
        /// </summary>
        void _onCountriesLoaded(object sender, AppSessionData.AppSessionArgs e)
        {
            CybebexAndroid.Current.AppSessionData.OnCountriesResponse -= this._onCountriesLoaded;

            CybebexAndroid.Current.AppSessionData.CancelLoadCity();
            this._displayCountriesAndCitiesMarkers();


        }

        /// <summary>
        /// Only error-free responses are applied; the work is posted to the main looper because map
        /// objects must be changed on the UI thread, and these events may be raised elsewhere.
        /// </summary>
        private void _onDataAroundLocationUpdated(object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
            if (ErrorType.NO_ERROR.CompareTo(e.Error) == 0)
            {
                using (var h = new Handler(global::Android.OS.Looper.MainLooper))
                {
                    h.Post(() =>
                    {
                        this._updateSpotsOnMap(CybebexLocationManager.Instance.SpotsAroundLocation);
                        this._updateTrailOnMap(CybebexLocationManager.Instance.CityAroundLocation);
                    });
                }
            }
        }

        /// <summary>
        /// Same flow as _onDataAroundLocationUpdated, but for the "around me" data set.
        /// </summary>
        private void _onDataAroundMeUpdated(object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
            if (ErrorType.NO_ERROR.CompareTo(e.Error) == 0)
            {
                using (var h = new Handler(global::Android.OS.Looper.MainLooper))
                {
                    h.Post(() =>
                    {
                        this._updateSpotsOnMap(CybebexLocationManager.Instance.SpotsAroundMe);
                        this._updateTrailOnMap(CybebexLocationManager.Instance.CityAroundMe);
                    });
                }
            }
        }

        /// <summary>
        /// Returns only the polyline (trail itinerary) overlays; it runs FindAll on _displayList,
        /// which is null before init and after OnDestroy.
        /// </summary>
        public List<MapOverlay> Initeraties()
        {
            return _displayList.FindAll(r => r != null && r.Type == MapOverlay.OverlayType.PolyLine);
        }

        /// <summary>
        /// Drops a discovered spot's overlay and its "spot_" key so that the next _updateSpotsOnMap
        /// call adds it again as a fresh marker. City pins and trail labels are excluded by the
        /// _customSpotDataList check.
        /// </summary>
        private void _onSpotDiscovered(object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
            if (this._map == null)
                return;

            //If the spot is already there
            MapOverlay spot = _displayList.Find(r => r != null && r.Type == MapOverlay.OverlayType.Marker && (r.Data as SpotData).Id == e.SpotData.Id && !_customSpotDataList.Contains(r.Data as SpotData));
            if (spot != null)
            {
                _addedOverlay.Remove("spot_" + (spot.Data as SpotData).Id);
                _displayList.Remove(spot);

                // List bookkeeping happens here, but the native marker is removed on the main
                // looper; the captured spot variable keeps the record reachable until then.
                using (var h = new Handler(global::Android.OS.Looper.MainLooper))
                {
                    h.Post(() =>
                    {
                        if (spot.Instance != null)
                        {
                            (spot.Instance as Marker).Remove();
                            (spot.Instance as Marker).Dispose();
                            spot.Instance = null;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Upades the spots on map.
        /// </summary>
        /// <param name="spots">Spots.</param>
        /// <param name="trail">The city"s trail is is part of.</param>
        private void _updateSpotsOnMap(List<SpotData> spots, TrailData trail = null)
        {
            // Adds a MapOverlay for every spot not yet keyed in _addedOverlay, and tags new or
            // existing spot overlays with the trail when one is given. Spots are walked from the
            // last index to the first; a null list counts as zero items.
            if (this._map == null || this._displayList == null)
                return;

            int i = spots != null? spots.Count : 0;
            while (i-- > 0)
            {
                SpotData spot = spots[i];
                if (spot != null)
                {
                    MapOverlay overlay = null;
                    // Example: spot Id 42 first arrives through SpotsAroundMe and is added under
                    // "spot_42"; when it later arrives in a trail's Spots, this branch is skipped
                    // and the existing overlay is found, then tagged with that trail.
                    if (!_addedOverlay.Contains("spot_" + spot.Id))
                    {                        
                        _addedOverlay.Add("spot_" + spot.Id);
                        overlay = this._map.AddSpot(spot);
                        if (trail != null)
                        {
                            overlay.TrailID = trail.Id;
                            overlay.TrailName = trail.Name;
                            overlay.IsPartOfATrail = true;
                        }

                        if (overlay != null && this._displayList != null)
                            this._displayList.Add(overlay);
                    }                    
                    else
                    {
                        // Uses the same lookup as _onSpotDiscovered, so label markers created here
                        // with a colliding Id are never chosen.
                        overlay = _displayList.Find(r => r != null && r.Type == MapOverlay.OverlayType.Marker && (r.Data as SpotData).Id == spot.Id && !_customSpotDataList.Contains(r.Data as SpotData));                      
                    }

                    if (overlay != null && trail != null)
                    {
                        overlay.TrailID = trail.Id;
                        overlay.TrailName = trail.Name;
                        overlay.IsPartOfATrail = true;                       
                    }
                }
            }

            // Creating an overlay does not place a native marker; the debounced visibility pass
            // decides that.
            this.UpdateMarkerVisibility();
        }

        /// <summary>
        /// For each trail of the city: adds a label marker, registers a route filter, adds the
        /// trail's spots, then its itinerary polyline. Trails already keyed "itinerary_" are
        /// skipped, so repeated responses for the same city add nothing.
        /// </summary>
        private void _updateTrailOnMap(CityData city)
        {
            if (city == null || this._map == null || this._map.Map == null)
                return;

            if (city.Trails != null)
                _displayCityTrailsMarkers(city.Trails);

            // The null-coalescing empty list lets a city without trails fall through to the
            // visibility update.
            foreach (TrailData trail in city.Trails ?? new List<TrailData>())
            {
                if (trail == null || this._addedOverlay.Contains("itinerary_" + trail.Id))
                    continue;

                // A filter entry is added to both TrailList and FilterList only when no TrailList
                // entry has the same trail name, so two trails sharing a name share one filter
                // entry.
                if (_sessionData.TrailList.FindIndex(filter => filter.Data == trail.Name) == -1)
                {
                    ///Adding itinirary filter item
                    FilterItem filterItem = new FilterItem
                    {
                        Type = Cybebex.BL.Constants.SpotType.Route,
                        Data = trail.Name,
                        IdCity = city.Id
                    };
                    _sessionData.TrailList.Add(filterItem);
                    _sessionData.FilterList.Add(new FilterItem
                    {
                        Type = Cybebex.BL.Constants.SpotType.Route,
                        Data = trail.Name,
                        IdCity = city.Id
                    });
                }
                this._addedOverlay.Add("itinerary_" + trail.Id);

                // The spots go in before the polyline; passing the trail tags each spot overlay as
                // part of it.
                if (trail.Spots != null)
                    this._updateSpotsOnMap(trail.Spots, trail);

                MapOverlay overlay = this._map.AddItinerary(trail.Itinerary, trail, true);
                this._displayList.Add(overlay);
            }

            this.UpdateMarkerVisibility();
        }

        /// <summary>
        /// Debounces "around me" loading: each new location disposes the pending timer and starts a
        /// new 1.5 s one. Example: fixes at 0 s and 1 s lead to a single load at about 2.5 s, using
        /// the second fix.
        /// </summary>
        public void OnUserLocationChange(Android.Locations.Location newLocation)
        {
            if (this._updateArroundMeTimer != null)
            {
                this._updateArroundMeTimer.Stop();
                this._updateArroundMeTimer.Dispose();
            }

            this._updateArroundMeTimer = new Timer();
            this._updateArroundMeTimer.Interval = 1500;
            this._updateArroundMeTimer.Elapsed += new ElapsedEventHandler( (object sender, ElapsedEventArgs e) =>
            { 
                this._loadLocationAroundMe(sender, e, newLocation);
            });
            this._updateArroundMeTimer.Start();
        }

        /// <summary>
        /// Called from a timer (sender is the Timer) or directly from init (sender null). Stopping
        /// the timer keeps System.Timers' default auto-reset from loading again every 1.5 s.
        /// </summary>
        private void _loadLocationAroundMe(object s, EventArgs args, Location location)
        {
            if (s!= null)
            {
                Timer timer = (Timer)s;
                timer.Stop();
            }

            // The load runs only when the visible diagonal is under 50 km; a missing MapBounds
            // yields 0 and so always passes.
            if (this._getDistance() < 50000f)
                CybebexLocationManager.Instance.LoadDataAroundMe (location, false);
        }

        /// <summary>
        /// Returns the distance in metres between the northeast and southwest corners of the stored
        /// visible bounds, or 0 when no bounds are set. Example: a view spanning about 0.1° by 0.1°
        /// near Paris gives roughly 13 km, well under the 50 km limit.
        /// </summary>
        private float _getDistance()
        {
            float distance = 0;
            if (this._map != null && this._map.MapBounds != null)
            {
                Location northResutTopLocation = new Location(string.Empty);
                northResutTopLocation.Latitude = this._map.MapBounds.Northeast.Latitude;
                northResutTopLocation.Longitude = this._map.MapBounds.Northeast.Longitude;
                distance = northResutTopLocation.DistanceTo(new Location(string.Empty) { Latitude = this._map.MapBounds.Southwest.Latitude, Longitude = this._map.MapBounds.Southwest.Longitude });
            }
            return distance;
        }

        /// <summary>
        /// MapBounds is refreshed from the projection first so that _getDistance and the visibility
        /// pass see the new view. Close views schedule a debounced load around the camera target,
        /// while far or non-refreshing views request the country list once if it is missing.
        /// </summary>
        public void OnCameraChange(Android.Gms.Maps.Model.CameraPosition newCameraLocation)
        {
            if (this._map != null && this._map.Map != null)
                this._map.MapBounds = this._map.Map.Projection.VisibleRegion.LatLngBounds;
            
            if (this._needRefresh && this._getDistance() < 50000f)
            {
                // The camera target is copied into a new Location, so the timer lambda keeps this
                // camera position even if the camera moves again before it fires.
                Location cameraPosition = new Location(string.Empty);
                cameraPosition.Latitude = newCameraLocation.Target.Latitude;
                cameraPosition.Longitude = newCameraLocation.Target.Longitude;

                if (this._updateArroundLocationTimer != null)
                {
                    this._updateArroundLocationTimer.Stop();
                    this._updateArroundLocationTimer.Dispose();
                }

                this._updateArroundLocationTimer = new Timer();
                this._updateArroundLocationTimer.Interval = 1500;
                this._updateArroundLocationTimer.Elapsed += new ElapsedEventHandler( (object sender, ElapsedEventArgs e) =>
                { 
                    this._loadLocationAround(sender, e, cameraPosition);
                });
                this._updateArroundLocationTimer.Start();
            }else
            {
                if (CybebexAndroid.Current.AppSessionData.Countries == null && !this._isLoadingCountries)
                {
                    CybebexAndroid.Current.AppSessionData.LoadCities();
                    this._isLoadingCountries = true;
                }
            }
            // Runs on every camera change, whichever branch was taken.
            this.UpdateMarkerVisibility();
        }

        /// <summary>
        /// Debounces visibility work to 500 ms after the last call: any pending timer is detached
        /// and disposed, and a new one starts only while the map is shown. A hidden map gets no
        /// pass and no timer.
        /// </summary>
        public void UpdateMarkerVisibility()
        {
            if (this._updateVisibilityTimer != null)
            {
                this._updateVisibilityTimer.Stop();
                this._updateVisibilityTimer.Elapsed -= this._onTimerVisibilityEnded;
                this._updateVisibilityTimer.Dispose();
                this._updateVisibilityTimer = null;
            }

            if (this.IsMapVisible())
            {
                this._updateVisibilityTimer = new Timer();
                this._updateVisibilityTimer.Interval = 500;
                this._updateVisibilityTimer.Elapsed += this._onTimerVisibilityEnded;
                this._updateVisibilityTimer.Start();
            }
            
        }

        /// <summary>
        /// Clears the one-shot timer, then on the main looper walks _displayList from the last item
        /// to the first, adding or removing native objects. A marker is shown only when its
        /// ZoomLevel equals the map's current ZoomLevel(), it lies inside MapBounds and the spot
        /// passes the session filter. A polyline is shown when its bounds overlap MapBounds, its
        /// trail passes the filter and ZoomLevel() is not 2.
        /// </summary>
        void _onTimerVisibilityEnded (object sender, ElapsedEventArgs e)
        {
            if (this._updateVisibilityTimer != null)
            {
                this._updateVisibilityTimer.Stop();
                this._updateVisibilityTimer.Elapsed -= this._onTimerVisibilityEnded;
                this._updateVisibilityTimer.Dispose();
                this._updateVisibilityTimer = null;
            }

            using (var h = new Handler(Android.OS.Looper.MainLooper))
            {
                h.Post(() => 
                {
                    if (this._map != null && this._map.Map != null && this._displayList != null)
                    {
                        LatLng markerLocation = null;
                        Marker marker = null;
                        SpotData spotData = null;
                        LatLngBounds bounds;

                        int i = this._displayList.Count;
                        while (i-- > 0)
                        {
                            MapOverlay overlay = this._displayList[i];
                            if (overlay != null)
                            {
                                if (overlay.Type.CompareTo(MapOverlay.OverlayType.Marker) == 0)
                                {
                                    marker = overlay.Instance as Marker;
                                    spotData = overlay.Data as SpotData;
                                    if (spotData != null)
                                    {
                                        markerLocation = new LatLng(spotData.Latitude, spotData.Longitude);
                                        // Because equality is required, city pins (ZoomLevel 2)
                                        // and trail labels (ZoomLevel 1) appear only at exactly
                                        // those levels, and spot overlays only at the level given
                                        // them by AddSpot.
                                        if (overlay.ZoomLevel == this._map.ZoomLevel() && this._map.MapBounds.Contains(markerLocation) && this._sessionData.FilterContains(spotData))
                                        {
                                            if (overlay.Instance == null)
                                            {
                                                try
                                                {
                                                    // A failed AddMarker is logged and leaves Instance
                                                    // null, so the next pass tries again.
                                                    overlay.Instance = this._map.Map.AddMarker(overlay.MarkerOptions);
                                                }
                                                catch (Exception ex)
                                                {
                                                    System.Console.WriteLine("Add Spot error " + ex.Message);
                                                }
                                            }
                                        }
                                        else if (marker != null && overlay.Instance != null)
                                        {
                                            (overlay.Instance as Marker).Remove();
                                            (overlay.Instance as Marker).Dispose();
                                            overlay.Instance = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Polylines are tested against their own bounds, not a single
                                    // point, so a trail crossing the view is drawn even when its
                                    // ends are off screen.
                                    bounds = overlay.LatLngBounds;
                                    if (bounds != null && SpotUtils.Hittest(this._map.MapBounds, bounds) && this._sessionData.FilterContainsTrail(overlay.Data as TrailData) && this._map.ZoomLevel() != 2)
                                    {
                                        if (overlay.Instance == null)
                                        {
                                            try
                                            {
                                                overlay.Instance = this._map.Map.AddPolyline(overlay.PolylineOptions);
                                            }
                                            catch(Exception ex)
                                            {
                                                overlay.Instance = null;
                                                System.Console.WriteLine("Add Polyline Error " + ex.Message);
                                            }                                        
                                        }
                                    }
                                    else if (overlay.Instance != null)
                                    {
                                        (overlay.Instance as Polyline).Remove();
                                        (overlay.Instance as Polyline).Dispose();
                                        overlay.Instance = null;
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }
        
        /// <summary>
        /// Timer callback for camera-driven loading; it stops its timer so the load runs once, then
        /// asks for data around the camera target.
        /// </summary>
        private void _loadLocationAround(object s, EventArgs args, Android.Locations.Location location)
        {
            Timer timer = (Timer)s;
            timer.Stop();
            CybebexLocationManager.Instance.LoadDataArroundLocation(location, false);
        }

        /// <summary>
        /// Runs when session filters change: applies the chosen map type, then shows or hides every
        /// marker and polyline by filter alone, ignoring zoom and bounds. The next visibility pass
        /// applies those rules again.
        /// </summary>
        private void _onFilterChanged(object sender, EventArgs e)
        {
            if (this._map != null)
            {
                using (var h = new Handler(global::Android.OS.Looper.MainLooper))
                {
                    h.Post(() =>
                    {
                        _map.Map.MapType =_sessionData.MapType;

                        SpotData spotData = null;
                        TrailData trailData = null;

                        _displayList.ForEach(o =>
                        {
                            if (o.Type == MapOverlay.OverlayType.Marker)
                            {
                                spotData = o.Data as SpotData;
                                if (_sessionData.FilterContains(spotData))
                                {
                                    if (o.Instance == null)
                                    {
                                        try
                                        {
                                            o.Instance = _map.Map.AddMarker(o.MarkerOptions);
                                        }
                                        catch(Exception ex)
                                        {
                                            System.Console.WriteLine("Add Spot error " + ex.Message);
                                        }
                                    }
                                }
                                else
                                {
                                    if (o.Instance != null)
                                    {
                                        (o.Instance as Marker).Remove();
                                        (o.Instance as Marker).Dispose();
                                        o.Instance = null;
                                    }
                                }
                            }
                            else if (o.Type == MapOverlay.OverlayType.PolyLine)
                            {
                                trailData = o.Data as TrailData;
                                if (_sessionData.FilterContainsTrail(trailData))
                                {
                                    if (o.Instance == null)
                                    {
                                        try
                                        {
                                            o.Instance = _map.Map.AddPolyline(o.PolylineOptions);
                                        }
                                        catch(Exception ex)
                                        {
                                            o.Instance = null;
                                            System.Console.WriteLine("Add Polyline Error " + ex.Message);
                                        }
                                    }
                                }
                                else
                                {
                                    if (o.Instance != null)
                                    {
                                        (o.Instance as Polyline).Remove();
                                        (o.Instance as Polyline).Dispose();
                                        o.Instance = null;
                                    }
                                }
                            }
                        });
                        this.UpdateMarkerVisibility(); // back to the markers of this zoom level and place
                    });
                }
            }
        }

        /// <summary>
        /// Write-only; it subscribes to OnFilterChanged on each set without unsubscribing from a
        /// previous value, and OnDestroy unsubscribes only the last one.
        /// </summary>
        public AppSessionData AppSessionData
        {
            set
            {
                this._sessionData = value;
                this._sessionData.OnFilterChanged += this._onFilterChanged;
            }
        }

        /// <summary>
        /// The map view must exist, hold a GoogleMap and be shown.
        /// </summary>
        public bool IsMapVisible()
        {
            return this._map != null && this._map.Map != null && this._map.IsShown;
        }

        /// <summary>
        /// Unsubscribes from the session, location manager and app session events, disposes the
        /// loading timers, then forgets every overlay. The map is cleared only when _displayList
        /// still exists. Native objects are dropped through _map.Clear rather than removed one by
        /// one.
        /// </summary>
        public override void OnDestroy()
        {
            if (this._sessionData != null)
            {
                this._sessionData.OnFilterChanged -= this._onFilterChanged;
                this._sessionData = null;
            }

            if (this._updateArroundMeTimer != null)
            {
                this._updateArroundMeTimer.Dispose();
                this._updateArroundMeTimer = null;
            }

            if (this._updateArroundLocationTimer != null)
            {
                this._updateArroundLocationTimer.Dispose ();
                this._updateArroundLocationTimer = null;
            }

            CybebexLocationManager.Instance.OnDataAroundLocationResponse -= this._onDataAroundLocationUpdated;
            CybebexLocationManager.Instance.OnDataAroundMeResponse -= this._onDataAroundMeUpdated;
            CybebexLocationManager.Instance.OnSpotDiscovered -= this._onSpotDiscovered;
            CybebexAndroid.Current.AppSessionData.OnCountriesResponse -= this._onCountriesLoaded;

            if (this._addedOverlay != null)
            {
                this._addedOverlay.Clear();
                this._addedOverlay = null;
            }

            if (this._displayList != null)
            {

                // Instance and Data are nulled on each record so that records held elsewhere no
                // longer point at map objects or data.
                this._displayList.ForEach(o =>
                {
                    o.Instance = null;
                    o.Data = null;
                });

                if (this._map != null)
                {
                    this._map.Clear();
                    this._map = null;
                }

                this._customSpotDataList.Clear();

                this._displayList.Clear();
                this._displayList = null;
            }
        }

        /// <summary>
        /// Turns each city of each loaded country into a white city pin at ZoomLevel 2. If
        /// countries are not loaded yet, nothing is added and the flag stays false, so a later call
        /// can still do the work.
        /// </summary>
        void _displayCountriesAndCitiesMarkers()
        {
            if (this._cityAddedOnMap)
                return;
            
            List<Country> countries = this._sessionData.Countries;
            if (countries != null)
            {
                foreach (var country in countries)
                {
                    if (country != null && country.Cities != null && country.Cities.Count > 0)
                    {
                        foreach (CityShort city in country.Cities)
                        {
                            SpotData sd = new SpotData
                            {
                                Title = "city_marker_" + city.Id,
                                Latitude = city.Lat,
                                Longitude = city.Lng,
                                Id = city.Id
                            };

                            // Registered as custom data so the spot lookups by Id never treat a
                            // city pin as a real spot.
                            _customSpotDataList.Add(sd);

                            MapOverlay o = this._map.AddSpot(sd, Resource.Drawable.pin_cities_white, null, true);
                            o.ZoomLevel = 2;
                            this._displayList.Add(o);
                        }
                    }
                }
                this._cityAddedOnMap = true;
            }
        }

        /// <summary>
        /// Adds one label marker per trail at the centre of the bounding box of its itinerary
        /// points, drawn from the itinerary_marker layout. Trails with no points or already keyed
        /// "spot_trail_" are skipped.
        /// </summary>
        void _displayCityTrailsMarkers(List<TrailData> trails)
        {
            foreach (var trail in trails)
            {
                if (trail.Itinerary.Count == 0 || this._addedOverlay.Contains("spot_trail_" + trail.Id))
                    continue;

                LatLngBounds.Builder builder = new LatLngBounds.Builder();
                foreach (GPSPointData gpd in trail.Itinerary)
                {
                    builder.Include(new LatLng(gpd.Latitude, gpd.Longitude));
                }

                // Example: points (10,20) and (12,24) give a box whose centre is (11,22), which is
                // where the label is placed.
                LatLng latLng = builder.Build().Center;
                if (this._map != null)
                {
                    View view = ((LayoutInflater)this._map.Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.itinerary_marker, null);
                    view.FindViewById<TextView>(Resource.Id.lbl_itinerary_name).Text = trail.Name;
                    view.FindViewById<TextView>(Resource.Id.lbl_city_itinerary).Text = TranslationManager.GetTranslation("home-trail-single", "ITINERARY");
                    view.DrawingCacheEnabled = true;
                    // The layout is measured with unspecified specs so it takes its natural size,
                    // then laid out at that size before being copied from the drawing cache into a
                    // bitmap.
                    view.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                    view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
                    Bitmap bitmap = Bitmap.CreateBitmap(view.GetDrawingCache(true));
                    Canvas c = new Canvas(bitmap);
                    view.Draw(c);
                    view.DrawingCacheEnabled = false;
                    SpotData sd = new SpotData
                    {
                        Title = "citytrail_marker_" + trail.Name,
                        Latitude = latLng.Latitude,
                        Id = trail.Id,
                        Longitude = latLng.Longitude
                    };
                    this._customSpotDataList.Add(sd);

                    this._addedOverlay.Add("spot_trail_" + trail.Id);

                    // Passing -1 with a bitmap makes AddSpot use the rendered label; ZoomLevel 1
                    // then limits it to that zoom in the visibility pass.
                    MapOverlay o = this._map.AddSpot(sd, -1, bitmap, true);
                    o.ZoomLevel = 1;
                    this._displayList.Add(o);
                }
            }
        }
    }
}
