// Stand-in for the Rg.Plugins.Popup NuGet package (not served here): PopupNavigation.Instance keeps the
// shown popups on a real stack (PopupStack); a push gives the popup the application as parent and
// raises its Appearing, a pop raises Disappearing and removes it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// The package's interface also has PopAllAsync and RemovePageAsync, which this one lacks.
    /// </summary>
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; set; } = new StandInPopupNavigation();
    }

    class StandInPopupNavigation : IPopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_stack) return _stack.ToArray(); }
        }

        /// <summary>
        /// animate is ignored and the task is done at once, whereas the package plays the popup's
        /// Animation before finishing.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (_stack)
            {
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The popup is already shown");
                _stack.Add(page);
            }
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_stack)
            {
                if (_stack.Count == 0)
                    throw new IndexOutOfRangeException("No popup in PopupStack");
                page = _stack[_stack.Count - 1];
                _stack.RemoveAt(_stack.Count - 1);
            }
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
