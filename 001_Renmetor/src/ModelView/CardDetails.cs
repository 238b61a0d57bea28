namespace Renmetor.ModelView
{
    /// <summary>
    /// The card of a First Atlantic Commerce request (see AuthorizeRequest for the XML form).
    /// </summary>
    public class CardDetails
    {
        /// <summary>
        /// The 3 or 4 digit security code.
        /// </summary>
        public string CardCVV2 { get; set; }
        /// <summary>
        /// Expiry as MMYY.
        /// </summary>
        public string CardExpiryDate { get; set; }
        public string CardNumber { get; set; }
    }
}
