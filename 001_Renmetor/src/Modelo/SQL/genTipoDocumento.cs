/*
 * A BaseModel record of a document type, holding an id, a code, a name, an active flag, a tenant
 * and audit fields.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genTipoDocumento:BaseModel
    {
        public int genTipoDocumentoId { get; set; }
        public string codigoDocumento { get; set; }
        public string tipoDocumento { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        /// <summary>
        /// The updater and the modify time are nullable, but the creator and the insert time are
        /// required values.
        /// </summary>
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<DateTime> modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
