using System;
using Renmetor.Datos;
using Renmetor.Modelo;

namespace Renmetor.Helpers
{
    public partial class FillObject
    {               
        public string FillMainTitle(DataAcces db,UserLog userConnected)
        {            
            var LogoRenmetor = db.Get<Renmetor.Modelo.SQL.vw_Config>( config => config.tenantId == userConnected.tenantId
                                                                          && config.code.Equals("SM109"));
            if(LogoRenmetor == null)
            {
                return "Calrenor";
            }
            return LogoRenmetor.parameter;
        }
    }
}
