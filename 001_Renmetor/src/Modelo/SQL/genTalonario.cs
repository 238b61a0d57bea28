/*
 * Holds one numbering book for a document type, with series text and three int counters:
 * primerCorrelativo, ultimoCorrelativo and siguienteCorrelativo. Nothing here advances the next
 * value or keeps it inside the first-to-last range.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genTalonario : BaseModel
    {
        public int genTalonarioId { get; set; }
        public int genTipoDocumentoId { get; set; }
        public string numeroTalonario { get; set; }
        public string numeroSerie { get; set; }
        public int primerCorrelativo { get; set; }
        public int ultimoCorrelativo { get; set; }
        public int siguienteCorrelativo { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
