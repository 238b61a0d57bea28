// Stand-in for the Xamarin.Forms platform (the Android head's Forms.Init): the application's store
// (Application.Properties and GetUserStoreForApplication) kept in a real folder on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Forms.Internals;

namespace Stubs.Platform
{
    /// <summary>
    /// Each path is taken relative to a folder on this machine, unlike Android, which keeps the
    /// store in the app's isolated storage.
    /// </summary>
    class FolderStorage : IIsolatedStorageFile
    {
        readonly string _root;

        public FolderStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>Application.Properties, saved with DataContractSerializer in StoreFolder/PropertyStore.forms.</summary>
    public class PropertiesDeserializer : IDeserializer
    {
        const string FileName = "PropertyStore.forms";

        static string FilePath => Path.Combine(FormsStandIn.StoreFolder, FileName);

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> result = null;
            if (File.Exists(FilePath))
            {
                try
                {
                    using (var stream = File.OpenRead(FilePath))
                    using (var reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
                        result = (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(reader);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Stubs.Platform: could not read " + FilePath + ": " + e.Message);
                }
            }
            return Task.FromResult(result);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(FormsStandIn.StoreFolder);
            var tmp = FilePath + ".tmp";
            using (var stream = File.Create(tmp))
            using (var writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(writer, new Dictionary<string, object>(properties));
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            File.Move(tmp, FilePath);
            return Task.CompletedTask;
        }
    }
}
