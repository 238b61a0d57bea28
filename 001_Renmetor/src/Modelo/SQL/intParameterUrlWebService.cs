
/*
 * Holds one key and value pair with a parameter type and nullable flags for auth header use and
 * active. A nullable id ties it to an intUrlWebServices entry.
 */
namespace Renmetor.Modelo.SQL
{
   public class intParameterUrlWebService : BaseModel
    {
        //---- clave primaria
        public int intParameterUrlWebServiceId { get; set; }

        //---- propiedades
        public int? intUrlWebServicesId { get; set; }
        public string parameterType { get; set; }
        public int? tenantId { get; set; }
        public string parameterKey { get; set; }
        public string  parameterValue{ get; set; }
        public bool? isauthheader { get; set; }
        public bool? active { get; set; }
    }
}
