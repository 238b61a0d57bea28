/*
 * Declares four calls to the Pagadito payment service, each returning a string; every call takes a
 * format argument alongside its own tokens, identifiers or amounts.
 */
namespace Renmetor.Services
{
    public interface IPagadito
    {
        string ConnectPagadito(string uid, string wsk, string format);
        string AuthorizationPagadito(string token, string permissions, string format);
        string Exec_TransPagadito(string token, string ern, string amount, string detail, string format, string currency);
        string Get_StatusPagadito(string token, string token_trans, string format);
    }
}
