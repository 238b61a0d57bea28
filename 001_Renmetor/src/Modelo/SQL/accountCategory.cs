/*
 * Plain property holder for an account category, built on BaseModel: code, name, active flag,
 * tenant and audit fields. Nothing here validates or fills any value.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class accountCategory : BaseModel
    {

        //propiudad llaveprimaria
        public int accountCategoryId { get; set; }

        //propiedades
        public string code { get; set; }
        public string categoryName { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
