using SQLite.Net.Attributes;

namespace Renmetor.Modelo
{
    /// <summary>
    /// The base of the local SQLite tables: the row's own key.
    /// </summary>
    public class BaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
