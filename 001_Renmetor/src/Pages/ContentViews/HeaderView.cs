using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews
{
    /// <summary>
    /// The header of the screens: the company's logo (LogoSplash) and title (TitleHeader) of the page model.
    /// </summary>
    public class HeaderView : ContentView
    {
        public HeaderView()
        {
            var logo = new CachedImage { HeightRequest = 40, WidthRequest = 40 };
            logo.SetBinding(Image.SourceProperty, "LogoSplash");
            var title = new Label { FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, "TitleHeader");
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { logo, title }
            };
        }
    }
}
