/*
 * Data shapes for sending an order and reading the reply. BELNEREN_OrderViewModel holds a list of
 * OrderContracts, and each OrderContracts carries its header fields plus a list of
 * OrderItemXrefContracts lines. BELNERENResponsePostOrder wraps a SaveOrderResult, which holds a
 * list of GetResultSetTransaction entries. None of these types has logic beyond one constructor,
 * so values move in and out only through their public properties.
 */
using System.Collections.Generic;

namespace Renmetor.Modelo.BELNEREN
{
	public class BELNEREN_OrderViewModel
	{
		public List<OrderContracts> OrderContracts { get; set; }

		/// <summary>
		/// Starts OrderContracts as an empty list so callers can Add orders straight away; without
		/// this the property would be null and the first Add would throw NullReferenceException.
		/// </summary>
		public BELNEREN_OrderViewModel()
		{
			OrderContracts = new List<OrderContracts>();
		}

	}



	public class OrderContracts
	{
		public string ID { get; set; }
		/// <summary>
		/// This date and shipDate are plain strings, and nothing in these types parses them or
		/// checks their format.
		/// </summary>
		public string orderReqDate { get; set; }
		public int cOrderSourceId { get; set; }
		public int cOrderTypeId { get; set; }
		public int cAccountId { get; set; }
		public int cContactId { get; set; }
		public int accountRep_Id { get; set; }
		public string customerPO { get; set; }
		public string refNumber { get; set; }
		public string billToAddress { get; set; }
		public string shipToAddress { get; set; }
		public string miscTxt { get; set; }
		public string cAccountMisc1 { get; set; }
		public string shipDate { get; set; }
		public string memo { get; set; }
		public string email { get; set; }
		public string fax { get; set; }
		/// <summary>
		/// Typed as object, so it holds whatever value is assigned, including null, with no
		/// conversion.
		/// </summary>
		public object AccountStartEndTimeId { get; set; }
		public decimal discountAmount { get; set; }
		public int miscId { get; set; }
		public int misc2Id { get; set; }
		public int cUserDeviceId { get; set; }
		public int userId { get; set; }
		public string misc3Id { get; set; }
		public string miscH1 { get; set; }
		public string miscH2 { get; set; }
		public string miscH3 { get; set; }
		public string miscH4 { get; set; }
		public string miscH5 { get; set; }
		public string miscH6 { get; set; }
		public string miscH7 { get; set; }
		public string miscH8 { get; set; }
		public string miscH9 { get; set; }
		public string miscH10 { get; set; }
		/// <summary>
		/// No constructor sets this list, so it is null on a new OrderContracts until a list is
		/// assigned, and adding a line before then throws.
		/// </summary>
		public List<OrderItemXrefContracts> OrderItemXrefContracts { get; set; }
	}

	public class OrderItemXrefContracts
	{
		public int cItemStatusId { get; set; }
		public int lineNumber { get; set; }
		public int cItemId { get; set; }
		public decimal quantity { get; set; }
		public decimal unitPrice { get; set; }
		public int misc { get; set; }
		public int userId { get; set; }
		public int miscMoney1 { get; set; }
		public int miscMoney2 { get; set; }
		public int miscMoney3 { get; set; }
		/// <summary>
		/// discount and cWarehouseId are nullable, so an unset value stays null instead of becoming
		/// 0 like the other numeric fields.
		/// </summary>
		public decimal? discount { get; set; }
		public int? cWarehouseId { get; set; }
		public int cUnitTypeId { get; set; }
		public string misc1Txt { get; set; }
		public string misc2Txt { get; set; }
		public int miscId { get; set; }
	}

	public class BELNERENResponsePostOrder
	{

		public SaveOrderResult SaveOrderResult { get; set; }
	}

	public class SaveOrderResult
	{
		public int LastPageNumber { get; set; }
		public int RemainingRecords { get; set; }
		public string Servertime { get; set; }
		public string Table { get; set; }
		public int TotalRecords { get; set; }
		public List<GetResultSetTransaction> GetResultSetTransaction { get; set; }
	}

	public class GetResultSetTransaction
	{
		public string TransactionType { get; set; }
		public int cTransactionId { get; set; }
		public string message { get; set; }
		public string status { get; set; }
		public string time { get; set; }
	}
}
