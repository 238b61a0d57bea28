/*
 * Plain record pairing a cAccountId with a cCustomerGroupId; it adds no behaviour to BaseModel.
 */
namespace Renmetor.Modelo.BELNEREN
{
    public class ResultCustomerGroupAccountXref:BaseModel
    {
		public int cAccountId { get; set; }
		public int cCustomerGroupAccountXrefId { get; set; }
		public int cCustomerGroupId { get; set; }
		public string dataId { get; set; }
	}
}
