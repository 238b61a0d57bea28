/*
 * Builds payment-gateway authorization requests for one order header. The constructor picks a
 * merchant credential set from the order's account number. The create methods then assemble card,
 * transaction and billing parts. The transaction signature concatenates merchant password,
 * identifiers, order number, formatted amount and currency, and passes the result to the IBAC
 * service from DependencyService. The 3-D Secure variant adds a response URL built from constants
 * instead of billing details.
 */
using System;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Services;
using Renmetor.ModelView;
using Xamarin.Forms;

namespace Renmetor.Helpers.PaymentAccount
{
	public class BACHelper
	{
		IBAC service = DependencyService.Get<IBAC>();
		DataAcces db = new DataAcces();
		public ValidateList validate = new ValidateList();
		orderHeader order_header = new orderHeader();

		string AcquirerId = "";
		string MerchantId = "";
		string Merchatpwd = "";
		string Currency = "";
		string CurrencyExponent = "";
		string SignatureMethod = "";

		/// <summary>
		/// The order is kept for later billing details; an account number equal to the marker
		/// string selects the first credential set, and any other value, including null or empty,
		/// selects the second.
		/// </summary>
		public BACHelper(orderHeader order)
		{
			order_header = order;
			bool card2pay = !string.IsNullOrEmpty(order.accountNumber) && order.accountNumber == "$upL1";
			AcquirerId = card2pay ? "464748" : "464748";
			MerchantId = card2pay ? "<MERCHANT_ID_1>" : "<MERCHANT_ID_2>";
			Merchatpwd = card2pay ? "<MERCHANT_PASSWORD_1>" : "<MERCHANT_PASSWORD_2>";
			Currency = card2pay ? "188" : "188";
			CurrencyExponent = card2pay ? "2" : "2";
			SignatureMethod = card2pay ? "SHA1" : "SHA1";
		}

		public AuthorizeRequest CreateAuthorizeRequest(string cardNumber, string cardExpiryDate, string cardCVV2, string orderNumber, decimal amount)
		{
			AuthorizeRequest authorizeRequest = new AuthorizeRequest()
			{
				CardDetails = GetCardDetails(cardNumber, cardExpiryDate, cardCVV2),
				TransactionDetails = GetTransactionDetails(MerchantId, Merchatpwd, orderNumber, amount),
				ShippingDetails = null,
				BillingDetails = GetBillingDetails(),
				RecurringDetails = null,
				FraudDetails = null,
				ThreeDSecureDetails = null
			};

			return authorizeRequest;
		}

		/// <summary>
		/// Unlike CreateAuthorizeRequest, no billing details are attached; the merchant response
		/// URL is the constant base followed by the tenant data's string form.
		/// </summary>
		public Authorize3DSRequest CreateAuthorize3DSRequest(string cardNumber, string cardExpiryDate, string cardCVV2, string orderNumber, decimal amount)
		{
			Authorize3DSRequest authorize3DSRequest = new Authorize3DSRequest()
			{
				CardDetails = GetCardDetails(cardNumber, cardExpiryDate, cardCVV2),
				TransactionDetails = GetTransactionDetails(MerchantId, Merchatpwd, orderNumber, amount),
				MerchantResponseURL = Constants.URLRESPONSEBAC + Constants.tenantData.ToString()
			};

			return authorize3DSRequest;
		}

		CardDetails GetCardDetails(string cardNumber, string cardExpiryDate, string cardCVV2)
		{
			return new CardDetails()
			{
				CardNumber = cardNumber,
				CardExpiryDate = cardExpiryDate,
				CardCVV2 = cardCVV2,
			};
		}

		/// <summary>
		/// The padded amount and the currency sent here also feed the signature, so the two stay
		/// consistent; CurrencyExponent is a literal 2 here, not the CurrencyExponent field.
		/// </summary>
		TransactionDetails GetTransactionDetails(string merchId, string merchPwd, string orderNumber, decimal amount)
		{
			var Currency_ = Currency;
			var OrderNumber_ = orderNumber;

			return new TransactionDetails()
			{
				Amount = AmountFormatted(amount).Trim(),
				Currency = Currency_,
				CurrencyExponent = 2,
				TransactionCode = 8,
				OrderNumber = OrderNumber_,
				AcquirerId = AcquirerId,
				MerchantId = merchId,
				Signature = GenerateSignature(merchId, merchPwd, OrderNumber_, amount, Currency_, AcquirerId),
				SignatureMethod = SignatureMethod
			};
		}

		/// <summary>
		/// Converts to minor units and left-pads to 12 digits, e.g. 15.5 becomes 1550 and then
		/// "000000001550"; Math.Round's default rounds halves to even, so 12.345 gives 1234.5 and
		/// then 1234.
		/// </summary>
		public string AmountFormatted(decimal amount)
		{
			// adjust the dollar amount according to the number of decimal places required.
			double myFactor = Math.Pow(10, 2);  // 2 decimal places
			return Math.Round((amount * (decimal)myFactor), 0).ToString().PadLeft(12, '0');
		}

		string GenerateSignature(string merchId, string merchPwd, string ordNum, decimal amount, string curr, string acquirerId)
		{
			// The six values are joined with no separator in this order; changing the order or any
			// value changes the string given to the service, so the signature no longer matches
			// the transaction fields.
			var step1 = string.Format("{0}{1}{2}{3}{4}{5}", merchPwd, merchId, acquirerId, ordNum, AmountFormatted(amount).Trim(), curr.Trim());

			return service.GenerateSignature(step1);
		}

		BillingDetails GetBillingDetails()
		{
			return new BillingDetails()
			{
				BillToFirstName = order_header.contactName,
				BillToLastName = "",
				BillToAddress = order_header.addressLine != null && order_header.addressLine.Length > 50 ? order_header.addressLine.Substring(0, 50) : order_header.addressLine,
				BillToAddress2 = null,
				BillToCity = null,
				BillToZipPostCode = null,
				BillToState = null,
				BillToCountry = null,
				BillToTelephone = order_header.refNumber,
				BillToEmail = order_header.emailTo
			};
		}

	}
}
