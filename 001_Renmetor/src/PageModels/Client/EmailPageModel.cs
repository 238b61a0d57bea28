/*
 * Drives a page that sends one e-mail through a REST endpoint. Init takes the recipient address as
 * its navigation data and sets the header texts. SendEmailCommand runs SendEmail, which checks the
 * address format and the network, then sends the address, body and subject in a GET query with the
 * connected user's tenant and credentials. The status flag stops a second send from starting while
 * one is still running. Every outcome shows an alert, and success, an empty server reply and
 * exceptions also close the page.
 */
using System;
using FreshMvvm;
using Acr.UserDialogs;
using System.Threading.Tasks;
using Renmetor.Services;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Renmetor.Helpers;

namespace Renmetor.PageModels.Client
{
    public class EmailPageModel : BasePageModel
    {
        // true while an e-mail is being sent.
        new bool status;

        #region Properties
        /// <summary>
        /// Recipient address; Init fills it from the navigation data, and SendEmail validates it
        /// before use.
        /// </summary>
        string _email;
        public string email
        {
            get { return _email; }
            set
            {
                // Ordinal equality skips the assignment and the change notification when the value
                // is unchanged, so bindings are only refreshed on a real change; the other string
                // properties follow the same pattern.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;
                _email = value;
                RaisePropertyChanged("email");
            }
        }
        Command _sendEmailCommand;
        public Command SendEmailCommand
        {
            get { return _sendEmailCommand; }
            set
            {
                if (object.Equals(_sendEmailCommand, value))
                    return;
                _sendEmailCommand = value;
                RaisePropertyChanged("SendEmailCommand");
            }
        }
        /// <summary>
        /// Result of the most recent connectivity check made in SendEmail.
        /// </summary>
        bool conex;
        string _copiaHide = "copia@empresa.example";
        string _EmailSelected;
        string _correo;
        string _cc;
        string _mensaje = "Buen dia, Estimado cliente adjuntamos su factura le agradecemos su preferencia ";
        string _factura;
        string _ven = "att";
        string _send = "Enviar";
        string _body;
        string _subject;
        public string EmailSelected
        {
            get { return _EmailSelected; }
            set
            {
                if (string.Equals(_EmailSelected, value, StringComparison.Ordinal))
                    return;
                _EmailSelected = value;
                RaisePropertyChanged("EmailSelected");
            }
        }
        public string correo
        {
            get { return _correo; }
            set
            {
                if (string.Equals(_correo, value, StringComparison.Ordinal))
                    return;
                _correo = value;
                RaisePropertyChanged("correo");
            }
        }
        public string cc
        {
            get { return _cc; }
            set
            {
                if (string.Equals(_cc, value, StringComparison.Ordinal))
                    return;
                _cc = value;
                RaisePropertyChanged("cc");
            }
        }
        public string copiaHide
        {
            get { return _copiaHide; }
            set
            {
                if (string.Equals(_copiaHide, value, StringComparison.Ordinal))
                    return;
                _copiaHide = value;
                RaisePropertyChanged("copiaHide");
            }
        }
        public string mensaje
        {
            get { return _mensaje; }
            set
            {
                if (string.Equals(_mensaje, value, StringComparison.Ordinal))
                    return;
                _mensaje = value;
                RaisePropertyChanged("mensaje");
            }
        }
        public string factura
        {
            get { return _factura; }
            set
            {
                if (string.Equals(_factura, value, StringComparison.Ordinal))
                    return;
                _factura = value;
                RaisePropertyChanged("factura");
            }
        }
        public string ven
        {
            get { return _ven; }
            set
            {
                if (string.Equals(_ven, value, StringComparison.Ordinal))
                    return;
                _ven = value;
                RaisePropertyChanged("ven");
            }
        }
        public string send
        {
            get { return _send; }
            set
            {
                if (string.Equals(_send, value, StringComparison.Ordinal))
                    return;
                _send = value;
                RaisePropertyChanged("send");
            }
        }
        public string body
        {
            get { return _body; }
            set
            {
                if (string.Equals(_body, value, StringComparison.Ordinal))
                    return;
                _body = value;
                RaisePropertyChanged("body");
            }
        }
        public string subject
        {
            get { return _subject; }
            set
            {
                if (string.Equals(_subject, value, StringComparison.Ordinal))
                    return;
                _subject = value;
                RaisePropertyChanged("subject");
            }
        }


        #endregion
        #region Constructors
        public EmailPageModel() : base()
        {
            // The async lambda awaits SendEmail, and SendEmail catches its own exceptions, so a
            // failed send does not escape the command.
            SendEmailCommand = new Command(async () => { await SendEmail(); });
            BackCommand = new Command(async () => await CoreMethods.PopPageModel(false, true));
        }
        #endregion
        #region Methods
        /// <summary>
        /// initData must be a string or null. Any other type throws InvalidCastException in the
        /// cast. A null leaves email null, so SendEmail's email.Equals throws, and its outer catch
        /// then shows the failure alert and pops the page.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            email = (string)initData;
            TitleHeader = "Enviar Correo";
            IsOneTitle = true;
            IsTwoTitles = false;
            SubtitleHeader = "";
            Icon = "";

        }
        /// <summary>
        /// If status is already true, the call returns at once and does nothing. A second tap while
        /// the request is awaited is therefore ignored, not queued.
        /// </summary>
        private async Task SendEmail()
        {
            try
            {
                if (!status)
                {
                    status = true;
                    try
                    {
                        if (!email.Equals("") && email.Contains("@") && email.Contains("."))
                        {
                            // The loading mask is shown only after validation, which is why every
                            // branch below hides it before its alert.
                            UserDialogs.Instance.ShowLoading("Enviando correo...", MaskType.Black);
                            conex = await cn.CheckConnect();
                            if (conex)
                            {
                                // Email, body and subject are URI-escaped so spaces, '&' or '@'
                                // cannot break the query string. A null body or subject is sent as
                                // an empty value.
                                var result = await RestClient.Get<string>(Constants.SendEmail + "?tenantId=" + userConnected.tenantId + "&email=" + Uri.EscapeDataString(email) + "&body=" + Uri.EscapeDataString(body ?? "") + "&subject=" + Uri.EscapeDataString(subject ?? ""), userConnected.userName, userConnected.password);
                                // Any non-null reply counts as success. A null reply gets the
                                // retry-later alert, but the page still closes.
                                if (result != null)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    await CoreMethods.DisplayAlert(stringTitleMessage, "El correo a sido enviado satisfactoriamente", stringAccept);
                                    await CoreMethods.PopPageModel(false, true);
                                }
                                else
                                {
                                    UserDialogs.Instance.HideLoading();
                                    await CoreMethods.DisplayAlert(stringTitleMessage, "Intentelo mas tarde", stringAccept);
                                    await CoreMethods.PopPageModel(false, true);
                                }
                            }
                            else
                            {
                                // No connection leaves the page open, so the user can retry with
                                // the same address and text.
                                UserDialogs.Instance.HideLoading();
                                await CoreMethods.DisplayAlert(stringTitleMessage, "Revise su conexion a internet", stringAccept);
                            }

                        }
                        else
                            await CoreMethods.DisplayAlert(stringTitleMessage, "Formato de Correo Incorrecto", stringAccept);
                    }
                    finally
                    {
                        // Runs on every exit, including exceptions, so status is cleared before
                        // the outer catch runs and a later tap can send again.
                        status = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears the in-flight flag and the loading mask, tells the user the send failed,
                // closes the page, and then reports the exception to App Center Crashes.
                status = false;
                UserDialogs.Instance.HideLoading();
                await CoreMethods.DisplayAlert(stringTitleMessage, "No se pudo enviar el correo electronico", stringAccept);
                await CoreMethods.PopPageModel(false, true);
                Crashes.TrackError(ex);
            }
        }
        #endregion
    }
}
