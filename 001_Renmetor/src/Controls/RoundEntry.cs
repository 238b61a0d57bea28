/*
 * An Entry that runs a bindable command when its Completed event fires, which happens when the
 * user finishes input, for example by pressing return. The command receives the separately bound
 * CompletedCommandParameter.
 */
using System;
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class RoundEntry : Entry
    {

        public Command CompletedCommand
        {
            get { return (Command)GetValue(CompletedCommandProperty); }
            set
            {
                // Returns early when the value is equal, so assigning the same command again
                // raises no change notification.
                if (object.Equals(CompletedCommand, value))
                    return;
                SetValue(CompletedCommandProperty, value);
                OnPropertyChanged("CompletedCommand");
            }
        }


        public object CompletedCommandParameter
        {
            get { return GetValue(CompletedCommandParameterProperty); }
            set
            {
                if (object.Equals(CompletedCommandParameter, value))
                    return;
                SetValue(CompletedCommandParameterProperty, value);
                OnPropertyChanged("CompletedCommandParameter");
            }
        }


        /// <summary>
        /// Both properties default to null and bind TwoWay by default. Until a command is bound,
        /// completing input does nothing.
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty = BindableProperty.Create("CompletedCommand", typeof(Command), typeof(RoundEntry), null, BindingMode.TwoWay);
        public static readonly BindableProperty CompletedCommandParameterProperty = BindableProperty.Create("CompletedCommandParameter", typeof(object), typeof(RoundEntry), null, BindingMode.TwoWay);


        public RoundEntry() : base()
        {
            // The handler is attached once in the constructor and stays for the control's
            // lifetime.
            Completed += RoundEntry_Completed;
        }

        void RoundEntry_Completed(object sender, EventArgs e)
        {
            // A null command is skipped silently. CanExecute is not checked before Execute.
            CompletedCommand?.Execute(CompletedCommandParameter);
        }
    }
}
