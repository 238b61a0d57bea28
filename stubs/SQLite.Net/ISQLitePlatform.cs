// Stand-in for SQLite.Net-PCL's SQLite.Net.Interop.ISQLitePlatform, the platform object that
// Services/IConfig hands to SQLiteConnection. Here sqlite-net-pcl loads the native SQLite library
// itself, so the platform carries nothing; SQLitePlatformGeneric is the one a head hands in.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }

    public class SQLitePlatformGeneric : ISQLitePlatform
    {
    }
}
