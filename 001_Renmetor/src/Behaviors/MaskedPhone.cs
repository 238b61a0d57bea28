using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Renmetor.Behaviors
{
    /// <summary>
    /// Phone entry: places the digits typed into the country's Mask (each X or # takes a digit,
    /// other characters are written as they are), and checks the length as ValidateLengthMaskPhone.
    /// </summary>
    public class MaskedPhone : ValidateLengthMaskPhone
    {
        public static readonly BindableProperty MaskProperty =
            BindableProperty.Create(nameof(Mask), typeof(string), typeof(MaskedPhone), null);

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += ApplyMask;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= ApplyMask;
            base.OnDetachingFrom(entry);
        }

        void ApplyMask(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(Mask) || e.NewTextValue == null)
                return;
            var digits = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
            var text = new StringBuilder();
            int next = 0;
            foreach (var symbol in Mask)
            {
                if (next == digits.Length)
                    break;
                text.Append(symbol == 'X' || symbol == '#' ? digits[next++] : symbol);
            }
            if (text.ToString() != e.NewTextValue)
                ((Entry)sender).Text = text.ToString();
        }
    }
}
