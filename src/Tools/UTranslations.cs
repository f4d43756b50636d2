/*
 * Turns a spot type into a display title. It picks a translation code and an English fallback,
 * then asks TranslationManager for the translation.
 */
using Cybebex.BL;
using Cybebex.BL.Constants;

namespace Cybebex.Tools
{
	public class UTranslations
	{
		public UTranslations ()
		{
		}
		
		public static string GetSpotTypeTitle(SpotType type) {
			// Both strings are declared without values. Every switch branch, the default included,
			// assigns both, which definite assignment requires before the final return uses them.
			string translationCode, defaultTranslation;
			
			// Each case sets the code and the fallback together, because the lookup after the
			// switch needs the pair.
			switch(type) {
				case SpotType.Climb:
					translationCode = "spot-climb";
					defaultTranslation = "Climb";
					break;
				
				case SpotType.Descent:
	    			defaultTranslation = "Descent";
					translationCode = "spot-descent";
	    			break;
				
				case SpotType.HiddenPath:
	    			defaultTranslation = "Hidden path";
					translationCode = "spot-hiddenpath";
	    			break;
				
				case SpotType.HistoricSite:
	    			defaultTranslation = "Historic site";
					translationCode = "spot-historicsite";
	    			break;
				
				case SpotType.NaturalPath:
	    			defaultTranslation = "Natural path";
					translationCode = "spot-naturalpath";
	    			break;
				
				// Other gives the same code and fallback as the default branch.
				case SpotType.Other:
	    			defaultTranslation = "Other";
					translationCode = "spot-other";
	    			break;
				
				case SpotType.PavedStreet:
	    			defaultTranslation = "Paved street";
					translationCode = "spot-pavedstreet";
	    			break;
				
				// PointOfView uses the short code "spot-pov" instead of a code built from the full
				// name.
				case SpotType.PointOfView:
	    			defaultTranslation = "Point of view";
					translationCode = "spot-pov";
	    			break;
				
				case SpotType.CybebexRetailer:
	    			defaultTranslation = "Cybebex Retailer";
					translationCode = "spot-cybebexretailer";
	    			break;

				case SpotType.SecretSpot:
	    			defaultTranslation = "Secret spot";
					translationCode = "spot-secretspot";
	    			break;
				
				case SpotType.Stairs:
	    			defaultTranslation = "Stairs";
					translationCode = "spot-stairs";
	    			break;
				
				case SpotType.WaterPoint:
	    			defaultTranslation = "Water point";
					translationCode = "spot-waterpoint";
	    			break;
				
				case SpotType.Park:
	    			defaultTranslation = "Park";
					translationCode = "spot-park";
	    			break;
				
				// Any SpotType value without its own case, including an integer cast to the enum
				// that matches no member, falls back to "spot-other" and "Other".
				default:
			    	defaultTranslation = "Other";
					translationCode = "spot-other";
			    	break;
			}
			
			// get our translation from the code and default value
			return TranslationManager.GetTranslation (translationCode, defaultTranslation);
		}
	}
}
