// Stand-in for the Xamarin.Auth package, as a plain sign-in service with no network to outside.
// An OAuth2Authenticator, once made, waits as the sign-in in progress; a test or the start finishes
// it with Authenticator.CompleteSignIn(account) (or CancelSignIn()), which raises its Completed event
// with AuthenticatorCompletedEventArgs, as the provider's login page would. OAuth2Request answers
// from the settable function OAuth2Request.Responder (404 when none is set).
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account() : this(null, null) { }

        public Account(string username, IDictionary<string, string> properties = null)
        {
            Username = username;
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }

        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) { Account = account; }

        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public abstract class Authenticator
    {
        static readonly List<Authenticator> pending = new List<Authenticator>();

        protected Authenticator()
        {
            lock (pending) pending.Add(this);
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public bool HasCompleted { get; private set; }

        public void OnSucceeded(Account account) => Complete(account);

        public void OnCancelled() => Complete(null);

        void Complete(Account account)
        {
            lock (pending)
            {
                if (HasCompleted) return;
                HasCompleted = true;
                pending.Remove(this);
            }
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
        }

        /// <summary>Signs in the latest sign-in in progress with the account; false when none waits.</summary>
        public static bool CompleteSignIn(Account account)
        {
            if (account == null) throw new ArgumentNullException(nameof(account));
            var latest = Latest();
            latest?.OnSucceeded(account);
            return latest != null;
        }

        /// <summary>Cancels the latest sign-in in progress; false when none waits.</summary>
        public static bool CancelSignIn()
        {
            var latest = Latest();
            latest?.OnCancelled();
            return latest != null;
        }

        static Authenticator Latest()
        {
            lock (pending) return pending.Count > 0 ? pending[pending.Count - 1] : null;
        }
    }

    public class OAuth2Authenticator : Authenticator
    {
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
        {
            ClientId = clientId;
            Scope = scope;
            AuthorizeUrl = authorizeUrl;
            RedirectUrl = redirectUrl;
        }

        public string ClientId { get; }
        public string Scope { get; }
        public Uri AuthorizeUrl { get; }
        public Uri RedirectUrl { get; }
    }

    public class Response
    {
        readonly string text;

        public Response(HttpStatusCode statusCode, string text)
        {
            StatusCode = statusCode;
            this.text = text ?? "";
        }

        public HttpStatusCode StatusCode { get; }

        public string GetResponseText() => text;
    }

    public class OAuth2Request
    {
        /// <summary>Answers every request (set by a test or the start).</summary>
        public static Func<OAuth2Request, Response> Responder { get; set; }

        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
        {
            Method = method;
            Url = url;
            Parameters = parameters ?? new Dictionary<string, string>();
            Account = account;
        }

        public string Method { get; }
        public Uri Url { get; }
        public IDictionary<string, string> Parameters { get; }
        public Account Account { get; }

        public Task<Response> GetResponseAsync()
        {
            var responder = Responder;
            return Task.FromResult(responder != null ? responder(this) : new Response(HttpStatusCode.NotFound, ""));
        }
    }
}
