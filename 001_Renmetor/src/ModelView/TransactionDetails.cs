namespace Renmetor.ModelView
{
    /// <summary>
    /// The merchant and amount of a First Atlantic Commerce request (see AuthorizeRequest for the XML
    /// form). Signature is computed from the merchant password, ids, order number, Amount and
    /// Currency, so those must be sent exactly as signed.
    /// </summary>
    public class TransactionDetails
    {
        public string AcquirerId { get; set; }
        /// <summary>
        /// The amount in minor units, zero-padded to 12 digits ("000000001234" for 12.34).
        /// </summary>
        public string Amount { get; set; }
        /// <summary>
        /// ISO 4217 numeric code ("188" colón).
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// Decimal places of the currency (2).
        /// </summary>
        public int CurrencyExponent { get; set; }
        public string MerchantId { get; set; }
        public string OrderNumber { get; set; }
        public string Signature { get; set; }
        public string SignatureMethod { get; set; }
        /// <summary>
        /// Kind of transaction (8 as BACHelper sends it).
        /// </summary>
        public int TransactionCode { get; set; }
    }
}
