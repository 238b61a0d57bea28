/*
 * Colours an Entry green while its text is one or more ASCII digits and red otherwise, removing
 * the last character after each failing change. It hooks TextChanged on attach and unhooks it on
 * detach.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
namespace Renmetor.Behaviors
{
    public class OnlyNumber : Behavior<Entry>
    {
        /// <summary>
        /// Signs, spaces and decimal points fail, so setting "12.5" trims to "12." and then to
        /// "12", one TextChanged per step.
        /// </summary>
        const string digitosRegEx = @"^[0-9]+$";

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += TextChanged;
            base.OnAttachedTo(entry);
        }

        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                bool isValid = Regex.IsMatch(e.NewTextValue, digitosRegEx,
                                             RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                ((Entry)sender).TextColor = isValid ? Color.Green : Color.Red;
                Entry _txt = (Entry)sender;
                if (!isValid)
                 { 
                    string _nuevotxt = _txt.Text;
                    // On empty text the length check gives "" rather than calling Remove(-1),
                    // which would throw.
                    _nuevotxt = _nuevotxt.Length - 1 >=0 ? _nuevotxt.Remove(_nuevotxt.Length - 1 ) : "";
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
