using System;
using System.Security.Cryptography;
using System.Text;
using Renmetor.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Renmetor.Helpers.PaymentAccount.BACSignature))]
namespace Renmetor.Helpers.PaymentAccount
{
    /// <summary>
    /// IBAC for BACHelper: the First Atlantic Commerce request signature. BACHelper passes the
    /// merchant password, merchant id, acquirer id, order number, amount (12 digits) and currency
    /// joined in that order; the signature is the SHA1 hash of that text, in Base64.
    /// </summary>
    public class BACSignature : IBAC
    {
        public string GenerateSignature(string source)
        {
            using (var sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(source)));
            }
        }
    }
}
