// Stand-in for the FreshMvvm NuGet package (not served here): the navigation container that the app
// sets as MainPage; a plain NavigationPage around the resolved root page.
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshNavigationContainer : NavigationPage
    {
        public FreshNavigationContainer(Page page) : base(page)
        {
        }
    }
}
