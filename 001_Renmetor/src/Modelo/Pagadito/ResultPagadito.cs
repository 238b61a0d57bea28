/*
 * Plain shapes for replies and transaction details. ResultPagadito and ResultStatusPagadito share
 * code, message and datetime but differ in value, which is a string in the first and a nested
 * StatusTransPagadito in the second. A reply therefore has to be read into the type that matches
 * its value shape.
 */
namespace Renmetor.Modelo.Pagadito
{
   public class ResultPagadito
    {
		public string code { get; set; }
		public string message { get; set; }
		public string value { get; set; }
		public string datetime { get; set; }

	}

	public class ResultStatusPagadito
    {
		public string code { get; set; }
		public string message { get; set; }
		public StatusTransPagadito value { get; set; }
		public string datetime { get; set; }
	}

	public class StatusTransPagadito
    {
		public string status { get; set; }
		public string ern { get; set; }
		public string reference { get; set; }
		public string date_trans { get; set; }
		public string amount { get; set; }

	}

	public class DetailTransPagadito
    {
		public decimal quantity { get; set; }
		public string description { get; set; }
		public decimal price { get; set; }
		public string urlProduct { get; set; }

	}

}
