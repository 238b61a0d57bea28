/*
 * Looks up a localized text by resource name, using the language stored under "Idioma" in the
 * application properties. English reads the AppResources_usa resources with culture EN and Spanish
 * reads AppResources with culture ES. Three spellings of each language are accepted, and when no
 * language is stored yet English is used.
 */
using System;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

namespace Renmetor.Language
{
    public class TrasladeText
    {
        public string GetTrasladeText(String nameText)
        {
            string traduccion = "";
            string lan = "";

            if(Application.Current.Properties.ContainsKey("Idioma"))
            {
                // The stored value must be a string; any other type makes lan null and the Equals
                // call below throws NullReferenceException.
                lan = Application.Current.Properties["Idioma"] as string;
             
                // Comparisons are exact and case-sensitive, so a value such as "english" matches
                // none of the three pairs and the method returns the empty string it started with.
                if(lan.Equals("English") || lan.Equals("Spanish"))
                {
                    if (lan.Equals("English"))
                    {
                        // A new ResourceManager is built on every call, and GetString returns null
                        // when nameText has no entry in the resource set.
                        var resmgr = new ResourceManager("Renmetor.Language.AppResources_usa", typeof(AppResources_usa).GetTypeInfo().Assembly);
                        traduccion = resmgr.GetString(nameText, new CultureInfo("EN"));
                    }
                    else
                    {
                        var resmgr = new ResourceManager("Renmetor.Language.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                        traduccion = resmgr.GetString(nameText, new CultureInfo("ES"));
                    }

                    return traduccion;
                }
                
                if (lan.Equals("Ingles") || lan.Equals("Español"))
                {
                    if (lan.Equals("Ingles"))
                    {
                        var resmgr = new ResourceManager("Renmetor.Language.AppResources_usa", typeof(AppResources_usa).GetTypeInfo().Assembly);
                        traduccion = resmgr.GetString(nameText, new CultureInfo("EN"));
                    }
                    else
                    {
                        var resmgr = new ResourceManager("Renmetor.Language.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                        traduccion = resmgr.GetString(nameText, new CultureInfo("ES"));
                    }

                    return traduccion;
                }

                if (lan.Equals("en") || lan.Equals("es"))
                {
                    if (lan.Equals("en"))
                    {
                        var resmgr = new ResourceManager("Renmetor.Language.AppResources_usa", typeof(AppResources_usa).GetTypeInfo().Assembly);
                        traduccion = resmgr.GetString(nameText, new CultureInfo("EN"));
                    }
                    else
                    {
                        var resmgr = new ResourceManager("Renmetor.Language.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                        traduccion = resmgr.GetString(nameText, new CultureInfo("ES"));
                    }

                    return traduccion;
                }
            }
            else
            {
                var resmgr = new ResourceManager("Renmetor.Language.AppResources_usa", typeof(AppResources_usa).GetTypeInfo().Assembly);
                traduccion = resmgr.GetString(nameText,new CultureInfo("EN"));

                return traduccion;
            }


            // Reached only when a stored language matched none of the accepted values, so
            // traduccion is still empty here.
            return traduccion;
        }
    }
}
