namespace Renmetor.ModelView
{
    /// <summary>
    /// Body of First Atlantic Commerce's Authorize call (a card payment without 3-D Secure), built by
    /// BACHelper and sent as XML by RestClient.PostObjectXML, which puts the gateway's namespace on
    /// the root element as the default namespace. So these request types carry no XML namespace of
    /// their own: with one, XmlSerializer would declare it on the root too and the document would
    /// have two xmlns attributes. The gateway reads its elements in alphabetical order, the order
    /// of the properties here.
    /// </summary>
    public class AuthorizeRequest
    {
        public BillingDetails BillingDetails { get; set; }
        public CardDetails CardDetails { get; set; }
        /// <summary>
        /// Not used by the app (always null, so not written).
        /// </summary>
        public object FraudDetails { get; set; }
        /// <summary>
        /// Not used by the app (always null, so not written).
        /// </summary>
        public object RecurringDetails { get; set; }
        /// <summary>
        /// Not used by the app (always null, so not written).
        /// </summary>
        public object ShippingDetails { get; set; }
        /// <summary>
        /// Not used by the app (always null, so not written).
        /// </summary>
        public object ThreeDSecureDetails { get; set; }
        public TransactionDetails TransactionDetails { get; set; }
    }
}
