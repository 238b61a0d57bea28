// Stand-in for the Xamarin.Forms.GoogleMaps NuGet package (not served here): the values the app
// builds for the map: Position, Distance, MapSpan, the camera update, pins with their icon,
// polygons.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Plain map values: Position holds a latitude and longitude, Distance keeps meters (miles are
    /// converted at 1609.344 per mile), and MapSpan.FromCenterAndRadius turns a center and a
    /// Distance into degree spans. Its longitude span is the latitude span divided by the cosine of
    /// the center's latitude, with that cosine kept at 1e-6 or more so a pole gives no division by
    /// zero.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => FormattableString.Invariant($"{Latitude}, {Longitude}");
    }

    public struct Distance
    {
        const double MetersPerMile = 1609.344;

        public Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }

    public sealed class MapSpan
    {
        const double EarthRadiusMeters = 6371000;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        /// <summary>The span that shows a circle of <paramref name="radius"/> around <paramref name="center"/>.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Meters / (EarthRadiusMeters * Math.PI / 180);
            var longitudeDegrees = latitudeDegrees / Math.Max(Math.Cos(center.Latitude * Math.PI / 180), 1e-6);
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }

    /// <summary>Where the camera looks and how close (Google zoom level).</summary>
    public sealed class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        public Position Position { get; }
        public double Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate(position, zoom);
    }

    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName) => BundleName = bundleName;

        /// <summary>The image file of the app's bundle that the pin shows.</summary>
        public string BundleName { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }

    public enum PinType
    {
        Generic,
        Place,
    }

    public class Pin
    {
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
        public PinType Type { get; set; }
        public BitmapDescriptor Icon { get; set; }
        public bool IsVisible { get; set; } = true;
    }

    public class Polygon
    {
        public IList<Position> Positions { get; } = new List<Position>();
        public Color StrokeColor { get; set; } = Color.Default;
        public Color FillColor { get; set; } = Color.Default;
    }
}
