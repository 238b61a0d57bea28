/*
 * XAML markup extension that reads the stored "Idioma" app property, picks a resource set from it
 * and returns the string stored under its Text key.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Resources;
using System.Reflection;
using System.Text;

namespace Renmetor.Language
{
    [ContentProperty("Text")]
    public class Extension : IMarkupExtension
    {
        private string extension = "";
        private string region = "";
        public string Text { get; set; }

        /// <summary>
        /// Sets region from "Idioma": "en" gives "_usa", while "es" or a missing key gives no
        /// suffix, and any other value keeps the previous suffix.
        /// </summary>
        public void idioma()
        {
            if(App.Current.Properties.ContainsKey("Idioma"))
            {
                extension = App.Current.Properties["Idioma"] as string;
                switch (extension)
                {
                    case "en":
                        region = "_usa";
                        break;
                    case "es":
                        region = "";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                region = "";
            }
            
            
        }
        

            public object ProvideValue(IServiceProvider serviceProvider)
        {
            idioma();
            if (Text == null)
                return null;
            // The suffix selects the resource base name; for example, "en" gives
            // Renmetor.Language.AppResources_usa.
            ResourceManager resourceMamanager = new ResourceManager($"Renmetor.Language.AppResources" + region, typeof(Extension).GetTypeInfo().Assembly);

            var translatedText = resourceMamanager.GetString(Text, CultureInfo.CurrentCulture);

            return translatedText;
        }
    }
}
