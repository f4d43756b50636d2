/*
 * Turns route and spot coordinates into text separated by semicolons and pipes.
 */
using Cybebex.BL;
using Cybebex.SAL.Responses;

namespace Cybebex.Utils
{
    class NavigatorUtils
    {
        public NavigatorUtils() { }

        /// <summary>
        /// Produces lat;lng pairs joined by a pipe, for example 1;2|3;4. Returns an empty string
        /// when Itinerary is null or empty.
        /// </summary>
        public static string TrailToString(TrailData data)
        {
            string gStr = string.Empty ;

            if(data.Itinerary != null)
            data.Itinerary.ForEach(gps =>
                {
                    if (gStr != string.Empty)
                        gStr += "|";
                    gStr = gStr + gps.Latitude + ";" + gps.Longitude;
                } );

            return gStr;
        }

        public static string SpotToString(Spot data)
        {
            return data.lat + ";" + data.lng;
        }
      
    }
}
