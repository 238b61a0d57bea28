/*
 * Wrapper whose ResultImages list holds ResultImage records; no constructor sets the list, so it
 * is null until assigned.
 */
using System.Collections.Generic;

namespace Renmetor.Modelo.BELNEREN
{
    public class RootObjectImage
    {
		public int LastPageNumber { get; set; }
		public int RemainingRecords { get; set; }
		public string ServerTime { get; set; }
		public string Table { get; set; }
		public int TotalRecords { get; set; }
		public List<ResultImage> ResultImages { get; set; }
	}
}
