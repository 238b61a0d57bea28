// Stand-in for the Plugin.Settings package (Xam.Plugins.Settings): CrossSettings.Current keeps
// typed values (string, int, bool) by key in the file "settings.txt" of the data folder (see
// DataFolder.cs), so they survive a restart.
using System;
using System.Globalization;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// This keeps only the string, int and bool overloads, and no member takes the optional file
    /// name argument. The Xam.Plugins.Settings interface also takes that argument, has Contains,
    /// and has overloads for further types such as long, double, decimal, Guid and DateTime.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, bool value);
        void Remove(string key);
        void Clear();
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    public class SettingsImplementation : ISettings
    {
        readonly KeyValueFile store = new KeyValueFile("settings.txt");

        public string GetValueOrDefault(string key, string defaultValue) => store.Get(Check(key)) ?? defaultValue;

        public int GetValueOrDefault(string key, int defaultValue) =>
            int.TryParse(store.Get(Check(key)), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            bool.TryParse(store.Get(Check(key)), out var v) ? v : defaultValue;

        /// <summary>Keeps the value (a null string removes the key).</summary>
        public bool AddOrUpdateValue(string key, string value)
        {
            if (value == null) store.Remove(Check(key));
            else store.Set(Check(key), value);
            return true;
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            store.Set(Check(key), value.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            store.Set(Check(key), value.ToString());
            return true;
        }

        public void Remove(string key) => store.Remove(Check(key));

        public void Clear() => store.Clear();

        static string Check(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentNullException(nameof(key));
            return key;
        }
    }
}
