// Stand-in for SQLite.Net-PCL's mapping attributes (SQLite.Net.Attributes) that the app's model
// classes carry. Each derives from sqlite-net-pcl's own attribute, so sqlite-net-pcl's mapping
// sees them (a primary key, an auto-increment, an ignored property).
namespace SQLite.Net.Attributes
{
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute { }

    public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute { }

    public class IgnoreAttribute : SQLite.IgnoreAttribute { }
}
