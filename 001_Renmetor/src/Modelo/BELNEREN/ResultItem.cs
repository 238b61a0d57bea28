/*
 * Plain record holding one item's catalogue fields, with no behaviour of its own. Related fields
 * use different numeric types, and copying between them must respect this: inStock is decimal
 * while inventory is double, and listPrice and minPrice are decimal while msrp and miscAmount are
 * int and so carry no fraction.
 */
namespace Renmetor.Modelo.BELNEREN
{
    public class ResultItem:BaseModel
    {
		public bool SyncFlag { get; set; }
		public bool active { get; set; }
		public string altupcCode { get; set; }
		public int cItemGroupId { get; set; }
		public int cItemId { get; set; }
		public string cItemMisc1Id { get; set; }
		public string cItemMisc2Id { get; set; }
		public string cItemMisc3Id { get; set; }
		public string cItemRatingId { get; set; }
		public string code { get; set; }
		public string dataId { get; set; }
		public string expectedDate { get; set; }
		public string grossWeight { get; set; }
		/// <summary>
		/// hasLot, hasSerial, tax1Exempt and tax2Exempt are ints rather than bools, so this type
		/// does not restrict them to 0 or 1.
		/// </summary>
		public int hasLot { get; set; }
		public int hasSerial { get; set; }
		public decimal inStock { get; set; }
		public double inventory { get; set; }
		public bool isNew { get; set; }
		public string itemGroup { get; set; }
		public decimal listPrice { get; set; }
		public string manufacturerId { get; set; }
		public decimal minPrice { get; set; }
		public int minQty { get; set; }
		public int miscAmount { get; set; }
		public int msrp { get; set; }
		public string name { get; set; }
		public string note { get; set; }
		public int packsize { get; set; }
		public int parentId { get; set; }
		public int sortId { get; set; }
		public int tax1Exempt { get; set; }
		public int tax2Exempt { get; set; }
		public string unitType { get; set; }
		public int unitWeight { get; set; }
		public string upcCode { get; set; }

	}
}
