/*
 * Shows the existing spots that lie within 50 metres of the spot being added, so the user can see
 * them before continuing or aborting. OnCreateView inflates the layout, fills in translated texts,
 * wires both buttons to the base dialog's handlers and subscribes to the location manager's
 * data-around-location event. OnStart builds the list from whatever spots the location manager
 * holds now. When the event fires, its handler unsubscribes itself and rebuilds the list on the UI
 * thread. OnDestroy removes the subscription and releases the list view.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Locations;

using Cybebex.Adapters;

using Cybebex.Screens.Dialogs;
using Cybebex.BL;

namespace Cybebex.Screens.AddPOI
{
    class AddPOIProximitySpotsDialog : ADialogScreen, AbsListView.IRecyclerListener
    {
        private ListView _listView;
        private Button _continueButton;
        private Button _abortButton;

        public AddPOIProximitySpotsDialog()
            : base()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.addpoi_proximity_spots_dialog, container, false);

            _listView = view.FindViewById<ListView>(Resource.Id.lv_spots);

            // A zero height and a null drawable together remove the separator lines between rows.
            _listView.DividerHeight = 0;
            _listView.Divider = null;

            // Registering this dialog lets OnMovedToScrapHeap clear each row's image as the row
            // leaves the screen.
            _listView.SetRecyclerListener(this);

            var continueTextView = view.FindViewById<Button>(Resource.Id.b_positive);

            continueTextView.Text = TranslationManager.GetTranslation("addspot-continue", "CONTINUE");

            var abortTextView = view.FindViewById<Button>(Resource.Id.b_negative);

            abortTextView.Text = TranslationManager.GetTranslation("addspot-abort", "ABORT");

            var title = view.FindViewById<TextView>(Resource.Id.txtTitle);

            title.Text = TranslationManager.GetTranslation("addspot-proximity", "SPOTS AT PROXIMITY");

            var message = view.FindViewById<TextView>(Resource.Id.txtMessage);

            message.Text = TranslationManager.GetTranslation("addspot-proximity-message", "...");

            // These look up the same ids as continueTextView and abortTextView, so they are the
            // same two buttons.
            _continueButton = view.FindViewById<Button>(Resource.Id.b_positive);
            _abortButton = view.FindViewById<Button>(Resource.Id.b_negative);

            _continueButton.Click += _onPositive;
            _abortButton.Click += _onNegtive;

            // This subscription ends in _onSpotUpdated after its first call, or in OnDestroy if no
            // response arrives first.
            CybebexLocationManager.Instance.OnDataAroundLocationResponse += _onSpotUpdated;

            return view;
        }

        public override void OnStart() 
        {
            base.OnStart();

            // The list is rebuilt on every start from the spots cached at that moment, before any
            // new response has arrived.
            _setAdapter();
        }

        /// <summary>
        /// Clears the bitmap of a row that is being recycled, so the row holds no image until the
        /// adapter binds a new one; a null view or a row without the image view is skipped.
        /// </summary>
        public void OnMovedToScrapHeap(View view)
        {
            if (view != null)
            {
                ImageView iv = view.FindViewById<ImageView>(Resource.Id.imgSpotsItemImage);
                if (iv != null)
                    iv.SetImageBitmap(null);
            }
        }

        private void _onSpotUpdated(object sender, CybebexLocationManager.CybebexLocationManagerArgs e)
        {
            // Unsubscribing here means only the first response after the view is created triggers
            // a rebuild.
            CybebexLocationManager.Instance.OnDataAroundLocationResponse -= _onSpotUpdated;

            // Assigning the adapter changes the ListView, and Android allows view changes only on
            // the UI thread.
            Activity.RunOnUiThread(() => 
            {
                _setAdapter();
            });
        }

        /// <summary>
        /// Keeps each cached spot whose straight-line distance to TheNewSpot is at most 50 metres,
        /// as measured by Location.DistanceTo; for example, a spot 30 m away is listed and one 60 m
        /// away is not.
        /// </summary>
        private void _setAdapter()
        {
            // The Location of the new Spot.
            var location = new Location(String.Empty);
            location.Latitude = AddPOIActivity.TheNewSpot.Latitude;
            location.Longitude = AddPOIActivity.TheNewSpot.Longitude;

            // The filtered collection.
            var filteredCollection = new List<SpotData>();
            // A null spot list is treated as empty, so the loop simply adds nothing.
            foreach (var spot in CybebexLocationManager.Instance.SpotsAroundLocation ?? new List<SpotData>())
            {
                var aLocation = new Location(String.Empty);
                aLocation.Latitude = spot.Latitude;
                aLocation.Longitude = spot.Longitude;

                if (aLocation.DistanceTo(location) <= 50.0f)
                    filteredCollection.Add(spot);
            }

            // If the cached list has spots but none lie within 50 m, the adapter gets an empty
            // list; if the cached list is null or empty, the adapter that is already set stays as
            // it is.
            if (CybebexLocationManager.Instance.SpotsAroundLocation != null && 
                CybebexLocationManager.Instance.SpotsAroundLocation.Count > 0)
                _listView.Adapter = new SpotAdapter(Activity, 
                                                    filteredCollection, 
                                                    new Location(String.Empty) { 
                                                        Latitude = AddPOIActivity.TheNewSpot.Latitude, 
                                                        Longitude = AddPOIActivity.TheNewSpot.Longitude 
                                                    });
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Removing the handler again is harmless if _onSpotUpdated already removed it, and
            // stops a late response from touching a destroyed dialog.
            CybebexLocationManager.Instance.OnDataAroundLocationResponse -= _onSpotUpdated;

            if (_listView != null)
            {
                // The recycler listener is detached before disposal so the list view no longer
                // refers back to this dialog.
                _listView.SetRecyclerListener(null);
                _listView.Dispose();
                _listView = null;
            }
        }
    }
}
