/*
 * Plain record giving newPrice for a cItemId within a cCustomerGroupId; startDate and endDate are
 * kept as unparsed strings.
 */
namespace Renmetor.Modelo.BELNEREN
{
    public class ResultCustomerGroupPrice:BaseModel
    {
		public int cCustomerGroupId { get; set; }
		public int cCustomerGroupPriceId { get; set; }
		public int cItemId { get; set; }
		public string dataId { get; set; }
		public string endDate { get; set; }
		public decimal newPrice { get; set; }
		public string startDate { get; set; }
	}
}
