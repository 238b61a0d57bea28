/*
 * Reads the SM109 configuration value, either from the database for the user's tenant or from a
 * preloaded list, and falls back to "Calrenor" when it is absent; the logo methods pass that text
 * to convertToImage.
 */
using System;
using Renmetor.Datos;
using Renmetor.Modelo;

namespace Renmetor.Helpers
{
    public partial class FillObject
    {               
        public string FillMainTitle(DataAcces db,UserLog userConnected)
        {            
            // Both conditions must match, so an SM109 row belonging to another tenant is never
            // picked up.
            var LogoRenmetor = db.Get<Renmetor.Modelo.SQL.vw_Config>( config => config.tenantId == userConnected.tenantId
                                                                          && config.code.Equals("SM109"));
            if(LogoRenmetor == null)
            {
                return "Calrenor";
            }
            return LogoRenmetor.parameter;
        }

        // The company logo: the image (URL or base64) that the SM109 setting ("LogoRenmetor" above) holds.
        public Xamarin.Forms.ImageSource FillLogoSplash(DataAcces db, UserLog userConnected)
        {
            // Each call performs a fresh database lookup through FillMainTitle.
            return convertToImage(FillMainTitle(db, userConnected));
        }

        public Xamarin.Forms.ImageSource FillLogoSplash2(System.Collections.Generic.List<Renmetor.Modelo.SQL.vw_Config> listConfig)
        {
            // No tenant filter here: the first SM109 entry in the list wins, and a null list falls
            // back through the null-conditional call.
            var logo = listConfig?.Find(config => config.code.Equals("SM109"));
            return convertToImage(logo == null ? "Calrenor" : logo.parameter);
        }
    }
}
