/*
 * Colours an Entry green while its text is only letters, listed Spanish accented letters and
 * whitespace, red otherwise, and removes the last character after each failing change. It
 * subscribes to TextChanged on attach and unsubscribes on detach.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
namespace Renmetor.Behaviors
{
    public class OnlineText : Behavior<Entry>
    {
        /// <summary>
        /// Requires one or more characters; the listed letters, Ñ/ñ and any whitespace pass, while
        /// digits and punctuation fail.
        /// </summary>
        const string LetrasRegEx = @"^[a-zA-ZáéíóúAÉÍÓÚÑñ\s]+$";

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += TextChanged;
            base.OnAttachedTo(entry);
        }

        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                // If matching runs longer than 250 ms, Regex.IsMatch throws
                // RegexMatchTimeoutException instead of returning.
                bool isValid = Regex.IsMatch(e.NewTextValue, LetrasRegEx,
                                             RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                ((Entry)sender).TextColor = isValid ? Color.Green : Color.Red;
                Entry _txt = (Entry)sender;
                if (!isValid)
                { 
                    string _nuevotxt = _txt.Text;
                    // Shortening the text raises TextChanged again, so "Ana1" goes to "Ana" and
                    // then turns green.
                    _nuevotxt = _nuevotxt.Length - 1 >= 0 ? _nuevotxt.Remove(_nuevotxt.Length - 1) : "";
                    _txt.Text = _nuevotxt;
                }
            }
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= TextChanged;
            base.OnDetachingFrom(entry);
        }
    }
}
