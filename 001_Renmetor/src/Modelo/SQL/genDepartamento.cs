/*
 * Plain record with a name, a prefix and an image string for each tenant. Unlike the rest here,
 * createdById and insertDateTime are nullable, so both can stay empty.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genDepartamento : BaseModel
    {
        public int genDepartamentoId { get; set; }
        public int tenantId { get; set; }
        public string Departamento { get; set; }
        public string PrefijoDepartamento { get; set; }
        public string imagen{ get; set;}
        public bool? active { get; set; }
        public int? updatedById { get; set; }
        public int? createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime? insertDateTime { get; set; }
    }
}
