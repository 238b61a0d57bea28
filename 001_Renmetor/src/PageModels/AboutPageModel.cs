/*
 * A view model for an about page that exposes its display values as bindable properties, each of
 * which raises a change notification only when its value actually changes. The constructor reads
 * the stored "Size" application property to choose two font sizes, TextSize and TextSize2. It then
 * wires BackCommand to Back and copies the default contact strings from the lb* properties into
 * phoneCS, emailCS and websiteCS. Last, it fills MainImage from FillImage.
 */
using System;
using FreshMvvm;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels;
using Xamarin.Forms;

namespace Renmetor.PageModels
{
    partial class AboutPageModel : BasePageModel
    {
        #region Atributos

        private string _titleMain;
        public string titleMain
        {
            set
            {
                // Every setter in this region returns early on an equal value, so bindings are not
                // refreshed needlessly; for strings, == compares contents, so setting the same
                // text twice raises PropertyChanged once.
                if (this._titleMain == value)
                {
                    return;
                }
                this._titleMain = value;
                this.RaisePropertyChanged("titleMain");
            }
            get { return this._titleMain; }
        }

        private ImageSource _MainImage;
        public ImageSource MainImage
        {
            set
            {
                // ImageSource has no value equality here, so == compares references: assigning a
                // new ImageSource with the same content still raises the notification.
                if (this._MainImage == value)
                {
                    return;
                }
                this._MainImage = value;
                this.RaisePropertyChanged("MainImage");
            }
            get { return this._MainImage; }
        }

        private string _lbVersion;
        public string lbVersion
        {
            set
            {
                if (this._lbVersion == value)
                {
                    return;
                }
                this._lbVersion = value;
                this.RaisePropertyChanged("lbVersion");
            }
            get { return this._lbVersion; }
        }
       
        /// <summary>
        /// Field initializers such as this default run before the constructor body, so the value is
        /// already in place when the page binds to it.
        /// </summary>
        private string _lbOs = "Android, iOS";
        public string lbOs
        {
            set
            {
                if (this._lbOs == value)
                {
                    return;
                }
                this._lbOs = value;
                this.RaisePropertyChanged("lbOs");
            }
            get { return this._lbOs; }
        }


        private string _emailCS;
        public string emailCS
        {
            set
            {
                if (this._emailCS == value)
                {
                    return;
                }
                this._emailCS = value;
                this.RaisePropertyChanged("emailCS");
            }
            get { return this._emailCS; }
        }

        private string _phoneCS;
        public string phoneCS
        {
            set
            {
                if (this._phoneCS == value)
                {
                    return;
                }
                this._phoneCS = value;
                this.RaisePropertyChanged("phoneCS");
            }
            get { return this._phoneCS; }
        }

        private string _websiteCS;
        public string websiteCS
        {
            set
            {
                if (this._websiteCS == value)
                {
                    return;
                }
                this._websiteCS = value;
                this.RaisePropertyChanged("websiteCS");
            }
            get { return this._websiteCS; }
        }

        private string _addressCS;
        public string addressCS
        {
            set
            {
                if (this._addressCS == value)
                {
                    return;
                }
                this._addressCS = value;
                this.RaisePropertyChanged("addressCS");
            }
            get { return this._addressCS; }
        }

        private string _lbEntorno = "Desarrollo";
        public string lbEntorno
        {
            set
            {
                if (this._lbEntorno == value)
                {
                    return;
                }
                this._lbEntorno = value;
                this.RaisePropertyChanged("lbEntorno");
            }
            get { return this._lbEntorno; }
        }

        /// <summary>
        /// The constructor copies this default into phoneCS once; setting lbTelefonos later does
        /// not update phoneCS.
        /// </summary>
        private string _lbTelefonos = "+1 800-555-0100";
        public string lbTelefonos
        {
            set
            {
                if (this._lbTelefonos == value)
                {
                    return;
                }
                this._lbTelefonos = value;
                this.RaisePropertyChanged("lbTelefonos");
            }
            get { return this._lbTelefonos; }
        }

        private string _lbWebsites = "http://www.sampleshop.example";
        public string lbWebsites
        {
            set
            {
                if (this._lbWebsites == value)
                {
                    return;
                }
                this._lbWebsites = value;
                this.RaisePropertyChanged("lbWebsites");
            }
            get { return this._lbWebsites; }
        }

        private string _lbCorreo = "hola@sampleshop.example";
        public string lbCorreo
        {
            set
            {
                if (this._lbCorreo == value)
                {
                    return;
                }
                this._lbCorreo = value;
                this.RaisePropertyChanged("lbCorreo");
            }
            get { return this._lbCorreo; }
        }

        /// <summary>
        /// Created with a new instance when the page model is constructed; nothing in the
        /// constructor reads it.
        /// </summary>
        private vw_TenantInfo vw_Tenant = new vw_TenantInfo();

        private string _sizeText;
        /// <summary>
        /// Holds the raw stored size name, or null when the stored value is not a string.
        /// </summary>
        public string SizeText
        {
            set
            {
                if (this._sizeText == value)
                {
                    return;
                }
                this._sizeText = value;
                this.RaisePropertyChanged("SizeText");
            }
            get { return this._sizeText; }
        }

        private double _textSize;
        /// <summary>
        /// Font size for the main text; the constructor always sets it, so it never keeps its
        /// default of zero.
        /// </summary>
        public double TextSize
        {
            set
            {
                // Exact double equality: even a tiny difference in the named size counts as a
                // change and raises the notification.
                if (this._textSize == value)
                {
                    return;
                }
                this._textSize = value;
                this.RaisePropertyChanged("TextSize");
            }
            get { return this._textSize; }
        }

        private double _textSize2;
        /// <summary>
        /// Font size for the secondary text, always one step smaller than TextSize or Micro.
        /// </summary>
        public double TextSize2
        {
            set
            {
                if (this._textSize2 == value)
                {
                    return;
                }
                this._textSize2 = value;
                this.RaisePropertyChanged("TextSize2");
            }
            get { return this._textSize2; }
        }
        #endregion Atributos
    

        #region Constructores

        public AboutPageModel()
        {
          
            // With no "Size" key stored, the page falls back to Medium for the main text and Micro
            // for the secondary text.
            if (Application.Current.Properties.ContainsKey("Size"))
            {
                // The as cast yields null for a non-string value, and null matches neither "Large"
                // nor "Medium".
                SizeText = Application.Current.Properties["Size"] as string;

                // The comparison is ordinal and case-sensitive, so "large" is not treated as
                // "Large".
                if (SizeText == "Large")
                {
                    // "Large" gives Large main text and Medium secondary text.
                    TextSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    TextSize2 = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                }
                else if (SizeText == "Medium")
                {
                    TextSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    TextSize2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                }
                else
                {
                    // Any other stored value, including null or "Small", gives Small/Micro. This
                    // differs from a missing key, which gives Medium/Micro.
                    TextSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                    TextSize2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                }

            }
            else
            {
                TextSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                TextSize2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            }

            // The lambda is async, so running the command starts Back and returns before Back
            // finishes.
            BackCommand = new Command(async () => await Back());
            // What the page shows: the contact data (kept under the lb* names) and the company logo.
            phoneCS = lbTelefonos;
            // Going through the property setters rather than the backing fields raises
            // PropertyChanged for each of these values.
            emailCS = lbCorreo;
            websiteCS = lbWebsites;
            // Assigned last, after the text values, through the MainImage setter, so a bound image
            // view is notified.
            MainImage = FillImage();
        }

        #endregion Constructores

    }
}
