/*
 * Builds a full-screen dialog where the user picks the map style and switches on or off which
 * routes, spot sources and spot categories appear on the map, all read from and written to
 * AppSessionData. OnCreateView uses SessionData to set the map-style buttons, then calls
 * _addButtons once per section to inflate one switch row per entry and seed filterList with the
 * rows already active. Toggling a switch edits only filterList, while a map-style tap writes
 * SessionData.MapType at once. Save merges filterList with the routes this dialog does not show
 * into SessionData.Filters; abort just dismisses. SessionData must be assigned before the view is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Cybebex.Screens.Dialogs;
using Cybebex.Tools;
using Cybebex.BL;
using Cybebex.BL.Constants;

namespace Cybebex.Screens.MapExplorer
{
	/// <summary>
	/// Map filters dialog: map type, displayed routes and spot categories
	/// </summary>
	class FiltersDialog : ADialogScreen
	{
        private ImageButton _abortButton;
        private ImageButton _saveButton;
        private Button _satelliteButton;
        private Button _planButton;
        /// <summary>
        /// Working set of active filters, filled from the switches; it reaches the session only in
        /// _onSave.
        /// </summary>
        private List<FilterItem> filterList = new List<FilterItem>();
        /// <summary>
        /// Routes of the current city that have non-empty Data, one row each; _onSave uses it to
        /// tell shown routes from all others.
        /// </summary>
        private List<FilterItem> filteredList = new List<FilterItem>();
        /// <summary>
        /// Every inflated row, kept so _resetFilter can turn all switches on.
        /// </summary>
        private List<View> buttonsList = new List<View>();
        /// <summary>
        /// Read directly in OnCreateView, so it must be set before the dialog is shown.
        /// </summary>
        public AppSessionData SessionData { get; set; }

        public FiltersDialog()
            : base()
        {
            SetStyle(Resource.Style.FullscreenDialog, Android.Resource.Style.Theme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.map_filters, container, false);
            view.FindViewById<TextView>(Resource.Id.Title).Text = TranslationManager.GetTranslation("mapfilters-mapview", "MAP VIEW");
            _planButton = view.FindViewById<Button>(Resource.Id.PlanButton);
            _planButton.Text = TranslationManager.GetTranslation("mapfilters-map", "MAP");
            _satelliteButton = view.FindViewById<Button>(Resource.Id.SatelliteButton);
            _satelliteButton.Text = TranslationManager.GetTranslation("mapfilters-satellite", "SATELLITE");

            // MapType 1 selects the plan button; any other value, for example 2, selects the
            // satellite button.
            if (SessionData.MapType == 1)
            {
                _satelliteButton.Selected = false;
                _planButton.Selected = true;
            }
            else
            {
                _satelliteButton.Selected = true;
                _planButton.Selected = false;
            }

            // Both buttons share one handler, which tells them apart by sender.
            _planButton.Click += _onPlanStyleClick;
            _satelliteButton.Click += _onPlanStyleClick;

            LinearLayout _listOfItems = view.FindViewById<LinearLayout>(Resource.Id.List);
            // Route Data serves both as the row label and as the key matched against
            // FilterItem.Data, so routes with empty or null Data are left out.
            filteredList = SessionData.TrailList.Where(f => f.Data != string.Empty && f.Data!= null && f.Type == SpotType.Route && f.IdCity == SessionData.CURRENT_CITY.Id).ToList();
            // When the current city has no such route, the whole routes section, title included,
            // is skipped.
            if (filteredList.Count > 0)
            {
                var routesTitle = inflater.Inflate(Resource.Layout.ListTitle, container, false);
                routesTitle.FindViewById<TextView>(Resource.Id.Title).Text = TranslationManager.GetTranslation("mapfilters-displayroute", "DISPLAY ROUTES");
                _listOfItems.AddView(routesTitle);
                List<SpotButton> routeButtons = new List<SpotButton>();

                foreach (var item in filteredList)
                {
                    // All routes share Type Route, so the title is what later distinguishes one
                    // route row from another.
                    routeButtons.Add(new SpotButton{ Title = item.Data, Type = SpotType.Route });
                }

                _addButtons(routeButtons, inflater, container, view);
            }

            var spotsTitle = inflater.Inflate(Resource.Layout.ListTitle, container, false);
            spotsTitle.FindViewById<TextView>(Resource.Id.Title).Text = TranslationManager.GetTranslation("mapfilters-displayspots", "DISPLAY SPOTS");
            _listOfItems.AddView(spotsTitle);
            List<SpotButton> spotButtons = new List<SpotButton>();
            // Spot-source rows; like the category rows, each is matched to filters by Type alone.
            spotButtons.Add(new SpotButton { Title = TranslationManager.GetTranslation("mapfilters-spottype-cm", "COMMUNITY RUN SPOTS"), Type = SpotType.AddedByUsers });
            spotButtons.Add(new SpotButton { Title = TranslationManager.GetTranslation("mapfilters-spottype-official", "OFFICIAL SPOTS"), Type = SpotType.ApprouvedByCybebex });
            spotButtons.Add(new SpotButton { Title = TranslationManager.GetTranslation("mapfilters-spottype-own", "YOUR SPOTS"), Type = SpotType.IHavedAdded });
            spotButtons.Add(new SpotButton { Title = UTranslations.GetSpotTypeTitle(SpotType.CybebexRetailer), Type = SpotType.CybebexRetailer});

            _addButtons(spotButtons, inflater, container, view);


            var typesTitle = inflater.Inflate(Resource.Layout.ListTitle, container, false);
            typesTitle.FindViewById<TextView>(Resource.Id.Title).Text = TranslationManager.GetTranslation("mapfilters-spotstype", "SPOTS TYPE");
            _listOfItems.AddView(typesTitle);
            List<SpotButton> typeButtons = new List<SpotButton>();
            typeButtons.Add(new SpotButton { Title = UTranslations.GetSpotTypeTitle(SpotType.Climb), Type = SpotType.Climb });
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.Descent), Type = SpotType.Descent});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.Direction), Type = SpotType.Direction});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.HiddenPath), Type = SpotType.HiddenPath});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.HistoricSite), Type = SpotType.HistoricSite});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.NaturalPath), Type = SpotType.NaturalPath});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.Park), Type = SpotType.Park});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.PavedStreet), Type = SpotType.PavedStreet});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.PointOfView), Type = SpotType.PointOfView});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.SecretSpot), Type = SpotType.SecretSpot});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.Stairs), Type = SpotType.Stairs});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.WaterPoint), Type = SpotType.WaterPoint});
            typeButtons.Add(new SpotButton{ Title = UTranslations.GetSpotTypeTitle (SpotType.Other), Type = SpotType.Other});

            _addButtons(typeButtons, inflater, container, view);

            // The reset row is appended after all sections, so it stays at the end of the list.
            var resetLayout = inflater.Inflate(Resource.Layout.resetPreloaderItem, container, false);
            resetLayout.FindViewById<Button>(Resource.Id.Reset).Text = TranslationManager.GetTranslation("mapfilters-reset", "RESET");
            resetLayout.FindViewById<Button>(Resource.Id.Reset).Click += _resetFilter;
            _listOfItems.AddView(resetLayout);

			_abortButton = view.FindViewById<ImageButton>(Resource.Id.AbortButton);
			_saveButton = view.FindViewById<ImageButton>(Resource.Id.ValidateButton);
			_saveButton.Click += _onSave;
			_abortButton.Click += _onAbort;
            return view;
		}

        public override void OnStart()
        {
            base.OnStart();
            // A transparent window background lets the layout's own backgrounds show instead of
            // the theme's.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
        }

        /// <summary>
        /// Writes MapType immediately rather than on save, so the style change persists even if the
        /// dialog is then aborted. The tapped button ends selected with black text and the other
        /// ends unselected with white text.
        /// </summary>
        private void _onPlanStyleClick(object sender, EventArgs e)
        {
            _planButton.Selected = false;
            _satelliteButton.Selected = false;
            _satelliteButton.SetTextColor(Color.White);
            _planButton.SetTextColor(Color.White);
            if (sender == _planButton)
            {
                SessionData.MapType = 1;
            }
            else
            {
                SessionData.MapType = 2;
            }
            ((Button)sender).Selected = true;
            ((Button)sender).SetTextColor(Color.Black);
        }

        /// <summary>
        /// Appends one row per SpotButton to the List layout. Because pos restarts at 0 on each
        /// call, every section starts with the alternate shade: rows 0, 2, 4 get blacklistitemalt
        /// and rows 1, 3 get blacklistitem.
        /// </summary>
        private void _addButtons(List<SpotButton> List, LayoutInflater inflater, ViewGroup container, View v)
        {
            int pos = 0;
            LinearLayout _listOfItems = v.FindViewById<LinearLayout>(Resource.Id.List);
            foreach (var btn in List)
            {
                var pres = inflater.Inflate(Resource.Layout.preloaderItem, container, false);
                pres.SetBackgroundResource(pos % 2 == 0 ? Resource.Color.blacklistitemalt : Resource.Color.blacklistitem);
                pres.FindViewById<ImageView>(Resource.Id.Picto).SetImageDrawable(Resources.GetDrawable(_getPicto(btn.Type)));
				pres.FindViewById<TextView>(Resource.Id.Text).Text = btn.Title;
                // The switch's Tag carries the SpotButton so _onCheckedChanged can recover the
                // row; SpotButton derives from Java.Lang.Object so it can be stored there.
                pres.FindViewById<Android.Widget.Switch>(Resource.Id.Switch).Tag = btn;
                // These view references are kept so the handler can dim or restore the row later.
                btn.ImageView = pres.FindViewById<ImageView>(Resource.Id.Picto);
                btn.TextView = pres.FindViewById<TextView>(Resource.Id.Text);

                var idx = -1;
                // A non-route row is active when any session filter has its Type; a route row is
                // active only when a filter's Data equals its title.
                if (btn.Type != SpotType.Route)
                {
                    idx = SessionData.FilterList.FindIndex(delegate(FilterItem filter)
                    {
                        return filter.Type == btn.Type;
                    });
                }
                else
                {
                    idx = SessionData.FilterList.FindIndex(delegate(FilterItem filter)
                    {
                        return filter.Data == btn.Title;
                    });
                }
                // An active row adds a FilterItem to filterList with the title as Data; non-route
                // lookups compare Type only, so their Data is never used for matching.
                if (idx >= 0)
                {
                    pres.FindViewById<Android.Widget.Switch>(Resource.Id.Switch).Checked = true;
                    filterList.Add(new FilterItem { Type = btn.Type, Data = btn.Title});
                }
                else
                {
                    pres.FindViewById<Android.Widget.Switch>(Resource.Id.Switch).Checked = false;
                }
                // The handler is attached after Checked is set, so the initial state does not fire
                // it.
                pres.FindViewById<Android.Widget.Switch>(Resource.Id.Switch).CheckedChange += _onCheckedChanged;


                // Inactive rows are drawn at half opacity and active rows at full opacity.
                btn.TextView.Alpha = idx >= 0 ? 1.0F : 0.5F;
                btn.ImageView.Alpha = idx >= 0 ? 1.0F : 0.5F;
                _listOfItems.AddView(pres);
                buttonsList.Add(pres);
                pos++;
            }
        }


        /// <summary>
        /// Builds a drawable name from "filter_" plus a suffix; several types share a suffix, for
        /// example Direction, Other and any unlisted type all map to filter_other, and Park maps to
        /// filter_trees.
        /// </summary>
        private int _getPicto(SpotType type)
        {
            string prefix = "filter_";
            switch (type)
            {
                case SpotType.Climb:
                    prefix += "ascent";
                    break;
                case SpotType.Descent:
                    prefix += "descent";
                    break;
                case SpotType.Direction:
                    prefix += "other";
                    break;
                case SpotType.HiddenPath:
                    prefix += "secret";
                    break;
                case SpotType.HistoricSite:
                    prefix += "historic";
                    break;
                case SpotType.NaturalPath:
                    prefix += "nature";
                    break;
                case SpotType.PavedStreet:
                    prefix += "paved";
                    break;
                case SpotType.PointOfView:
                    prefix += "pov";
                    break;
                case SpotType.CybebexRetailer:
                    prefix += "retailer";
                    break;
                case SpotType.SecretSpot:
                    prefix += "secret";
                    break;
                case SpotType.Stairs:
                    prefix += "stairs";
                    break;
                case SpotType.WaterPoint:
                    prefix += "water";
                    break;
                case SpotType.Park:
                    prefix += "trees";
                    break;
                case SpotType.Other:
                    prefix += "other";
                    break;
                case SpotType.Route:
                    prefix += "route";
                    break;
                case SpotType.IHavedAdded:
                    prefix += "own";
                    break;
                case SpotType.ApprouvedByCybebex:
                    prefix += "official";
                    break;
                case SpotType.AddedByUsers:
                    prefix += "cm";
                    break;
                default:
                    prefix += "other";
                    break;
            }
            // GetIdentifier looks the name up as a drawable in the given package and returns 0
            // when no such resource exists.
            return Resources.GetIdentifier(prefix, "drawable", "com.lanrelor.welvolor");
        }

        /// <summary>
        /// Checking adds a FilterItem whose Data is the title for routes and empty for other types.
        /// Unchecking removes the first match, found by Type for spots and by Data for routes, so
        /// if duplicates exist one entry remains. The row is dimmed even when no match is found.
        /// </summary>
        private void _onCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var data = (SpotButton)((Android.Widget.Switch)sender).Tag;
            if (e.IsChecked == true)
            {
                filterList.Add(new FilterItem { Type = data.Type, Data = data.Type == SpotType.Route? data.Title : string.Empty});
                data.TextView.Alpha = 1.0F;
                data.ImageView.Alpha = 1.0F;
            }
            else
            {
                var idx = -1;
                if (data.Type != SpotType.Route)
                {
                    idx = filterList.FindIndex(delegate(FilterItem filter)
                    {
                        return filter.Type == data.Type;
                    });
                }
                else
                {
                    idx = filterList.FindIndex(delegate(FilterItem filter)
                    {
                        return filter.Data == data.Title;
                    });
                }
                if (idx != -1)
                {
                    filterList.RemoveAt(idx);
                }
                data.TextView.Alpha = 0.5F;
                data.ImageView.Alpha = 0.5F;
            }
        }

        private void _resetFilter(object sender, EventArgs e)
        {
            // These session changes apply at once, not on save, so they remain even if the dialog
            // is then aborted.
            SessionData.ResetFilters();
            SessionData.FilterList.AddRange(SessionData.TrailList); // the routes are filters too
            filteredList = SessionData.TrailList.Where(f => f.Data != string.Empty && f.Data != null && f.Type == SpotType.Route && f.IdCity == SessionData.CURRENT_CITY.Id).ToList();
            // CheckedChange fires only for switches that go from off to on, and each of those adds
            // one item to filterList; switches already on add nothing.
            foreach (var item in buttonsList)
            {
                item.FindViewById<Android.Widget.Switch>(Resource.Id.Switch).Checked = true;
            }
        }

        private void _onAbort(object sender, EventArgs e)
        {
            // Leaves SessionData.Filters untouched, but a map style picked earlier has already
            // been saved.
            Dismiss();
        }

        private void _onSave(object sender, EventArgs e)
        {
			// Example: filterList holds Climb and route "A", and FilterList holds routes "A"
			// (shown here) and "B" (not shown). The session copy of "A" is skipped because
			// filteredList contains it, so Filters becomes Climb, A, B.
			SessionData.Filters = filterList.Concat(SessionData.FilterList.Where(f => f.Type == SpotType.Route && !filteredList.Exists(t => t.Data == f.Data))).ToList(); // keep the routes this dialog does not show
            Dismiss();
        }
	}

    /// <summary>
    /// Describes one switch row: its label, the type it filters and the views whose opacity
    /// reflects its state.
    /// </summary>
    public class SpotButton : Java.Lang.Object
    {
        public string Title { get; set; }
        public SpotType Type { get; set; }
        public ImageView ImageView { get; set; }
        public TextView TextView { get; set; }
    }

    /// <summary>
    /// One map filter: Type for spot categories, Data as the route key, and IdCity, which is used
    /// to keep only routes of the current city.
    /// </summary>
    public class FilterItem : Java.Lang.Object
    { 
        public string Data { get; set; }
        public SpotType Type { get; set; }
        public int IdCity { get; set; }
    }
}
