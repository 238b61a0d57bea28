// Stand-in for the Xamarin.Forms.GoogleMaps NuGet package (not served here): the Geocoder the app
// asks for the address of a point and the points of an address. No geocoding service is reached
// from here, so it works with coordinates only: the address of a point is "latitude, longitude",
// and an address that is such a pair gives that point; any other address gives none.
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Forms.GoogleMaps
{
    public class Geocoder
    {
        public Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position)
        {
            var address = string.Format(CultureInfo.InvariantCulture, "{0:0.######}, {1:0.######}", position.Latitude, position.Longitude);
            return Task.FromResult<IEnumerable<string>>(new[] { address });
        }

        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
            var found = new List<Position>();
            var parts = (address ?? "").Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude)
                && latitude >= -90 && latitude <= 90 && longitude >= -180 && longitude <= 180)
                found.Add(new Position(latitude, longitude));
            return Task.FromResult<IEnumerable<Position>>(found);
        }
    }
}
