namespace Renmetor.ModelView
{
    /// <summary>
    /// The card holder's billing data of a First Atlantic Commerce request (see AuthorizeRequest
    /// for the XML form; elements in alphabetical order). BACHelper fills it from the order header.
    /// </summary>
    public class BillingDetails
    {
        public string BillToAddress { get; set; }
        public string BillToAddress2 { get; set; }
        public string BillToCity { get; set; }
        public string BillToCountry { get; set; }
        public string BillToEmail { get; set; }
        public string BillToFirstName { get; set; }
        public string BillToLastName { get; set; }
        public string BillToState { get; set; }
        public string BillToTelephone { get; set; }
        public string BillToZipPostCode { get; set; }
    }
}
