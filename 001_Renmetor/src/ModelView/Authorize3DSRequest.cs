namespace Renmetor.ModelView
{
    /// <summary>
    /// Body of First Atlantic Commerce's Authorize3DS call (a card payment with 3-D Secure): the
    /// answer is an HTML form, and the gateway sends the result to MerchantResponseURL. No XML
    /// namespace of its own, for the reason given on AuthorizeRequest; elements in alphabetical
    /// order.
    /// </summary>
    public class Authorize3DSRequest
    {
        public CardDetails CardDetails { get; set; }
        public string MerchantResponseURL { get; set; }
        public TransactionDetails TransactionDetails { get; set; }
    }
}
