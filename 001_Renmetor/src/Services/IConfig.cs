/*
 * Exposes the database directory and the SQLite platform, both read-only to callers.
 */
using SQLite.Net.Interop;

namespace Renmetor.Services
{
    public interface IConfig
    {
        string DirectorioDb { get; }
        ISQLitePlatform Plataforma { get; }
    }
}
