/*
 * A Google Maps Map subclass holding a static list of PinMap items; each construction replaces
 * that shared list, so every instance sees the newest empty list.
 */
using System.Collections.Generic;
using Renmetor.ModelView;
using Xamarin.Forms.GoogleMaps;

namespace Renmetor.Controls
{
    public class CustomMap: Map
    {
        public static List<PinMap> RouteCoordinates { get; set; }

        public CustomMap()
        {
            RouteCoordinates = new List<PinMap>();
        }
    }
}
