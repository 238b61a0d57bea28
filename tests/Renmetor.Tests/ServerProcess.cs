// Test helper: the replacement server (stubs/Server, built by .ci/run) on a free port of 127.0.0.1,
// with the app's settings pointed at it; stopped on Dispose.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Plugin.SecureStorage;

namespace Renmetor.Tests
{
    public sealed class ServerProcess : IDisposable
    {
        readonly Process process;
        public string Url { get; }

        public ServerProcess()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var root = Path.GetDirectoryName(typeof(ServerProcess).Assembly.Location);
            while (!Directory.Exists(Path.Combine(root, "stubs", "Server")))
                root = Path.GetDirectoryName(root);
            var dll = Path.Combine(root, "stubs", "Server", "bin", "Debug", "net10.0", "Server.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port {port}") { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();

            Url = $"http://127.0.0.1:{port}/";
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(200); }
            }
            Environment.SetEnvironmentVariable("RENMETOR_SERVER", Url);
        }

        /// <summary>A request as the logged-in app makes it (its token; a body goes as JSON): a GET without a body.</summary>
        public string Send(string path, string body = null)
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.Authorization] = "Bearer " + CrossSecureStorage.Current.GetValue("AthorizationToken");
                if (body == null)
                    return web.DownloadString(Url + path);
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                return web.UploadString(Url + path, body);
            }
        }

        /// <summary>What the server holds in a table.</summary>
        public List<JObject> Rows(string table) => JArray.Parse(Send("_stub/tables/" + table)).OfType<JObject>().ToList();

        /// <summary>Changes a configuration value (vw_Config code), as the back office would.</summary>
        public void Config(string code, string parameter) => Send("_stub/config?code=" + code + "&parameter=" + parameter, "");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RENMETOR_SERVER", null);
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }
    }
}
