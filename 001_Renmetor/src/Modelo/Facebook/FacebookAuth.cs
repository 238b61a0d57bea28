using System;
using Plugin.SecureStorage;

namespace Renmetor.Modelo.Facebook
{
    /// <summary>
    /// Static fields, so the signed-in user and the flag are shared app-wide with no
    /// synchronisation.
    /// </summary>
    public class FacebookAuth
    {
        public static UserM User;

        public static Boolean isValidUser;
    }
}
