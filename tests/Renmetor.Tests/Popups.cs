// Test helper: the app's popups (Rg.Plugins.Popup stack), read and answered as a user taps them,
// and waiting (60 s at most) for what the app does off the test's thread.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renmetor.Pages.ContentViews.PopupView;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Renmetor.Tests
{
    public static class Popups
    {
        /// <summary>Waits (60 s at most) until the condition holds.</summary>
        public static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 600; i++)
            {
                if (condition())
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>Waits (60 s at most) until the condition holds, else fails.</summary>
        public static void Wait(Func<bool> condition)
        {
            Assert.True(Until(condition), "waited 60 s in vain");
        }

        public static T WaitForPopup<T>() where T : PopupPage
        {
            T popup = null;
            Assert.True(Until(() => (popup = PopupNavigation.Instance.PopupStack.OfType<T>().LastOrDefault()) != null), "no " + typeof(T).Name);
            return popup;
        }

        /// <summary>Waits for the app's message (MessageBox popup), taps its arrow and returns its text.</summary>
        public static string CloseMessage()
        {
            var box = WaitForPopup<MessageBox>();
            var text = box.FindByName<Label>("lblTextBody").Text;
            var image = box.Descendants().OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            TapView(image);
            Wait(() => !PopupNavigation.Instance.PopupStack.Contains(box));
            return text;
        }

        /// <summary>A user's tap on a view: its tap gestures, off the test's context.</summary>
        public static void TapView(View view) =>
            Task.Run(() => { foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view); }).Wait();

        /// <summary>Waits for the app's question (MessageBoxQuestion popup) and taps Yes or No.</summary>
        public static void Answer(bool yes)
        {
            var question = WaitForPopup<MessageBoxQuestion>();
            var buttons = question.Descendants().OfType<Button>().ToList();
            Task.Run(() => buttons[yes ? 1 : 0].SendClicked()).Wait();
            Wait(() => !PopupNavigation.Instance.PopupStack.Contains(question));
        }

        public static void ClearPopups()
        {
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync().Wait();
        }
    }
}
