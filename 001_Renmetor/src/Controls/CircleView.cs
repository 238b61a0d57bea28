/*
 * A BoxView with a bindable double CornerRadius that defaults to 0; nothing in this class draws
 * with it, so its effect comes from whatever reads the property.
 */
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class CircleView : BoxView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CircleView), (double)0,
                                    BindingMode.OneWay);

        public double CornerRadius
        {
            get
            {
                return (double)GetValue(CornerRadiusProperty);
            }
            set
            {
                // Exact equality on doubles: setting the same value skips SetValue and the
                // notification.
                if (CornerRadius == value)
                {
                    return;
                }
                SetValue(CornerRadiusProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
