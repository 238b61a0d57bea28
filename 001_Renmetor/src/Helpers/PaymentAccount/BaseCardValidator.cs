using System.Text.RegularExpressions;

namespace Renmetor.Helpers.PaymentAccount
{
    /// <summary>
    /// The card brands CreditCardPageModel accepts, told apart by the card number (digits only).
    /// </summary>
    public static class BaseCardValidator
    {
        public static readonly Regex visaRegex = new Regex(@"^4[0-9]{12}(?:[0-9]{3})?$");
        public static readonly Regex amexRegex = new Regex(@"^3[47][0-9]{13}$");
        public static readonly Regex masterRegex = new Regex(@"^(?:5[1-5][0-9]{2}|222[1-9]|22[3-9][0-9]|2[3-6][0-9]{2}|27[01][0-9]|2720)[0-9]{12}$");
    }
}
