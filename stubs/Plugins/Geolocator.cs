// Stand-in for the Plugin.Geolocator package: CrossGeolocator.Current.GetPositionAsync answers the
// position held in the settable CrossGeolocator.DevicePosition (by default a fixed point in San
// Salvador); set it to null to act as a device that can't get a fix (the call then gives null).
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position() { }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static GeolocatorImplementation Current { get; } = new GeolocatorImplementation();

        /// <summary>Where the device is: what GetPositionAsync answers (null: no fix).</summary>
        public static Position DevicePosition { get; set; } = new Position(13.6989, -89.1914);
    }

    public class GeolocatorImplementation
    {
        public bool IsGeolocationAvailable => true;
        public bool IsGeolocationEnabled => true;

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            token?.ThrowIfCancellationRequested();
            var at = CrossGeolocator.DevicePosition;
            if (at == null) return Task.FromResult<Position>(null);
            return Task.FromResult(new Position(at.Latitude, at.Longitude) { Timestamp = DateTimeOffset.Now });
        }
    }
}
