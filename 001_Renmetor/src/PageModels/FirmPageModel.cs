/*
 * Runs a signature-capture screen. Init receives a Cliente and finds the pad view named "padView"
 * on the current page, and the save, del and ExitCommand commands drive what happens next. After
 * the user confirms, save renders the pad to a PNG stream, copies its bytes into Client.firm and
 * pops the page. The del command clears the pad stored in Init, and ExitCommand leaves without
 * saving.
 */
using FreshMvvm;
using SignaturePad.Forms;
using Renmetor.ModelView;
using System;
using System.IO;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;

namespace Renmetor.PageModels
{
    public class FirmPageModel : BasePageModel
    {
        private Command _save;
        /// <summary>
        /// The setter returns early when the same instance is assigned, so bindings are notified
        /// only on a real change; del, ExitCommand and signature use the same pattern.
        /// </summary>
        public Command save
        {
            get { return _save; }
            set
            {
                if (Equals(_save, value)) return;

                _save = value;
                RaisePropertyChanged();
            }
        }

        private Command _del;
        public Command del
        {
            get { return _del; }
            set
            {
                if (Equals(_del, value)) return;

                _del = value;
                RaisePropertyChanged();
            }
        }

        private Command _exitCommand;
        public Command ExitCommand
        {
            get { return _exitCommand; }
            set
            {
                if (Equals(_exitCommand, value)) return;

                _exitCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set in Init from the page's "padView"; if Init has not run, del calls Clear on null and
        /// ends in its catch block.
        /// </summary>
        private SignaturePadView _signature;
        public SignaturePadView signature
        {
            get
            {
                return _signature;
            }
            set
            {
                if (Equals(_signature, value)) return;

                _signature = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replaced by initData in Init; save writes the PNG bytes to its firm member.
        /// </summary>
        private Cliente Client = new Cliente();
        /// <summary>
        /// After save, x holds the Base64 text of the image and size holds its byte count.
        /// </summary>
        private String x = "";
        long size;

        public FirmPageModel()
        {
            save = new Command(async () =>
            {
                try
                {
                    // DisplayAlert returns true only when "Aceptar" is chosen; on "Cancelar"
                    // nothing is saved and the page stays open.
                    bool aux = await CoreMethods.DisplayAlert("Aviso",
                                               "Desea guardar la firma",
                                               "Aceptar", "Cancelar");
                    if (aux)
                    {
                        // The using block disposes the rendered PNG stream after its bytes are
                        // read.
                        using (Stream fileStream = await CurrentPage.FindByName<SignaturePadView>("padView").GetImageStreamAsync
                            (SignatureImageFormat.Png,
                                                   true,
                                                   true))
                        {

                        // A null stream leads to the else branch, which asks the user to draw a
                        // signature and keeps the page open.
                        if (fileStream != null)
                        {
                            size = fileStream.Length;

                            String bptr = null;

                            if (fileStream != null)
                            {
                                if (fileStream.Length > 0)
                                {
                                    // The buffer is sized from the stream length, e.g. a 2048-byte
                                    // PNG gives a 2048-byte array read in one call.
                                    byte[] imageAsBytes = new byte[size];
                                    if (fileStream.Read(imageAsBytes, 0, (int)fileStream.Length) > 0)
                                    {
                                        // Encoding to Base64 and decoding back gives Client.firm
                                        // the same bytes that were read, while bptr keeps the text
                                        // form.
                                        bptr = (Convert.ToBase64String(imageAsBytes));
                                        byte[] imageAsByte = Convert.FromBase64String(bptr);
                                        Client.firm = imageAsByte;
                                    }
                                }

                            }
                            // x stays null when the stream is empty or Read returns zero.
                            x = bptr;

                            // The page is popped whenever the stream is non-null, even if no bytes
                            // were copied.
                            await CoreMethods.PopPageModel();
                            
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert("Aviso",
                                                           "Por favor, dibuje una firma",
                                                           "Aceptar");
                        }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the alert, rendering, reading or navigation lands here
                    // and is reported to App Center.
                    await CoreMethods.DisplayAlert("Aviso",
                                               "No se pudo guardar la firma",
                                               "Aceptar");
                    Crashes.TrackError(ex);
                }
            });

            del = new Command(async () =>
           {
               try
               {
                   signature.Clear();
               }
               catch (Exception ex)
               {
                   await CoreMethods.DisplayAlert("Aviso",
                                              "No se pudo borrar la firma, intentelo de nuevo",
                                              "Aceptar");
                   Crashes.TrackError(ex);
               }
           });

            // Pops the page without touching Client.
            ExitCommand = new Command(async () =>
            {
                await CoreMethods.PopPageModel();
            });

        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // A non-Cliente initData throws InvalidCastException here.
            Client = (Cliente)initData;

            // CurrentPage must already be set, since the pad is looked up on it by name.
            signature = CurrentPage.FindByName<SignaturePadView>("padView");

            Icon = "";
            TitleHeader = "Firma";
            IsOneTitle = true;
            IsTwoTitles = false;
            SubtitleHeader = "";
        }
    }
}
