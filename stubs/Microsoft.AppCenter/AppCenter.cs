// Stand-in for the Microsoft.AppCenter package's AppCenter class: Start records that the SDK was
// started (and with which services); GetInstallIdAsync gives a Guid that is kept in the data folder
// (RENMETOR_DATA, else LocalApplicationData/Renmetor), so it stays the same across runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly object Gate = new object();
        static Guid? installId;

        public static bool Started { get; private set; }
        public static string AppSecret { get; private set; }
        public static List<Type> StartedServices { get; } = new List<Type>();

        /// <summary>
        /// Start only records the secret and the services here, and nothing is sent, unlike the
        /// real SDK, which starts each service and talks to the App Center backend.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (Gate)
            {
                AppSecret = appSecret;
                foreach (var s in services ?? new Type[0])
                    if (!StartedServices.Contains(s)) StartedServices.Add(s);
                Started = true;
            }
        }

        public static Task<Guid?> GetInstallIdAsync()
        {
            lock (Gate)
            {
                if (installId == null)
                {
                    string file = Path.Combine(DataFolder(), "appcenter-install-id");
                    if (File.Exists(file) && Guid.TryParse(File.ReadAllText(file).Trim(), out var kept))
                        installId = kept;
                    else
                    {
                        installId = Guid.NewGuid();
                        File.WriteAllText(file, installId.Value.ToString());
                    }
                }
                return Task.FromResult(installId);
            }
        }

        internal static string DataFolder()
        {
            string dir = Environment.GetEnvironmentVariable("RENMETOR_DATA");
            if (string.IsNullOrWhiteSpace(dir))
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Renmetor");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
