// Stand-in for the Xamarin.FFImageLoading NuGet package (not served here), namespaces FFImageLoading,
// FFImageLoading.Cache and FFImageLoading.Work that the app imports: the image service's cache, as
// far as CachedImage.InvalidateCache reaches it, the cache kinds, and the transformation interface.
// Nothing is downloaded here, so the cache only records which keys were invalidated.
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>Keys of the images whose cached copies were dropped, in order.</summary>
        public List<string> InvalidatedKeys { get; } = new List<string>();

        public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false)
        {
            lock (InvalidatedKeys)
                InvalidatedKeys.Add(key);
            return Task.CompletedTask;
        }

        internal static string KeyOf(ImageSource source)
        {
            switch (source)
            {
                case UriImageSource uri: return uri.Uri?.ToString();
                case FileImageSource file: return file.File;
                default: return source?.ToString();
            }
        }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A transformation applied to a loaded image; Key identifies it in the cache.</summary>
    public interface ITransformation
    {
        string Key { get; }
    }
}
