/*
 * Colours an attached Entry green when its text length equals MaskLong and red otherwise, without
 * changing the text. MaskLong is a two-way bindable property, so a binding can set the expected
 * length of the masked phone text.
 */
using Xamarin.Forms;

namespace Renmetor.Behaviors
{
    public class ValidateLengthMaskPhone : Behavior<Entry>
    {
        public static readonly BindableProperty MaskLongProperty =
            BindableProperty.Create(nameof(MaskLong), typeof(int), typeof(ValidateLengthMaskPhone), null, BindingMode.TwoWay);
        public int MaskLong
        {
            get { return (int)GetValue(MaskLongProperty); }

            set
            {
                // Returns early on an equal value, so neither SetValue nor the extra
                // PropertyChanged notification runs.
                if (MaskLong == value) { return; }
                SetValue(MaskLongProperty, value);
                OnPropertyChanged(nameof(MaskLong));
            }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += TextChanged;
            base.OnAttachedTo(entry);
        }

        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                // Counts every character, mask symbols included: with MaskLong 9, "1234-5678" is
                // green and "1234-567" red.
                bool isValid = e.NewTextValue.Length == MaskLong;
                ((Entry)sender).TextColor = isValid ? Color.Green : Color.Red;
            }
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= TextChanged;
            base.OnDetachingFrom(entry);
        }
    }
}
