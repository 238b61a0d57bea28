// Stand-in for the Plugin.Connectivity package: CrossConnectivity.Current says the device is
// connected (IsConnected, settable to act offline) and IsRemoteReachable really opens a TCP
// connection to host:port within the timeout. The host may come as "x" or "scheme://x[:port][/path]";
// a port written in the host string ("http://127.0.0.1:5080", "127.0.0.1:5080") wins over the port
// argument, so a probe host pointed at a local server on another port is reached.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public bool IsConnected { get; set; } = true;

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (string.IsNullOrWhiteSpace(host)) throw new ArgumentNullException(nameof(host));
            if (!IsConnected) return false;

            string name = host.Trim();
            if (name.Contains("://"))
            {
                var uri = new Uri(name);
                name = uri.Host;
                if (!uri.IsDefaultPort && uri.Port > 0) port = uri.Port;
            }
            else
            {
                int slash = name.IndexOf('/');
                if (slash >= 0) name = name.Substring(0, slash);
                int colon = name.IndexOf(':');
                if (colon > 0 && colon == name.LastIndexOf(':') && int.TryParse(name.Substring(colon + 1), out int p))
                {
                    port = p;
                    name = name.Substring(0, colon);
                }
            }
            name = name.Trim('[', ']');

            using (var client = new TcpClient())
            {
                Task connect;
                try { connect = client.ConnectAsync(name, port); }
                catch (Exception) { return false; }
                var first = await Task.WhenAny(connect, Task.Delay(msTimeout)).ConfigureAwait(false);
                if (first != connect)
                {
                    _ = connect.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                    return false;
                }
                try
                {
                    await connect.ConfigureAwait(false);
                    return client.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
