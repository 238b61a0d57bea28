/*
 * Plain stock record for a cItemId, where InStock and syncflag are whole ints.
 */
namespace Renmetor.Modelo.BELNEREN
{
    public class ResultInventory:BaseModel
    {
		public int InStock { get; set; }
		public int cItemId { get; set; }
		public string dataId { get; set; }
		public int syncflag { get; set; }

	}
}
