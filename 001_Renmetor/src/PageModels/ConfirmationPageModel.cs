/*
 * Backs a confirmation screen for erasing data: LoginCommand shows a yes/no alert through
 * CoreMethods and calls DataToSend only when the user answers "Si", while BackCommand runs GoBack.
 * Both commands are created in the constructor, so they exist before any view binds to them. Every
 * bindable property follows one pattern: the setter returns early when the new value equals the
 * stored one, so RaisePropertyChanged fires only on a real change.
 */
using System;
using FFImageLoading.Svg.Forms;
using FreshMvvm;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;

namespace Renmetor.PageModels
{
    public partial class ConfirmationPageModel : BasePageModel
    {
        //Atributtes
        private string _titulo = "Borrar datos";
        private string _usuario;
        private string _clave;
        private string _titleMain;
        private Xamarin.Forms.ImageSource _mainImage;
        private Command _loginCommand;
        //Constructor

        public ConfirmationPageModel()
        {

            // The lambda is async because DisplayAlert must be awaited; it yields true for the
            // accept button "Si" and false for "No".
            LoginCommand = new Command(async () =>
            {
                if (await CoreMethods.DisplayAlert("Confirmación", "Desea borrar todos los datos", "Si", "No"))
                {
                    // Answering "No" skips this call, so nothing is erased.
                    DataToSend();
                }
                    
            });

            BackCommand = new Command(GoBack);

        }


        #region Propiedades


        /// <summary>
        /// Starts as "Borrar datos" through its field initializer, so a bound title shows text
        /// before anything is set.
        /// </summary>
        public string titulo
        {
            get { return _titulo; }
            set
            {
                // Ordinal comparison means "Borrar" and "borrar" differ, so a change in letter
                // case alone still raises a notification.
                if (string.Equals(_titulo, value, StringComparison.Ordinal))
                    return;
                _titulo = value;
                RaisePropertyChanged(nameof(titulo));
            }
        }
        public string usuario
        {
            get { return _usuario; }
            set
            {
                if (string.Equals(_usuario, value, StringComparison.Ordinal))
                    return;
                _usuario = value;
                RaisePropertyChanged(nameof(usuario));
            }
        }
        public string clave
        {
            get { return _clave; }
            set
            {
                if (string.Equals(_clave, value, StringComparison.Ordinal))
                    return;
                _clave = value;
                RaisePropertyChanged(nameof(clave));
            }
        }
    public string titleMain
        {
            get
            {
                return _titleMain;
            }
            set
            {
                if (string.Equals(_titleMain, value, StringComparison.Ordinal))
                    return;
                _titleMain = value;
                RaisePropertyChanged(nameof(titleMain));
            }
        }

        public Xamarin.Forms.ImageSource MainImage
        {
            get
            {
                return _mainImage;
            }
            set
            {
                // object.Equals accepts null on either side, so setting null twice in a row raises
                // nothing.
                if (object.Equals(_mainImage, value))
                    return;
                _mainImage = value;
                RaisePropertyChanged(nameof(MainImage));
            }

        }
        public Command LoginCommand
        {
            get { return _loginCommand; }
            set
            {
                // Assigning the same Command instance again is ignored and sends no notification
                // to bound views.
                if (object.Equals(_loginCommand, value))
                    return;
                _loginCommand = value;
                RaisePropertyChanged(nameof(LoginCommand));
            }
        }


        #endregion

    }

}
