/*
 * Builds the option lists behind form spinners and turns them into display-string lists. Init
 * fills the shared static SpinnerItem lists: heights and weights converted through UUnits into the
 * local unit system, languages from the loaded config's translation timestamps, US states plus the
 * District of Columbia, and translated shoe and clothing sizes. Each adapter method then copies
 * one list's labels in order and appends a translated title as the final entry, so index i of an
 * adapter list matches item i of its source list. Init must run before the adapters, and the
 * config must already be loaded for any languages to appear.
 */
using Android.Widget;
using Cybebex.BL;
using Cybebex.Constants;
using Cybebex.SAL.Responses;
using Cybebex.Tools;
using System.Collections.Generic;

namespace Cybebex
{
    class FormUtils
    {
        /// <summary>
        /// Shared static lists. They start empty, are filled by Init, and every caller sees the
        /// same instances.
        /// </summary>
        public static List<SpinnerItem> StatesList = new List<SpinnerItem>();
        public static List<SpinnerItem> ShoesSizes = new List<SpinnerItem>();
        public static List<SpinnerItem> Sizes = new List<SpinnerItem>();
        public static List<SpinnerItem> BodySizes = new List<SpinnerItem>();
        public static List<SpinnerItem> BodyWeight = new List<SpinnerItem>();
        public static List<SpinnerItem> LanguageList = new List<SpinnerItem>();

        public FormUtils() { }
        /// <summary>
        /// One spinner choice: Label is what the user sees, and Value is the code or raw number
        /// kept for it.
        /// </summary>
        public class SpinnerItem
        {
            public string Label { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// BodySizes is the only list recreated here. The others are appended to, so a second call
        /// to Init adds their items again.
        /// </summary>
        public static void Init()
        {

            BodySizes = new List<SpinnerItem>();
            // Steps from 0.80 up to 2.49 in hundredths, giving 170 entries. Rounding each step to
            // two decimals stops float error from building up, so the values stay 0.80, 0.81 and
            // so on instead of drifting.
            for (float i = 0.80f; i < 2.50f; i = (float)System.Math.Round(i + 0.01f, 2))
            {
                UnitValue size = UUnits.GetValueInLocalSystem(i, UnitType.Size);
                // Value keeps the raw number as text, formatted by float.ToString in the current
                // culture. Label shows only the converted number, without its unit.
                BodySizes.Add(new FormUtils.SpinnerItem { Value = i.ToString(), Label = size.Value.ToString() });
            }

            // Runs 40000, 41000 and so on up to 179000, giving 140 entries, because the upper
            // bound is excluded.
            for (int i = 40000; i < 180000; i += 1000)
            {
                UnitValue weight = UUnits.GetValueInLocalSystem(i, UnitType.Weight);
                // Unlike the heights, the weight label includes the unit: the converted number, a
                // space, then weight.Unit.
                BodyWeight.Add(new FormUtils.SpinnerItem { Value = i.ToString(), Label = weight.Value + " " + weight.Unit });
            }

            // With no config, or a config with no translation list, LanguageList is left as it
            // was.
            ConfigResponse conf = WelvoLorEngine.Instance.ConfigManager.ConfigResponse;

            if (conf != null)
            {
                if (conf.timestamps.translations != null)
                {
                    foreach (TranslationTimestamp tws in conf.timestamps.translations)
                    {
                        LanguageList.Add(new SpinnerItem { Value = tws.Code, Label = tws.Name });
                    }
                }
            }

            // Value is the two-letter postal code and Label the full name, giving 51 entries in
            // alphabetical order.
            StatesList.Add(new FormUtils.SpinnerItem { Value = "AL", Label = "Alabama" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "AK", Label = "Alaska" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "AZ", Label = "Arizona" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "AR", Label = "Arkansas" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "CA", Label = "California" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "CO", Label = "Colorado" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "CT", Label = "Connecticut" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "DE", Label = "Delaware" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "DC", Label = "District of Columbia" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "FL", Label = "Florida" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "GA", Label = "Georgia" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "HI", Label = "Hawaii" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "ID", Label = "Idaho" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "IL", Label = "Illinois" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "IN", Label = "Indiana" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "IA", Label = "Iowa" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "KS", Label = "Kansas" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "KY", Label = "Kentucky" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "LA", Label = "Louisiana" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "ME", Label = "Maine" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MD", Label = "Maryland" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MA", Label = "Massachusetts" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MI", Label = "Michigan" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MN", Label = "Minnesota" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MS", Label = "Mississippi" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MO", Label = "Missouri" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "MT", Label = "Montana" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NE", Label = "Nebraska" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NV", Label = "Nevada" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NH", Label = "New Hampshire" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NJ", Label = "New Jersey" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NM", Label = "New Mexico" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NY", Label = "New York" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "NC", Label = "North Carolina" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "ND", Label = "North Dakota" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "OH", Label = "Ohio" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "OK", Label = "Oklahoma" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "OR", Label = "Oregon" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "PA", Label = "Pennsylvania" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "RI", Label = "Rhode Island" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "SC", Label = "South Carolina" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "SD", Label = "South Dakota" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "TN", Label = "Tennessee" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "TX", Label = "Texas" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "UT", Label = "Utah" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "VT", Label = "Vermont" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "VA", Label = "Virginia" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "WA", Label = "Washington" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "WV", Label = "West Virginia" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "WI", Label = "Wisconsin" });
            StatesList.Add(new FormUtils.SpinnerItem { Value = "WY", Label = "Wyoming" });

            // Builds 21 entries for 0 through 20. Value is the index, and Label is looked up under
            // the key shoe-size-N, with that same key also passed as the second argument.
            for (int i = 0; i <= 20; i++)
                ShoesSizes.Add(new SpinnerItem { Label = TranslationManager.GetTranslation("shoe-size-" + i, "shoe-size-" + i), Value = i.ToString() });

            // Five entries for 0 through 4, labelled from the size-N keys in the same way.
            for (int i = 0; i <= 4; i++)
                Sizes.Add(new SpinnerItem { Label = TranslationManager.GetTranslation("size-" + i, "size-" + i), Value = i.ToString() });

        }

        /// <summary>
        /// Returns the state names followed by a translated title, so 51 states yield 52 strings
        /// and the title sits at index 51.
        /// </summary>
        public static List<string> StatesAdapter()
        {
            List<string> states = new List<string>(); ;
            foreach (FormUtils.SpinnerItem state in FormUtils.StatesList)
            {
                states.Add(state.Label);
            }

            states.Add(TranslationManager.GetTranslation("registration-states", "States"));
            return states;
        }
        /// <summary>
        /// Same shape as StatesAdapter: the shoe labels first, then the translated title last.
        /// </summary>
        public static List<string> ShoesAdapter()
        {
            List<string> shoes = new List<string>();
            foreach (FormUtils.SpinnerItem shoe in FormUtils.ShoesSizes)
            {
                shoes.Add(shoe.Label);
            }
            
            shoes.Add(TranslationManager.GetTranslation("communityruns-size-popin-shoe", "Shoe Size"));
            return shoes;
        }

        public static List<string> SizeAdapter()
        {
            List<string> sizes = new List<string>();
            foreach (FormUtils.SpinnerItem size in FormUtils.Sizes)
            {
                sizes.Add(size.Label);
            }
            
            sizes.Add(TranslationManager.GetTranslation("communityruns-size-popin-size", "Size"));
            return sizes;
        }

        /// <summary>
        /// Height labels carry no unit, as built in Init, and are followed by the translated title.
        /// </summary>
        public static List<string> BodySizeAdapter()
        {
            List<string> bsizes = new List<string>();
            foreach (FormUtils.SpinnerItem bsize in FormUtils.BodySizes)
            {
                bsizes.Add(bsize.Label);
            }
            bsizes.Add(TranslationManager.GetTranslation("settings-height", "HEIGHT"));
            return bsizes;
        }
        public static List<string> BodyWeightAdapter()
        {
            List<string> bweight = new List<string>();
            foreach (FormUtils.SpinnerItem bw in FormUtils.BodyWeight)
            {
                bweight.Add(bw.Label);
            }
            bweight.Add(TranslationManager.GetTranslation("settings-weight", "WEIGHT"));
            return bweight;
        }
        /// <summary>
        /// Each entry joins the language name and code with a colon, as Name:Code, so the code can
        /// be read back from the text after the colon. The translated title is appended last.
        /// </summary>
        public static List<string> LanguageListAdapter()
        {
            List<string> langs = new List<string>();
            foreach (FormUtils.SpinnerItem lang in FormUtils.LanguageList)
            {
                langs.Add(lang.Label + ":" + lang.Value);
            }
            langs.Add(TranslationManager.GetTranslation("settings-language", "Language"));
            return langs;
        }
    }
}
