// Stand-in for the Xamarin.Forms platform (what the Android head's activity and page renderers do once
// the application is loaded): each page that joins the application is marked platform-enabled (so its
// DisplayAlert/DisplayActionSheet reach FormsStandIn's answers), the page on top gets Appearing and the
// page it covers or leaves gets Disappearing, and the application is started. A social login page gets
// the sign-in its renderer would start (OAuthPageRenderer). As the device's navigation renderer, a
// NavigationPage's animated push or pop completes after its animation (250 ms), after the call has returned.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Platform
{
    public static partial class FormsStandIn
    {
        /// <summary>As the head's LoadApplication + OnStart: shows app.MainPage (and later ones) and starts the app.</summary>
        public static void LoadApplication(Application app)
        {
            Page shown = null;
            var joined = new HashSet<Element>();

            void ShowTop()
            {
                var top = app.MainPage == null ? null : app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
                if (top == shown)
                    return;
                if (top != null)
                    foreach (var element in new[] { top }.Concat(top.Descendants()))
                        Join(element);
                shown?.SendDisappearing();
                shown = top;
                top?.SendAppearing();
            }

            void Join(Element element)
            {
                if (!joined.Add(element))
                    return;
                if (element is Page page)
                {
                    page.IsPlatformEnabled = true;
                    OAuthPageRenderer.Render(page);
                }
                if (element is NavigationPage nav)
                {
                    var renderer = (INavigationPageController)nav;
                    renderer.PushRequested += Animate; renderer.PopRequested += Animate; renderer.PopToRootRequested += Animate;
                    nav.Pushed += (s, e) => Switch(nav);
                    nav.Popped += (s, e) => { e.Page.SendDisappearing(); Switch(nav); };
                    nav.PoppedToRoot += (s, e) => Switch(nav);
                    nav.DescendantAdded += (s, e) => Join(e.Element);
                }
            }

            void Animate(object sender, NavigationRequestedEventArgs e)
            {
                if (e.Animated)
                    e.Task = Task.Delay(250).ContinueWith(t => true);
            }

            // Within the shown stack, the new top of a NavigationPage appears and the one under it disappears
            // (on a copy of the stack: a page may change the stack from its OnDisappearing, as on the device).
            void Switch(NavigationPage nav)
            {
                foreach (var under in nav.Navigation.NavigationStack.Where(p => p != nav.CurrentPage).ToList())
                    under.SendDisappearing();
                if (shown != null && (shown == nav || shown.Descendants().Contains(nav)))
                    nav.CurrentPage.SendAppearing();
            }

            app.DescendantAdded += (s, e) => Join(e.Element);
            foreach (var element in app.Descendants())
                Join(element);

            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) ShowTop(); };
            app.ModalPushed += (s, e) => ShowTop();
            app.ModalPopped += (s, e) => ShowTop();

            ShowTop();
            app.SendStart();
        }
    }
}
