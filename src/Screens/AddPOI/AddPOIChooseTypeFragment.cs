/*
 * Shows the first add-spot step, where nine toggle buttons, one per spot type, act as a single
 * choice. Clicking one records the matching SpotType in AddPOIActivity.TheNewSpot and navigates
 * straight to the photo step. A button's position in _buttons is the key that getTypeId maps to a
 * type, so the order of the Add calls and the switch must stay in step.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Cybebex.Utils;
using Cybebex.Screens;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Tools;

namespace Cybebex.Screens.AddPOI {
	public class AddPOIChooseTypeFragment : ACybebexScreen
	{
		private List<ToggleButton> _buttons;
		
		public AddPOIChooseTypeFragment(){
			
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var v = inflater.Inflate(Resource.Layout.screen_add_poi_type, null, false);
			
			v.FindViewById <TextView>(Resource.Id.titleText).Text = TranslationManager.GetTranslation("addspot-choose-type", "CHOOSE YOUR TYPE");
			v.FindViewById <TextView>(Resource.Id.stepText).Text = TranslationManager.GetTranslation("addspot-step", "STEP") + " 1/5"; 
			
			_buttons = new List<ToggleButton>();
			
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.lieu_insolite));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.passage_scenic));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.associations));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.enseignes));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.publi_art));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.graffiti));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.scitaclothon));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.my_spot));
			_buttons.Add(v.FindViewById<ToggleButton>(Resource.Id.bench));
			
			// The label is the same in both toggle states; IndexOf gives the button's list
			// position for the type lookup.
			foreach(var b in _buttons){
				b.Checked = false;
				b.TextOn = UTranslations.GetSpotTypeTitle(getTypeId(_buttons.IndexOf(b))); 
				b.TextOff = UTranslations.GetSpotTypeTitle(getTypeId(_buttons.IndexOf(b)));
				b.Text = UTranslations.GetSpotTypeTitle(getTypeId(_buttons.IndexOf(b)));
				b.Click += _onButtonClick;
			}
			
			FontManager.applyFonts(v);
			
			return v;
		}
		
		/// <summary>
		/// Unchecks every button before checking the clicked one, so only one stays checked even
		/// though each toggles on its own.
		/// </summary>
		private void _onButtonClick (object sender, EventArgs e){
			var button = (ToggleButton)sender;
			
			foreach(ToggleButton b in _buttons){
				b.Checked = false;
			}
			
			button.Checked = true;

			AddPOIActivity.TheNewSpot.Type = getTypeId(_buttons.IndexOf (button));
			
			Navigator.SetURL("*/add_poi/choose_photo", false);
		}
		
		/// <summary>
		/// Maps a list position to a SpotType value, e.g. position 8 gives 14 and position 0 gives
		/// 4. Any position outside 0–8, including -1 from a failed IndexOf, falls back to 1.
		/// </summary>
		private SpotType getTypeId(int idButton){
			int idType = 1;
			switch(idButton){
				case 0 : idType = 4;
						 break;
				case 1 : idType = 7;
						 break;
				case 2 : idType = 1;
						 break;
				case 3 : idType = 2;
						 break;
				case 4 : idType = 5;
						 break;
				case 5 : idType = 3;
						 break;
				case 6 : idType = 10;
						 break;
				case 7 : idType = 9;
						 break;
				case 8 : idType = 14;
						 break;
			}
			
			return (SpotType)idType;
		} 
		
		public override void OnHiddenChanged (bool hidden)
		{
			base.OnHiddenChanged (hidden);
			
		}
		
		/// <summary>
		/// Detaches the click handler from each button before clearing and dropping the list.
		/// </summary>
		public override void OnDestroy (){
			base.OnDestroy ();
			if(_buttons != null){
				foreach(ToggleButton b in _buttons){
					b.Click -= _onButtonClick;
				}
				_buttons.Clear();
				_buttons = null;
			}
		}
	}
}
