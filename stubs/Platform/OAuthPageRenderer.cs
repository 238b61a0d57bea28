// Stand-in for the platform head's renderer of the social login pages (a page renderer of the Android
// head, not in the repository): nothing in the shared code runs the sign-in, the renderer does. When a
// page that carries a ProviderName ("facebook" / "gmail") and a SuccessfulLoginAction command joins the
// application, it starts a sign-in with Xamarin.Auth's OAuth2Authenticator (the plain sign-in service of
// stubs/Plugins/XamarinAuth.cs, finished by Authenticator.CompleteSignIn(account) or CancelSignIn()).
// When the sign-in ends it sets the app's Renmetor.ModelView.SocialAuth: User (the profile, filled from
// the account's properties of the same names: id, email, first_name, last_name, name, gender, birthday)
// and isValidUser, then runs the page's SuccessfulLoginAction, from which the app's own flow goes on.
// The app's types are found by name, since this assembly is built before the app.
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Auth;
using Xamarin.Forms;

namespace Stubs.Platform
{
    static class OAuthPageRenderer
    {
        /// <summary>As the renderer made for a page: starts the sign-in when the page names a provider.</summary>
        internal static void Render(Page page)
        {
            var provider = page.GetType().GetProperty("ProviderName")?.GetValue(page) as string;
            var action = page.GetType().GetProperty("SuccessfulLoginAction");
            if (string.IsNullOrEmpty(provider) || action == null)
                return;

            var signIn = new OAuth2Authenticator(provider, "email", new Uri("https://" + provider + ".signin.invalid/authorize"),
                new Uri("https://" + provider + ".signin.invalid/done"));
            signIn.Completed += (s, e) =>
            {
                var socialAuth = Type.GetType("Renmetor.ModelView.SocialAuth, Renmetor", true);
                var userField = socialAuth.GetField("User");
                object user = null;
                if (e.IsAuthenticated)
                {
                    user = Activator.CreateInstance(userField.FieldType);
                    foreach (var p in userField.FieldType.GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
                    {
                        var key = e.Account.Properties.Keys.FirstOrDefault(k => string.Equals(k, p.Name, StringComparison.OrdinalIgnoreCase));
                        if (key != null)
                            p.SetValue(user, e.Account.Properties[key]);
                    }
                }
                userField.SetValue(null, user);
                socialAuth.GetField("isValidUser").SetValue(null, e.IsAuthenticated);
                (action.GetValue(page) as ICommand)?.Execute(null);
            };
        }
    }
}
