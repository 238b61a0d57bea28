// Stand-in for the Plugin.DeviceInfo package: CrossDeviceInfo.Current describes this machine as the
// Android phone the app runs on. Id is a number made once and kept in the file "device-id" of the
// data folder (see DataFolder.cs), so it stays the same across runs (the app also reads it with
// Convert.ToInt32).
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Android }

    public enum Idiom { Phone, Tablet }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation
    {
        static readonly object gate = new object();
        string id;

        public string Id
        {
            get
            {
                lock (gate)
                {
                    if (id != null) return id;
                    string file = Path.Combine(DataFolder.Path, "device-id");
                    if (File.Exists(file) && int.TryParse(File.ReadAllText(file).Trim(), out int kept))
                        return id = kept.ToString();
                    id = new Random().Next(100000000, int.MaxValue).ToString();
                    File.WriteAllText(file, id);
                    return id;
                }
            }
        }

        public string Model => Environment.MachineName;

        public Platform Platform => Platform.Android;

        public string Version => Environment.OSVersion.Version.ToString();

        public Idiom Idiom => Idiom.Phone;
    }
}
