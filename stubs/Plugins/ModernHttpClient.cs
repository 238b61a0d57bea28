// Stand-in for the modernhttpclient package: NativeMessageHandler, the platform's native HTTP stack
// on a device, is here the ordinary HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
