// Stand-in for the Plugin.SecureStorage package: CrossSecureStorage.Current keeps string values by
// key in the file "securestorage.txt" of the data folder (see DataFolder.cs), so they survive a
// restart. Not encrypted: this machine has no key store.
using System;

namespace Plugin.SecureStorage
{
    public static class CrossSecureStorage
    {
        public static SecureStorageImplementation Current { get; } = new SecureStorageImplementation();
    }

    public class SecureStorageImplementation
    {
        readonly KeyValueFile store = new KeyValueFile("securestorage.txt");

        public string GetValue(string key, string defaultValue = null)
        {
            Check(key);
            return store.Get(key) ?? defaultValue;
        }

        /// <summary>Keeps the value (a null value removes the key).</summary>
        public bool SetValue(string key, string value)
        {
            Check(key);
            if (value == null) store.Remove(key);
            else store.Set(key, value);
            return true;
        }

        public bool DeleteKey(string key)
        {
            Check(key);
            return store.Remove(key);
        }

        public bool HasKey(string key)
        {
            Check(key);
            return store.Contains(key);
        }

        static void Check(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentNullException(nameof(key));
        }
    }
}
