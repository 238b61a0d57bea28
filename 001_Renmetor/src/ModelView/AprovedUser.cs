/*
 * Plain data classes that XmlSerializer fills from the XML replies of a card payment gateway, plus
 * a JSON-style invoice reply. AuthorizeResponse and Authorize3DSResponse are the two roots, and
 * each binds its elements only when they sit in the gateway's data namespace. AuthorizeResponse
 * nests the per-transaction result block and a geolocation block. XmlSerializer skips elements
 * that have no matching property, so the classes with no members keep only the fact that the
 * element was present.
 */
using System.Xml.Serialization;

namespace Renmetor.ModelView
{
    /// <summary>
    /// IsNullable lets the root arrive as xsi:nil, which deserializes to null rather than to an
    /// empty object.
    /// </summary>
    [XmlRootAttribute(ElementName = "AuthorizeResponse", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data", DataType = "string", IsNullable = true)]
    public class AuthorizeResponse
    {
        [XmlElement(ElementName = "AcquirerId", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string AcquirerId { get; set; }

        [XmlElement(ElementName = "BillingDetails", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public BillingDetails BillingDetails { get; set; }

        /// <summary>
        /// Null when the reply has no CreditCardTransactionResults element, so read its codes only
        /// after a null check.
        /// </summary>
        [XmlElement(ElementName = "CreditCardTransactionResults", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public CreditCardTransactionResults CreditCardTransactionResults { get; set; }

        [XmlElement(ElementName = "CustomData", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string CustomData { get; set; }

        /// <summary>
        /// Has no members, so any child elements under IPGeoLocationResults are dropped during
        /// deserialization.
        /// </summary>
        [XmlElement(ElementName = "IPGeoLocationResults", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public IPGeoLocationResults IPGeoLocationResults { get; set; }

        [XmlElement(ElementName = "MerchantId", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string MerchantId { get; set; }

        [XmlElement(ElementName = "OrderNumber", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string OrderNumber { get; set; }

        [XmlElement(ElementName = "Signature", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string Signature { get; set; }

        [XmlElement(ElementName = "SignatureMethod", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string SignatureMethod { get; set; }

        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }

        [XmlAttribute(AttributeName = "i", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string I { get; set; }
    }


    [XmlRootAttribute(ElementName = "Authorize3DSResponse", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data", DataType = "string", IsNullable = true)]
    public class Authorize3DSResponse
    {
        [XmlElement(ElementName = "HTMLFormData", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string HTMLFormData { get; set; }

        /// <summary>
        /// Typed as int, unlike the string ResponseCode of CreditCardTransactionResults, so text
        /// that does not parse as an integer makes deserialization throw.
        /// </summary>
        [XmlElement(ElementName = "ResponseCode", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public int ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseCodeDescription", Namespace = "http://schemas.firstatlanticcommerce.com/gateway/data")]
        public string ResponseCodeDescription { get; set; }
    }


    /// <summary>
    /// Every field is a string, so codes keep their exact text. For example, a response code of
    /// "00" stays "00" instead of becoming the number 0.
    /// </summary>
    public class CreditCardTransactionResults
    {
        public string AVSResult { get; set; }
        public string CVV2Result { get; set; }
        public string OriginalResponseCode { get; set; }
        public string PaddedCardNumber { get; set; }
        public string ReasonCode { get; set; }
        public string ReasonCodeDescription { get; set; }
        public string ReferenceNumber { get; set; }
        public string ResponseCode { get; set; }
        public string TokenizedPAN { get; set; }
    }

    public class BinCheckResult
    {
    }
    public class FraudControlResult
    {
    }

    public class IPGeoLocationResults
    {
    }

    public class ResponseSendInvoice
    {
        /// <summary>
        /// Holds the outcome text; error is the field that carries the message when the invoice
        /// does not finish.
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// Numero de factura generado en PaySimple, ESTA FACTRURA NO PASA A PAGADA HASTA QUE SE COMPLETE LOS PAGOS
        /// </summary>
        public string invoiceNumber { get; set; }
        /// <summary>
        /// Numero de transaccion de confirmacion del pago
        /// </summary>
        public string cxcTransactionNumber { get; set; }
        /// <summary>
        /// Mensaje de error que viene como respuesta cuando no finaliza la factura exitosamente
        /// </summary>
        public string error { get; set; }


    }
}
