/*
 * Wrapper carrying the same five header fields as RootObjectImage plus five separate result lists,
 * one per record type. No constructor sets the lists, so each one is null until assigned and must
 * be checked before iterating.
 */
using System.Collections.Generic;

namespace Renmetor.Modelo.BELNEREN
{
    public class RootObjectItems
    {
		public int LastPageNumber { get; set; }
		public int RemainingRecords { get; set; }
		public string ServerTime { get; set; }
		public string Table { get; set; }
		public int TotalRecords { get; set; }
		public List<ResultCustomerGroupAccountXref> ResultCustomerGroupAccountXref { get; set; }
		public List<ResultCustomerGroupPrice> ResultCustomerGroupPrice { get; set; }
		public List<ResultInventory> ResultInventory { get; set; }
		public List<ResultItemGroup> ResultItemGroups { get; set; }
		public List<ResultItem> ResultItems { get; set; }
	}
}
