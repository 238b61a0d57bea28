/*
 * Shows one push notification on a page. Init takes the notification passed in at navigation,
 * copies its title, message text and type into bindable properties that raise change
 * notifications, and sets the page header. ExitCommand pops the page and hands the notification
 * back to the previous page model.
 */
namespace Renmetor.PageModels.Notifications
{
    using System;
    using Renmetor.Modelo;
    using Xamarin.Forms;

    /// <seealso cref="Renmetor.PageModels.BasePageModel" />
    public class GeneralPushPageModel : BasePageModel
    {
        /// <summary>
        /// Starts as an empty instance from the constructor and is replaced by Init, so ExitCommand
        /// returns whichever notification Init last received.
        /// </summary>
        private PushNotifications _push;
        string title;
        public string Title
        {
            get { return title; }
            set
            {
                // The ordinal comparison means a value that differs only in case still counts as a
                // change and raises PropertyChanged, while an identical value is ignored.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        string message;
        public string Message
        {
            get { return message; }
            set
            {
                if (string.Equals(message, value, StringComparison.Ordinal))
                {
                    return;
                }

                message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        string typePush;
        public string TypePush
        {
            get { return typePush; }
            set
            {
                if (string.Equals(typePush, value, StringComparison.Ordinal))
                {
                    return;
                }

                typePush = value;
                RaisePropertyChanged(nameof(TypePush));
            }
        }

        Command exitCommand;
        public Command ExitCommand
        {
            get { return exitCommand; }
            set
            {
                if (Equals(exitCommand, value))
                {
                    return;
                }

                exitCommand = value;
                RaisePropertyChanged(nameof(ExitCommand));
            }
        }

        public GeneralPushPageModel()
        {
            _push = new PushNotifications();
            ExitCommand = new Command(async () =>
            {
                await CoreMethods.PopPageModel(_push);
            }
            );
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Init needs initData to be a non-null PushNotifications; any other type makes this
            // cast throw InvalidCastException.
            _push = (PushNotifications)initData;
            Title = _push.Title;
            Message = _push.Mesaje;
            TypePush = _push.stringType;
            TitleHeader = Notifications;
        }
    }
}
