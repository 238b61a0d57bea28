// The head's IConfig: where the local database lives and the SQLite platform it runs on.
using System;
using System.IO;
using Renmetor.Services;
using SQLite.Net.Interop;

namespace Renmetor.Droid
{
    public class Config : IConfig
    {
        public string DirectorioDb
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("RENMETOR_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Renmetor");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public ISQLitePlatform Plataforma { get; } = new SQLitePlatformGeneric();
    }
}
