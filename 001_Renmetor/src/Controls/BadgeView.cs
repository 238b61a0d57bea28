using Xamarin.Forms;

namespace Renmetor.Controls
{
    /// <summary>
    /// A round badge showing a short Text (e.g. the cart count) on a BadgeColor background.
    /// </summary>
    public class BadgeView : Frame
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), default(string),
                propertyChanged: (bindable, oldValue, newValue) => ((BadgeView)bindable).label.Text = (string)newValue);

        public static readonly BindableProperty BadgeColorProperty =
            BindableProperty.Create(nameof(BadgeColor), typeof(Color), typeof(BadgeView), Color.Red,
                propertyChanged: (bindable, oldValue, newValue) => ((BadgeView)bindable).BackgroundColor = (Color)newValue);

        readonly Label label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };

        public BadgeView()
        {
            Padding = 2;
            CornerRadius = 10;
            Content = label;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color BadgeColor
        {
            get { return (Color)GetValue(BadgeColorProperty); }
            set { SetValue(BadgeColorProperty, value); }
        }
    }
}
