// Stand-in for the Plugin.Media package (camera and gallery). Nothing can be photographed here, so
// pictures are queued beforehand: CrossMedia.QueuePicture(path) puts an existing picture file in
// the queue; TakePhotoAsync takes the next one and stores a copy under the data folder's
// Pictures/<Directory>/<Name> (as the camera would); PickPhotoAsync hands back the next one as it is.
// With nothing queued both answer null, as when the user cancels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Full, Small }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public bool SaveMetaData { get; set; } = true;
        public int CompressionQuality { get; set; } = 100;
        public bool SaveToAlbum { get; set; }
    }

    public class PickMediaOptions
    {
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path, string albumPath)
        {
            Path = path;
            AlbumPath = albumPath;
        }

        public string Path { get; }
        public string AlbumPath { get; }

        /// <summary>A new stream over the picture on each call.</summary>
        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Queue<string> queued = new Queue<string>();

        public static MediaImplementation Current { get; } = new MediaImplementation();

        /// <summary>Queues a picture file for the next TakePhotoAsync or PickPhotoAsync.</summary>
        public static void QueuePicture(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("No picture to queue", path);
            lock (queued) queued.Enqueue(System.IO.Path.GetFullPath(path));
        }

        /// <summary>The pictures still queued.</summary>
        public static int QueuedPictures { get { lock (queued) return queued.Count; } }

        internal static string NextPicture()
        {
            lock (queued) return queued.Count > 0 ? queued.Dequeue() : null;
        }
    }

    public class MediaImplementation
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            string picture = CrossMedia.NextPicture();
            if (picture == null) return Task.FromResult<MediaFile>(null);

            string dir = Path.Combine(DataFolder.Path, "Pictures", options.Directory ?? "");
            Directory.CreateDirectory(dir);
            string name = string.IsNullOrEmpty(options.Name) ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name;
            string target = Path.Combine(dir, name);
            for (int i = 1; File.Exists(target); i++)
                target = Path.Combine(dir, Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
            File.Copy(picture, target);
            return Task.FromResult(new MediaFile(target, options.SaveToAlbum ? target : null));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            string picture = CrossMedia.NextPicture();
            return Task.FromResult(picture == null ? null : new MediaFile(picture, picture));
        }
    }
}
