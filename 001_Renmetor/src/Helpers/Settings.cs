/*
 * Keeps a size setting in the cross-platform app settings and writes currency choices to secure
 * storage. SaveCurrencyCurrent finds an active currency by code or by name through the data access
 * object, then stores its symbol, code and name under three keys. SaveConvertCurrency stores the
 * rate between two currency codes under "amountCurrency".
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;

namespace Renmetor.Helpers
{
    public class Settings
    {
        static readonly string SettingsDefault = string.Empty;
        static readonly string SizeDefault = string.Empty;
        const string SettingsKey = "settings_key";
        const string SizeKey = "Size_key";

        static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        public static string SettingSize
        {
            // Returns an empty string until a size has been stored.
            get { return AppSettings.GetValueOrDefault(SizeKey, SizeDefault); }
            set { AppSettings.AddOrUpdateValue(SizeKey, value); }
        }

        public void SaveCurrencyCurrent(string searchText, string option)
        {
            using (Datos.DataAcces da = new Datos.DataAcces())
            {
                Modelo.SQL.genCurrency Cur = new Modelo.SQL.genCurrency();

                // A lookup runs only when option is "code" or "name", and it only matches rows
                // whose active flag is true.
                if(option.Equals("code"))
                    {  Cur = da.Get<Modelo.SQL.genCurrency>(x => x.code.Equals(searchText) && x.active == true);}
                else if(option.Equals("name"))
                    { Cur = da.Get<Modelo.SQL.genCurrency>(x => x.name.Equals(searchText) && x.active == true); }

                // When no currency is found, the three stored values stay as they were.
                if (Cur != null)
                {
                    Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("currency", Cur.symbol);
                    Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("currency_code", Cur.code);
                    Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("currency_name", Cur.name);
                }
            }
        }

        public void SaveConvertCurrency(string codeBase, string codeNew)
        {
            // Equal codes convert one to one, so no database lookup is made. For example, a base
            // and target of the same code store "1".
            if(codeBase.Equals(codeNew))
            {
                Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("amountCurrency", "1");
                return;
            }

            using (Datos.DataAcces da = new Datos.DataAcces())
            {
                Modelo.SQL.vw_currencyRates cr = new Modelo.SQL.vw_currencyRates();

                cr = da.Get<Modelo.SQL.vw_currencyRates>(x => x.default_code.Equals(codeBase) && x.rate_code.Equals(codeNew) && x.active == true);
                
                if (cr != null)
                {
                    Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("amountCurrency", cr.rateValue.ToString());
                }
                else
                {
                    // The key is removed rather than kept, so a rate saved for an earlier pair of
                    // codes is not read as the current one.
                    Plugin.SecureStorage.CrossSecureStorage.Current.DeleteKey("amountCurrency");
                }
            }
        }
    }
}
