using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace Renmetor.Controls
{
    /// <summary>
    /// An SVG icon (SvgSource) drawn in one colour (TintColor).
    /// </summary>
    public class TintedCachedImage : SvgCachedImage
    {
        public static readonly BindableProperty SvgSourceProperty =
            BindableProperty.Create(nameof(SvgSource), typeof(string), typeof(TintedCachedImage), default(string),
                propertyChanged: (bindable, oldValue, newValue) => ((TintedCachedImage)bindable).Source = (string)newValue);

        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintedCachedImage), Color.Default);

        public string SvgSource
        {
            get { return (string)GetValue(SvgSourceProperty); }
            set { SetValue(SvgSourceProperty, value); }
        }

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
    }
}
