using System;
using Plugin.SecureStorage;
using Renmetor.Modelo.Facebook;

namespace Renmetor.ModelView
{
    /// <summary>
    /// The user signed in through a social network (Facebook or Google). Static fields, so the signed-in user and the flag are shared app-wide with no
    /// synchronisation.
    /// </summary>
    public class SocialAuth
    {
        public static UserM User;

        public static Boolean isValidUser;
    }
}
