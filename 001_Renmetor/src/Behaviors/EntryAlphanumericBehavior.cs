/*
 * Colours an Entry green while its text is one or more ASCII letters or digits and red otherwise,
 * and removes the last character after each failing change. OnAttachedTo subscribes TextChanged
 * and OnDetachingFrom unsubscribes it, so the behaviour should be detached before the Entry is
 * discarded.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Renmetor.Behaviors
{
    public class EntryAlphanumericBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Needs at least one character, so empty text is always invalid; the leading class only
        /// repeats the trailing one.
        /// </summary>
        const string LetrasRegEx = @"^[a-zA-Z0-9][a-zA-Z0-9]*$";

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += TextChanged;
            base.OnAttachedTo(entry);
        }

        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                bool isValid = Regex.IsMatch(e.NewTextValue, LetrasRegEx,
                                             RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                ((Entry)sender).TextColor = isValid ? Color.Green : Color.Red;
                Entry _txt = (Entry)sender;
                if (!isValid)
                { 
                    string _nuevotxt = _txt.Text;
                    // Removes the final character, not necessarily the one just typed; assigning a
                    // changed Text raises TextChanged again, so "ab-" becomes "ab" and is
                    // re-checked.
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
