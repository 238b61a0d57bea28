/*
 * Holds one field mapping for a web service entry. resultName, nameField, supliField and
 * defaultValue are text, and valueTypeId is optional. urlWebServiceId is a required int here,
 * whereas intParameterUrlWebService links through a nullable intUrlWebServicesId.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class intEquivalencia : BaseModel
    {
        //---- clave primaria
        public int intEquivalenciaId { get; set; }

        //---- propiedades
        public int urlWebServiceId { get; set; }
        public int tenantId { get; set; }
        public string resultName { get; set; }
        public int? valueTypeId { get; set; }
        public string nameField { get; set; }
        public string supliField { get; set; }
        public string defaultValue { get; set; }
        public bool active { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
