// Stand-in for the Acr.UserDialogs NuGet package (not served here): the app imports the
// Acr.UserDialogs.Infrastructure namespace; it holds the IDisposable that Alert returns.
using System;

namespace Acr.UserDialogs.Infrastructure
{
    public class DisposableAction : IDisposable
    {
        readonly Action _action;

        public DisposableAction(Action action)
        {
            _action = action;
        }

        public void Dispose() => _action?.Invoke();
    }
}
