/*
 * Plain record for one item group and its cParentItemGroupId link; syncFlag is an int here,
 * whereas ResultItem uses a bool SyncFlag.
 */
namespace Renmetor.Modelo.BELNEREN
{
    public class ResultItemGroup:BaseModel
    {
		public string OrgChartPathLabel { get; set; }
		public string ParentName { get; set; }
		public bool active { get; set; }
		public int cItemGroupId { get; set; }
		public int cParentItemGroupId { get; set; }
		public string dataId { get; set; }
		public string name { get; set; }
		public string oldname { get; set; }
		public int syncFlag { get; set; }

	}
}
