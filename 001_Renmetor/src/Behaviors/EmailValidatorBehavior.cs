using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Renmetor.Behaviors
{
    /// <summary>
    /// Colours an e-mail entry green when its text is an e-mail address, red when it is not.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        const string emailRegEx = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += TextChanged;
            base.OnAttachedTo(entry);
        }

        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                bool isValid = Regex.IsMatch(e.NewTextValue, emailRegEx, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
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
