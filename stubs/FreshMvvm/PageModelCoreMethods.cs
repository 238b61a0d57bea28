// Stand-in for the FreshMvvm NuGet package (not served here): the navigation and dialog methods a page
// model reaches through CoreMethods. Pushes and pops go to the page's real Xamarin.Forms Navigation
// (PushAsync / PushModalAsync). Since nothing is drawn, DisplayAlert/DisplayActionSheet are recorded in
// PageModelCoreMethods.Shown and answered from PageModelCoreMethods.Answers (queued beforehand by a
// test: a bool, or the text of a button), else by the accept / first choice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task PushPageModel<T>(bool animate) where T : FreshBasePageModel;
        Task PushPageModel<T>(object data = null, bool isModal = false, bool animate = true) where T : FreshBasePageModel;
        Task PopPageModel(bool modal = false, bool animate = true);
        Task PopPageModel(object data, bool modal = false, bool animate = true);
        Task SwitchSelectedTab(int index);
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }

    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        /// <summary>Every alert and action sheet shown, in order.</summary>
        public static readonly List<Message> Shown = new List<Message>();

        /// <summary>Answers for the next questions: bool (accept/cancel) or string (the button chosen).</summary>
        public static readonly Queue<object> Answers = new Queue<object>();

        readonly Page _page;
        readonly FreshBasePageModel _pageModel;

        public PageModelCoreMethods(Page page, FreshBasePageModel pageModel)
        {
            _page = page;
            _pageModel = pageModel;
        }

        public Task PushPageModel<T>(bool animate) where T : FreshBasePageModel
        {
            return PushPageModel<T>(null, false, animate);
        }

        public async Task PushPageModel<T>(object data = null, bool isModal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.Resolve(typeof(T), data, _pageModel);
            if (isModal)
                await _page.Navigation.PushModalAsync(new FreshNavigationContainer(page), animate);
            else
                await _page.Navigation.PushAsync(page, animate);
        }

        public async Task PopPageModel(bool modal = false, bool animate = true)
        {
            if (modal)
                await _page.Navigation.PopModalAsync(animate);
            else
                await _page.Navigation.PopAsync(animate);
        }

        public async Task PopPageModel(object data, bool modal = false, bool animate = true)
        {
            await PopPageModel(modal, animate);
            if (data != null)
                _pageModel.PreviousPageModel?.ReverseInit(data);
        }

        public Task SwitchSelectedTab(int index)
        {
            for (Element e = _page; e != null; e = e.Parent)
            {
                if (e is TabbedPage tabs)
                {
                    tabs.CurrentPage = tabs.Children[index];
                    break;
                }
            }
            return Task.CompletedTask;
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Record(new Message("Alert", title, message, new[] { cancel }), cancel);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var shown = new Message("Question", title, message, new[] { accept, cancel });
            var answer = NextAnswer();
            // A queued value that is neither a bool nor a string is still dequeued, and it counts
            // as accept.
            bool result = answer is bool b ? b : answer is string s ? s == accept : true;
            Record(shown, result ? accept : cancel);
            return Task.FromResult(result);
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var choices = (buttons ?? new string[0]).Concat(new[] { destruction, cancel }).Where(c => c != null).ToArray();
            var shown = new Message("ActionSheet", title, null, choices);
            // Xamarin.Forms returns the text of the button the user pressed, but this stub returns
            // a queued string even when it matches none of the choices. A queued bool is dequeued
            // but ignored, which gives the first choice: with no buttons, that is destruction,
            // then cancel.
            var answer = NextAnswer() as string ?? choices.FirstOrDefault();
            Record(shown, answer);
            return Task.FromResult(answer);
        }

        static object NextAnswer()
        {
            lock (Answers)
                return Answers.Count > 0 ? Answers.Dequeue() : null;
        }

        static void Record(Message message, string answer)
        {
            message.Answer = answer;
            lock (Shown)
                Shown.Add(message);
        }
    }
}
