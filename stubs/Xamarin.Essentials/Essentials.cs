// Stand-in for the Xamarin.Essentials NuGet package: the served 1.8.1 package throws
// NotImplementedInReferenceAssemblyException for every platform API on this machine, so this gives the
// members the app calls, answered from this machine.
// Environment variables:
//   RENMETOR_FIRST_LAUNCH_EVER = true|false  forces VersionTracking.IsFirstLaunchEver; otherwise it is
//       true only in the first process that asks on this machine (recorded by the file
//       <LocalApplicationData>/Renmetor/VersionTracking.first-launch).
//   RENMETOR_NETWORK_ACCESS = Internet|None|Local|ConstrainedInternet|Unknown  forces
//       Connectivity.NetworkAccess; otherwise Internet when a network interface is up, else None.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        static readonly Lazy<bool> FirstLaunchEver = new Lazy<bool>(() =>
        {
            var forced = Environment.GetEnvironmentVariable("RENMETOR_FIRST_LAUNCH_EVER");
            if (bool.TryParse(forced, out var value))
                return value;

            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Renmetor");
            var marker = Path.Combine(folder, "VersionTracking.first-launch");
            if (File.Exists(marker))
                return false;
            Directory.CreateDirectory(folder);
            File.WriteAllText(marker, DateTime.UtcNow.ToString("o"));
            return true;
        });

        /// <summary>True during the first launch of the app on this machine.</summary>
        public static bool IsFirstLaunchEver => FirstLaunchEver.Value;
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var forced = Environment.GetEnvironmentVariable("RENMETOR_NETWORK_ACCESS");
                if (Enum.TryParse(forced, true, out NetworkAccess value))
                    return value;
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
            }
        }
    }

    public class Placemark
    {
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }

    public static class Geocoding
    {
        /// <summary>No reverse geocoder is reachable from this machine, so no place is known: an empty list.</summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            if (latitude < -90 || latitude > 90)
                throw new ArgumentOutOfRangeException(nameof(latitude));
            if (longitude < -180 || longitude > 180)
                throw new ArgumentOutOfRangeException(nameof(longitude));
            return Task.FromResult(Enumerable.Empty<Placemark>());
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? string.Empty;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>This machine's product name (DMI), else its host name.</summary>
        public static string Model
        {
            get
            {
                try
                {
                    var name = File.ReadAllText("/sys/class/dmi/id/product_name").Trim();
                    if (name.Length > 0)
                        return name;
                }
                catch (Exception) { }
                return Environment.MachineName;
            }
        }

        /// <summary>The app runs here as its Android head does (see the Forms platform stand-in).</summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}
