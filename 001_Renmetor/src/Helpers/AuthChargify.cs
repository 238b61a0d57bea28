/*
 * Answers an authorization request with true for any inputs, without reading them or awaiting
 * anything.
 */
using System.Threading.Tasks;
using Renmetor.Helpers;

namespace Renmetor.Helpers
{
    public class AuthChargify
    {
        public async Task<bool> Autorization(string variable, string user, string pass)
        {
            return true;
        }
    }
}
