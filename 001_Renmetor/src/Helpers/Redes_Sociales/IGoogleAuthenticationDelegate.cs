/*
 * A callback contract for three outcomes of an authentication attempt: success with a
 * GoogleOAuthToken, failure with a message and an exception, or cancellation.
 */
using System;
using Xamarin.Auth;

namespace Renmetor.Helpers.Redes_Sociales
{
    public interface IGoogleAuthenticationDelegate
    {
        void OnAuthenticationCompleted(GoogleOAuthToken token);

        void OnAuthenticationFailed(string message, Exception exception);

        void OnAuthenticationCanceled();
    }
}
