// Stand-in for the Xamarin.FFImageLoading.Forms NuGet package (not served here): the app imports
// FFImageLoading.Forms.Platform, where the platform renderer of CachedImage lives; a head calls
// its Init(). No renderer runs on this machine, so Init only records that it was called.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static bool Initialized { get; private set; }

        public static void Init() => Initialized = true;
    }
}
