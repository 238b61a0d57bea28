/*
 * Declares an asynchronous screen capture that returns the image as a byte array.
 */
using System.Threading.Tasks;

namespace Renmetor.Services
{
    public interface IScreenshotManager
    {
        Task<byte[]> CaptureAsync();
    }
}
