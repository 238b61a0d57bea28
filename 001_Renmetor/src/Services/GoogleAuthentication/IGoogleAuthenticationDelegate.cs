/*
 * Callback contract reporting a Google sign-in as completed with a token, failed with message and
 * exception, or cancelled.
 */
using System;
using Renmetor.Helpers.Redes_Sociales;
namespace Renmetor.Services.GoogleAuthentication
{
    public interface IGoogleAuthenticationDelegate
    {
        void OnAuthenticationCompleted(GoogleOAuthToken token);
        void OnAuthenticationFailed(string message, Exception exception);
        void OnAuthenticationCanceled();
    }
}
