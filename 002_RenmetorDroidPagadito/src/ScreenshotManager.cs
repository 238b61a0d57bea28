// Stand-in of the Android head's screen capture (IScreenshotManager, the QR screen's download): no
// renderer runs here and nothing is drawn, so there is no screen to capture; it gives an empty image.
using System.Threading.Tasks;
using Renmetor.Services;

namespace Renmetor.Droid
{
    public class ScreenshotManager : IScreenshotManager
    {
        public Task<byte[]> CaptureAsync() => Task.FromResult(new byte[0]);
    }
}
