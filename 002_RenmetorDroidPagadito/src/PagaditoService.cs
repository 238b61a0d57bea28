// The head's IPagadito: the app's Pagadito payments through the web service client PagaditoSoapClient.
using Renmetor.Droid.Pagadito;
using Renmetor.Services;

namespace Renmetor.Droid
{
    public class PagaditoService : IPagadito
    {
        /// <summary>The gateway's address; null keeps the client's own.</summary>
        public static string Url;

        /// <summary>
        /// Builds a new client for each call. When Url is set (PointAtServer sets it to the server
        /// root plus "pagadito"), it replaces the client's own address; otherwise the client keeps
        /// its default.
        /// </summary>
        static PagaditoSoapClient Client()
        {
            var client = new PagaditoSoapClient();
            if (Url != null)
                client.Url = Url;
            return client;
        }

        public string ConnectPagadito(string uid, string wsk, string format)
        {
            return Client().connect(uid, wsk, format);
        }

        public string AuthorizationPagadito(string token, string permissions, string format)
        {
            return Client().authorization(token, permissions, format);
        }

        public string Exec_TransPagadito(string token, string ern, string amount, string detail, string format, string currency)
        {
            // Sends the five interface arguments plus two fixed trailing values: an empty string
            // and the text "false".
            return Client().exec_trans(token, ern, amount, detail, format, currency, "", "false");
        }

        public string Get_StatusPagadito(string token, string token_trans, string format)
        {
            return Client().get_status(token, token_trans, format);
        }
    }
}
