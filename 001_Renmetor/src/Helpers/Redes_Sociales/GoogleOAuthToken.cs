/*
 * A plain holder that pairs a token type with an access token string and has no behaviour.
 */
namespace Renmetor.Helpers.Redes_Sociales
{
    public class GoogleOAuthToken
    {
        public string TokenType { get; set; }
        public string AccessToken { get; set; }
    }
}
